/*
 * Tracks how long the app has been used and, past a threshold, shows a rating prompt that may
 * offer a reward. Awake loads the saved seconds, and Update adds unscaled frame time until the app
 * counts as rated. OnDestroy or Save writes the total back to PlayerPrefs. Show opens the dimmer
 * and window, Hide records the app as rated, and OpenStorePage opens a store link and unlocks the
 * Earth item.
 */
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.progress;

public class RateMyApp : MonoBehaviour
{
	public const string HasRatedAppKey = "HasRatedApp";
	public const string TotalTimeSpentOnAppKey = "TotalTimeSpentOnApp";

	public bool IsAmazon = false;
	public Image Dimmer;
	public CanvasGroup AlertWindow;
	public GameObject Reward;

	public string IOSStoreLink = "itms-apps://itunes.apple.com/app/YOUR-APP-ID";
	public string GooglePlayStoreLink = "market://details?id=YOUR-APP-ID";
	public string AmazonStoreLink = "amzn://apps/android?p=YOUR-APP-ID";
	public string WindowsStoreLink = "http://windowsphone.com/s?appId=YOUR-APP-ID";

	public int DeployAfterTotalSecondsOnApp = 10;

	private float totalTimeSpentOnApp;

	public float TotalSecondsOnApp
	{
		get { return totalTimeSpentOnApp; }
	}

	public bool HasRatedApp ()
	{
		// Any stored value counts as rated; only a missing key yields the -1 default.
		return PlayerPrefs.GetInt (HasRatedAppKey, -1) != -1;	
	}

	public void SetHasRatedApp (bool hasRatedApp)
	{
		if (hasRatedApp)
			PlayerPrefs.SetInt (HasRatedAppKey, 1);
		else
			PlayerPrefs.DeleteKey (HasRatedAppKey);
	}

	public void Show (bool checkStatus = true)
	{
		if (checkStatus)
		{
			// With checkStatus false, both the time threshold and the rated check are skipped.
			if (TotalSecondsOnApp < DeployAfterTotalSecondsOnApp || HasRatedApp ())
				return;
		}
		Dimmer.gameObject.SetActive (true);
		AlertWindow.gameObject.SetActive (true);
		RectTransform alertWindowRectTransform = AlertWindow.GetComponent<RectTransform> ();

		if (Bootstrap.GetInstance ().Progress.IsLocked (UnlockableKey.Earth))
		{
			// While Earth is locked, the window is inset 200 units top and bottom instead of 420,
			// leaving room for the visible Reward.
			alertWindowRectTransform.offsetMax = new Vector2 (alertWindowRectTransform.offsetMax.x, -200f);
			alertWindowRectTransform.offsetMin = new Vector2 (alertWindowRectTransform.offsetMin.x, 200f);
			Reward.SetActive (true);
		}
		else
		{
			alertWindowRectTransform.offsetMax = new Vector2 (alertWindowRectTransform.offsetMax.x, -420f);
			alertWindowRectTransform.offsetMin = new Vector2 (alertWindowRectTransform.offsetMin.x, 420f);
			Reward.SetActive (false);
		}
	}

	public void Hide ()
	{
		SetHasRatedApp (true);
		Dimmer.gameObject.SetActive (false);
		AlertWindow.gameObject.SetActive (false);
	}

	public void OpenStorePage ()
	{
		if (IsAmazon)
			Application.OpenURL (AmazonStoreLink);
		else
			Application.OpenURL (GooglePlayStoreLink);

		// Opening the store unlocks Earth, the reward that Show displays.
		Bootstrap.GetInstance ().Progress.SetLocked (UnlockableKey.Earth, false);
	}

	private void Awake ()
	{
		totalTimeSpentOnApp = PlayerPrefs.GetInt (TotalTimeSpentOnAppKey);
	}

	private void Update ()
	{
		if (HasRatedApp ())
			return;

		totalTimeSpentOnApp += Time.unscaledDeltaTime;
	}

	private void OnDestroy ()
	{
		Save ();
	}

	public void Save ()
	{
		// The cast drops the fraction, so 9.7 seconds is saved as 9.
		PlayerPrefs.SetInt (TotalTimeSpentOnAppKey, (int)totalTimeSpentOnApp);
	}
}

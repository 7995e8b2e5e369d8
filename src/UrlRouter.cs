using UnityEngine;

/// <summary>
/// Oper a stored url based on the host platform
/// </summary>
public class UrlRouter : MonoBehaviour
{
	public string AndroidUrl = string.Empty;
	public string IOSUrl = string.Empty;
	public string WindowsUrl = string.Empty;

	/// <summary>
	/// Open a URL based on the preferences
	/// </summary>
	public void OpenUrl ()
	{

	#if UNITY_ANDROID
		Application.OpenURL (AndroidUrl);
	#endif

	#if UNITY_IOS
		Application.OpenURL (IOSUrl);
	#endif

	#if UNITY_WSA
		Application.OpenURL (WindowsUrl);
	#endif

	}

}

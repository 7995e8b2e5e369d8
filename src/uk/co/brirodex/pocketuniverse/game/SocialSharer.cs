/*
 * Saves an image as PNG and opens the Android share chooser for it. The file is written, a
 * coroutine on the Bootstrap instance waits until it exists, and then an ACTION_SEND intent
 * carrying the text and a file URI under Application.persistentDataPath is wrapped in a chooser
 * and started from Unity's current activity.
 */
using System.Collections;
using UnifiedIO;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game
{
	public class SocialSharer
	{
		public static void Share(string caption, string text, Texture2D image)
		{
			string screenShotPath = "screenshot.png";
			// Any old screenshot is deleted first, so the wait in DelayedShare cannot pass on a
			// stale file.
			if (File.Exists(screenShotPath))
			{
				File.Delete(screenShotPath);
			}

			File.WriteBytes("screenshot.png", image.EncodeToPNG());
			// SocialSharer has no coroutine support of its own, so the Bootstrap instance runs the
			// wait.
			Bootstrap.GetInstance().StartCoroutine(DelayedShare(caption, text, screenShotPath));
		}

		static IEnumerator DelayedShare(string caption, string text, string screenShotPath) {
			while (!File.Exists(screenShotPath))
			{
				// The wait uses real time, so it still advances while the screenshot has the game
				// paused.
				yield return new WaitForSecondsRealtime(0.05f);
			}
			Share(caption, text, Application.persistentDataPath + "/" + screenShotPath, "http://www.spacegame.example");
		}
		
		public static void Share(string subject, string shareText, string imagePath, string url) {
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject fileObject  = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + imagePath );
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"),fileObject);
			intentObject.Call<AndroidJavaObject>("setType","image/png");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
			
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			// The subject is the chooser's title, and the user picks which app receives the
			// intent.
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser",intentObject, subject);
			currentActivity.Call("startActivity",jChooser);
		}
	}
}

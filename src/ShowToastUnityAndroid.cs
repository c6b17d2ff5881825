/*
 * Shows a short Android toast with the given text, and does nothing on any other platform. The
 * toast is built and shown inside runOnUiThread on the current Unity activity, because Android
 * requires toasts to be made on its UI thread.
 */
using UnityEngine;

public class ShowToastUnityAndroid : MonoBehaviour 
{
	public static void ShowToast(string text) 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
			{
				AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
				AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", text);
				AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
				AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
				toast.Call("show");
			}));
		}
	}
}

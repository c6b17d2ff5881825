/*
 * Captures the screen to a PNG file in the app's persistent data folder and shares that file
 * through an Android send intent. Screenshot and ShareScreenshot are the public entry points, and
 * each one starts its own coroutine. The two coroutines share the destination field:
 * TakeScreenshot sets it to the file path and ShareScreenshotCoro reads it, so a capture must
 * finish before a share starts. After a share the field is set back to null, so each share needs a
 * fresh capture.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotShare : MonoBehaviour
{
    private string destination;

    public void Screenshot()
    {
        StartCoroutine(TakeScreenshot());
    }

    public void ShareScreenshot()
    {
        StartCoroutine(ShareScreenshotCoro());
    }

    public IEnumerator TakeScreenshot()
    {
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // Waiting for the end of the frame lets rendering finish before ReadPixels copies the
        // current render target, starting from the bottom-left corner.
        yield return new WaitForEndOfFrame(); 
        yield return new WaitForEndOfFrame(); 
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        yield return new WaitForEndOfFrame();
        screenTexture.Apply();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The PNG bytes are already encoded, so the texture can be freed before the file is
        // written.
        Destroy(screenTexture);
       
        destination = Path.Combine(Application.persistentDataPath ,"screenshot.png");
        
        yield return new WaitForEndOfFrame();
        // Each capture overwrites the same screenshot.png file.
        File.WriteAllBytes(destination, dataToSave);
    }

    public IEnumerator ShareScreenshotCoro()
    {
        yield return null;
        // In the editor the coroutine ends after one frame without sharing.
        if(!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.quanedex.adventuresofbaki");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "I love Adventures of Evlelor.");
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);

         
            // Waits half a second after starting the share activity, then starts the
            // HomeScreenFuel coroutine and clears the stored path.
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(DesiPlayerPrefs.Instance.HomeScreenFuel.dosauCOINSGALORESec(2, -1251f));
            destination = null;
        }
        
    }
}

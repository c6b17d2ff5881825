/*
 * Records a numbered PNG sequence of the game view. Start locks game time to frameRate steps per
 * second and creates a new output folder. OnEnable hides three named scene objects, and each
 * Update saves a screenshot named by frame count at sizeMultiplier scale.
 */
using System.IO;
using UnityEngine;

public class ScreenShotMovie : MonoBehaviour
{
    public string folder = "ScreenshotMovieOutput";
    public int frameRate = 30;
    public int sizeMultiplier = 1;

    private string realFolder = string.Empty;

    void Start()
    {
        // captureFramerate makes game time advance by 1/frameRate per rendered frame regardless of
        // real time, so the frames play back at that rate.
        Time.captureFramerate = frameRate;
        realFolder = folder;

        int counter = 1;
        // If "ScreenshotMovieOutput" exists, the loop tries "ScreenshotMovieOutput1", then
        // "ScreenshotMovieOutput2", until it finds an unused name.
        while (Directory.Exists(realFolder))
        {
            realFolder = folder + counter;
            counter += 1;
        }

        Directory.CreateDirectory(realFolder);
    }

    void OnEnable()
    {
        // GameObject.Find only finds active objects, so each of these names must be active when
        // this enables or the SetActive call throws.
        GameObject.Find("Dil").SetActive(false);
        GameObject.Find("PauseButtonIMAGE").SetActive(false);
        GameObject.Find("arrow").SetActive(false);
    }


    void Update()
    {
        // D04 pads the frame number to four digits, so frame 7 is saved as "shot 0007.png".
        string fileName = string.Format("{0}/shot {1:D04}.png", realFolder, Time.frameCount);
        Application.CaptureScreenshot(fileName, sizeMultiplier);
    }
}

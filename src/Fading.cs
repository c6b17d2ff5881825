/*
 * Covers the screen with a language-specific image and animation before a scene change. On each
 * scene load it takes one of two paths. A load of EMPTY frees memory and then loads SceneName,
 * which must already name the target scene. Any other load uncovers the screen, logs the scene to
 * Firebase Analytics and hides DECORATIVE objects.
 */
using ES2Types;
using Firebase.Analytics;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A persistent loading overlay. "LoadingEvlelor" covers the screen before a load, and
/// "LoadingEvlelorRev" uncovers it once a scene has loaded.
/// </summary>
public class Fading : MonoBehaviour
{
    public static Fading Instance = null;

    public Image LoadingRenderer, AdventureRenderer, HomeRenderer;
    
    public Animation Anim;
    [Space]
    public bool HomeLoadedNowShort;
    [HideInInspector]
    public string SceneName;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // Removing before adding keeps the handler from being registered twice.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void BeginFadeIn(string LoadingWhat)
    {
        string LanguageSlot = PlayerPrefs.GetString("Language"); // CHECK Localization.cs for meaning

        LoadingRenderer.gameObject.SetActive(true);
        if (LoadingRenderer.sprite == null)
        {
            // Reading asset right after LoadAsync makes Unity finish the load synchronously. The
            // sprite loads only while the slot is empty, so a later language change keeps the
            // first sprite.
            LoadingRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/localization/Loading/" + LanguageSlot).asset as Sprite;
        }

        if (LoadingWhat == "Home")
        {
            HomeRenderer.gameObject.SetActive(true); // DONT FORGET TO ENABLE IT
            AdventureRenderer.gameObject.SetActive(false);
            if (HomeRenderer.sprite == null)
            {
                // Portuguese and Spanish use the Italian Home image.
                if (LanguageSlot == "Portuguese" || LanguageSlot == "Spanish")
                {
                    LanguageSlot = "Italian";
                }
                HomeRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/localization/Home/" + LanguageSlot).asset as Sprite;
            }
        }
        else
        {
            HomeRenderer.gameObject.SetActive(false);
            AdventureRenderer.gameObject.SetActive(true); // DONT FORGET TO ENABLE IT
            if (AdventureRenderer.sprite == null)
            {
                AdventureRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/localization/Adventure/" + LanguageSlot).asset as Sprite;
            }
        }

        Anim.gameObject.SetActive(true);
        Anim.Play("LoadingEvlelor");
    }

    public void BeginFadeToFinishScreen()
    {
        Anim.gameObject.SetActive(true);
        LoadingRenderer.gameObject.SetActive(false);
        HomeRenderer.gameObject.SetActive(false);
        AdventureRenderer.gameObject.SetActive(false);
        // Stores the current scene name in ReturningLevel before covering the screen.
        DesiPlayerPrefs.Instance.ReturningLevel = SceneManager.GetActiveScene().name;
        Anim.Play("LoadingEvlelor");
    }

    public void ReloadScene() // RetryButton
    {
        Anim.gameObject.SetActive(true);
        LoadingRenderer.gameObject.SetActive(false);
        HomeRenderer.gameObject.SetActive(false);
        AdventureRenderer.gameObject.SetActive(false);
        Anim.Play("LoadingEvlelor"); // careful
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "EMPTY") // Don't destroy on load, our singleton also loads empty scene
        {
            // Frees unused assets and runs the garbage collector while the blank scene is loaded,
            // then loads SceneName.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            SceneManager.LoadScene(SceneName);
        }
        else
        {
            DesiPlayerPrefs.Instance.Notify();
            // Uses the active scene's name, not the loaded scene parameter.
            SceneName = SceneManager.GetActiveScene().name;
            if (SceneName == "StartLoader")
            {
                // Mapping StartLoader to SeasonSelect means a later pass through EMPTY loads
                // SeasonSelect instead of the loader.
                SceneName = "SeasonSelect";
            }
            DesiPlayerPrefs.Instance.RequestInterstitial();
            FirebaseAnalytics.LogEvent("SceneLoaded", SceneName, null);
            FirebaseAnalytics.SetCurrentScreen(SceneName, null);
            Anim.Play("LoadingEvlelorRev");

            // Every object tagged DECORATIVE is switched off on each non-EMPTY scene load.
            GameObject[] decorativeObjects = GameObject.FindGameObjectsWithTag("DECORATIVE");
            for (int i = 0; i < decorativeObjects.Length; i++)
            {
                decorativeObjects[i].SetActive(false);
            }
        } // Not using empty Scene a.k.a. Blank Screen
    }

    public void InitFadeIn() // when OnUIController starts for the very first time
    {
        Anim.Play("InitFadeIn");
    }
}

using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the current language, its strings (LMan) and its font, across scenes. The language is the
/// one saved under "Language", English when none is saved.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;

    [HideInInspector] public string currentLang;
    public Lang LMan;
    public TMP_FontAsset FontInUse;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetString("Language", "English");
        }
        currentLang = PlayerPrefs.GetString("Language");
        LMan = new Lang(currentLang);
        FontInUse = Resources.Load<TMP_FontAsset>("Fonts/" + currentLang);
    }

    /// <summary>
    /// Reloads the active scene through Fading and the EMPTY scene.
    /// </summary>
    public IEnumerator ReloadSceneCoro2()
    {
        yield return null;
        Fading.Instance.SceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("EMPTY");
    }
}

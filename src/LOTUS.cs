using UnityEngine;
using ES2Types;

/// <summary>
/// Removes its parent when a saved tag matches the parent's name.
/// </summary>
public class LOTUS : MonoBehaviour
{
    public GameObject Gola;

    // Start is called before the first frame update
    void Start()
    {
        // Uses the parent's name alone as the key, so same-named parents share one state.
        if (DesiPlayerPrefs.Instance.es2data.TagExists(transform.parent.name)) {
            Destroy(transform.parent.gameObject);
        }
    }
}

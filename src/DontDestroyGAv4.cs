/*
 * Keeps one instance alive across scene loads; copies that wake while it lives destroy themselves.
 */
using UnityEngine;

public class DontDestroyGAv4 : MonoBehaviour
{
    public static DontDestroyGAv4 i;

    void Awake()
    {
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}

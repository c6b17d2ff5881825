/*
 * Exposes one ParticleSystem field for other components; it has no behaviour of its own.
 */
using UnityEngine;

public class LakdiGhummakdDisable : MonoBehaviour
{
    public ParticleSystem Chingaari;
}

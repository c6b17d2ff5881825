/*
 * Steps the particles by unscaled time whenever time scale falls below 0.01.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {

	ParticleSystem PS;
	void Start () {
		PS = GetComponent<ParticleSystem> ();
	
	}
	
	void Update () {
		if (Time.timeScale < 0.01f)
			PS.Simulate (Time.unscaledDeltaTime, true, false);
	}
}

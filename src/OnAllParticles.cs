/*
 * Pauses the attached particle system when it leaves every camera's view and resumes it when
 * visible again.
 */
using UnityEngine;

public class OnAllParticles : MonoBehaviour
{
	private ParticleSystem particles;
	
	private void Awake()
	{
		this.particles = base.GetComponent<ParticleSystem>();
	}
	
	private void OnBecameInvisible()
	{
		this.particles.Pause();
	}
	
	private void OnBecameVisible()
	{
		this.particles.Play();
	}
}

using UnityEngine;

public class OnAllParticles : MonoBehaviour
{
	private ParticleSystem ha;
	
	private void Awake()
	{
		this.ha = base.GetComponent<ParticleSystem>();
	}
	
	/// <summary>
	/// Pauses the particles while no camera renders them and resumes them when they are visible
	/// again.
	/// </summary>
	private void OnBecameInvisible()
	{
		this.ha.Pause();
	}
	
	private void OnBecameVisible()
	{
		this.ha.Play();
	}
}

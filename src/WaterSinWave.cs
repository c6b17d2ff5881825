/*
 * Scrolls the first material's main texture sideways by Time.time times scrollSpeedx plus phase,
 * every frame.
 */
using UnityEngine;

public class WaterSinWave : MonoBehaviour {

	private Renderer rend;
	public float offsetx, phase;
	public float scrollSpeedx = 0.18f;
	
	void Awake() {
		rend = GetComponent<MeshRenderer>();
	}

	void Update () {

		offsetx = Time.time * scrollSpeedx + phase;

		rend.materials[0].mainTextureOffset = new Vector2 (offsetx,0);

	}

}

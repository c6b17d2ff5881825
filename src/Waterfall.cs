using UnityEngine;

public class Waterfall : MonoBehaviour {

	public float scrollSpeedy = -0.18f;
	public float offsety;
	private Renderer rend;
	private Vector2 textureOffset;

	// Use this for initialization
	void Awake() {
		rend = GetComponent<MeshRenderer>();
	}

	// Update is called once per frame
	void Update () {
		offsety = Time.time * scrollSpeedy;
		// Negated: at t=10 the default speed gives offsety -1.8 and a texture offset of 1.8.
		textureOffset.y = -offsety;
		rend.materials[0].mainTextureOffset = textureOffset;
	}

}

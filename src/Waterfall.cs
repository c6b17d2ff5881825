using UnityEngine;

public class Waterfall : MonoBehaviour {

	public float scrollSpeedy = -0.18f;
	public float offsety;
	private Renderer ss;
	private Vector2 tempVect;

	// Use this for initialization
	void Awake() {
		ss = GetComponent<MeshRenderer>();
	}

	// Update is called once per frame
	void Update () {
		offsety = Time.time * scrollSpeedy;
		// Negated: at t=10 the default speed gives offsety -1.8 and a texture offset of 1.8.
		tempVect.y = -offsety;
		ss.materials[0].mainTextureOffset = tempVect;
	}

}

using UnityEngine;

public class Example : MonoBehaviour {

	[SerializeField]
	private bool GenerateInstances = true;

	/// <summary>
	/// Reading .mesh and .material makes per-object copies, so instances can be compared with the
	/// shared assets.
	/// </summary>
	void Awake()
	{
		if(!GenerateInstances) return;

		int count =0;
		string resultString = string.Empty;

		// Testing the original mesh instances
		// Get a bunch of mesh filters in the scene to check out
		MeshFilter[] meshFilters = FindObjectsOfType<MeshFilter>();
		
		// Just getting 1/2 of them
		for(int i = 0; i < meshFilters.Length; i++)
		{
			// Even indices only: with 5 objects this touches indices 0, 2 and 4.
			if(i%2 == 0)
			{
				Mesh mesh = meshFilters[i].mesh;
				resultString += mesh + " ";
				count++;
			}
		}
		
		count =0;
		resultString = string.Empty;
		
		// Testing the original material instances
		MeshRenderer[] meshRenderers = FindObjectsOfType<MeshRenderer>();
		
		// Just getting 1/2 of them
		for(int i = 0; i < meshRenderers.Length; i++)
		{
			if(i%2 == 0)
			{
				Material material = meshRenderers[i].material;
				resultString+= material + " ";
				count++;
			}
		}

		// Skinned renderers also add to the count and string of the material pass.
		SkinnedMeshRenderer[] skinnedMeshRenderers = FindObjectsOfType<SkinnedMeshRenderer>();
		
		// Just getting 1/2 of them
		for(int i = 0; i < skinnedMeshRenderers.Length; i++)
		{
			if(i%2 == 0)
			{
				Material material = skinnedMeshRenderers[i].material;
				resultString+= material + " ";
				count++;
			}
		}
	}
}

using UnityEngine;

public class CameraRotate : MonoBehaviour {

    public Transform BG;

	// Update is called once per frame
	void Update () {
		
        
	}
}

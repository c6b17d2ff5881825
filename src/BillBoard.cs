using UnityEngine;

	public class BillBoard : MonoBehaviour {

		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
        
			// Copies the camera's rotation instead of aiming at it, so sprites stay parallel to
			// the view.
			transform.rotation = Camera.main.transform.rotation;
		}
	}

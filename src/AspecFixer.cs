using UnityEngine;

/*
 * just a tool that is motified the camera accordingly to the 
 * aspec ratio of the users device.
 */
public class AspecFixer : MonoBehaviour {

	void Start () {
	
		// get the aspec ratio
		float screenRatio = (float)Screen.width / Screen.height;

		// 16:9
		float distToTarget = Mathf.Abs (1.78f - screenRatio);

		// 16:10
		float distToReference = Mathf.Abs (1.6f - screenRatio);


		// 16:10
		if (distToReference < distToTarget) {

			Camera.main.orthographicSize = 550;
		}
	}
}

using UnityEngine;

public class ScoreDisplayObjectPooler : MonoBehaviour {

	// the object
	[SerializeField]
	private GameObject scoreDisplay;

	// the amount of objects in the pool
	[SerializeField]
	private int amount;
	// the array of the prefabs
	private ScoreDisplayPanel[] scoreDisplayPool;

	// return the amount of objects
	public int Amount {
		get { return amount; }
	}

	void Awake () {

		// instantiate the array
		scoreDisplayPool = new ScoreDisplayPanel[amount];
	}

	void Start () {

		// instantiate the objects
		for(int i = 0; i < scoreDisplayPool.Length; i++) {

			// The prefab must carry a ScoreDisplayPanel component, or GetComponent returns null
			// and later calls on the slot fail.
			scoreDisplayPool [i] = Instantiate (scoreDisplay).GetComponent<ScoreDisplayPanel> ();
			scoreDisplayPool [i].gameObject.SetActive (false);
		}
		
	}
	
	// disable all
	public void DisableAll() {

		for(int i = 0; i < scoreDisplayPool.Length; i++) {

			scoreDisplayPool [i].gameObject.SetActive (false);
		}
	}

	// get a gameobject that isnt used
	public GameObject GetObject(LadderBoardRecord record) {

		// loop throug the array of prefabs
		for (int i = 0; i < amount; i++) {

			// if the object is not active in the hierarchy,
			// we know it's disabled and not used
			if (!scoreDisplayPool [i].gameObject.activeInHierarchy) {

				// set the record, then return the object
				scoreDisplayPool [i].SetRecordValues (record);
				return scoreDisplayPool[i].gameObject;
			}
		}

		//we didnt find a disabled object
		return null;
	}
}

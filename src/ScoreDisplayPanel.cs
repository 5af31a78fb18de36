using UnityEngine;
using UnityEngine.UI;

/*
 * This script editor a sub-object in the score leader-board.
 */
public class ScoreDisplayPanel : MonoBehaviour {

	// these are all of then text types we requrie.
	private Text[] texts;


	/// <summary>
	/// Texts are cached once in Awake, so Text children added later are not filled in.
	/// </summary>
	void Awake() {

		// get all the texts in the children
		texts = GetComponentsInChildren<Text> ();
	}

	// set the record values that are requird.
	public void SetRecordValues(LadderBoardRecord record) {

		// loop throug all the texts.
		for (int i = 0; i < texts.Length; i++) {

			// if statements for each tag
			switch (texts [i].tag) {

			// lp
			case "lp":
				texts [i].text = record.LP;
				break;

			// name
			case "name":
				texts [i].text = record.Name;
				break;

			// score
			case "score":
				texts [i].text = record.Score;
				break;

			// date
			case "date":
				texts [i].text = record.Date;
				break;
			}
			
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*
 * the input panel checks the neame that the players are typing
 * reformats it, saves to disk, and then sends it up to the ladder board server.
 */
public class InputPanel : MonoBehaviour {

	// the input component that is used for taking in inputs from the players
	private InputField inputField;
	// the button that needs to be disabled when user is trying to type,
	// and can't type while buffering
	private Button confirmBUtton;
	// the loader for checking the new scores
	[SerializeField]
	private LadderBoardLoader loader;


	// this is the string that we create.
	public string InputText { get; set; }

	// this is the string that we use to clean the string.
	Regex regex = new Regex ("[^a-zA-Z0-9 -]");


	void Awake () {
	
		// get the required component in children
		inputField = GetComponentInChildren<InputField> ();
		confirmBUtton = GetComponentInChildren<Button> ();
	}

	void Start() {

		// if we saved the name already, get it and display before users can input.
		if (PlayerPrefs.HasKey ("name")) {

			inputField.text = PlayerPrefs.GetString ("name");

		// else, get a new name.
		} else {

			inputField.text = "Enter Name";
		}
	}

	// to be safe, we always want to enable our button first
	private void OnEnable() {

		confirmBUtton.interactable = true;
	}


	// the button method
	public void OnOkClick() {

		// update the player name, save it.
		InputText = CleanRefernace (inputField.text);

		// save in player prefs
		PlayerPrefs.SetString ("name", InputText);

		// disable button
		confirmBUtton.interactable = false;

		// update score and send it to the next panel
		StartCoroutine (SendNewScore ());
	}

	// load in the highscores
	IEnumerator SendNewScore() {

		// the url that we are submitting.
		string url = "http://dreamlo.com/lb/YOUR_PRIVATE_CODE/add/" +
			InputText + "/" + Score.Instance.Points.ToString ();

		// instantiate a new WWW
		WWW www = new WWW (url);
		// wait
		yield return www;

		// a failed send keeps the panel, with the button on again
		if (!string.IsNullOrEmpty (www.error)) {

			confirmBUtton.interactable = true;
			yield break;
		}

		// disable the button
		confirmBUtton.interactable = false;

		// add an event handler when we create the score
		LadderBoardHelper.ScoreLoaded += LadderBoardHelper_ScoreLoaded;

		// keep on loading
		StartCoroutine (LadderBoardHelper.LoadRecords ());

		// the button clicked, so reset the score
		Score.Instance.Points = 0;
	}


	// a load cut short by leaving the scene never calls the handler, so unsubscribe here
	void OnDestroy () {

		LadderBoardHelper.ScoreLoaded -= LadderBoardHelper_ScoreLoaded;
	}

	// a handler for after we loads all scores
	void LadderBoardHelper_ScoreLoaded (object sender, EventArgs e)
	{
		// unsibscribe
		LadderBoardHelper.ScoreLoaded -= LadderBoardHelper_ScoreLoaded;

		// load ladderboard scene
		SceneManager.LoadScene(1);
	}

	// clean the string
	string CleanRefernace(string reference) {
		//replace and trim
		return regex.Replace (reference, string.Empty).Trim();
	}
}

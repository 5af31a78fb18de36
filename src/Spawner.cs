using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


// all the spawn types
enum ObjectType {PIZZA, POWERUP, MEDICINE, LAXATIVE, DIET_COKE, ANGRY_PIZZA};
/*
 * This script is instantiating the pooled objects, and then some other
 * functions for gettings those objects to spawn them.
 */
public class Spawner : MonoBehaviour {

	// the prefabs that are used to pool the objects
	public GameObject pizzaSlice;
	public GameObject dietCoke;
	public GameObject laxative;
	public GameObject angryPizza;
	public GameObject medicine;
	public GameObject boots;
	public GameObject fish;
	public GameObject points;
	public GameObject stomach;

	// the dictionary that holds the objects
	private Dictionary<ObjectType, GameObject[]> nonPlaterObjectes;

	private int tries;

	// start instantiating all of the objects we require.
	public void Start() {

		// instantiate the objects
		nonPlaterObjectes = new Dictionary<ObjectType, GameObject[]>();

		// Pool sizes cap how many of each type can be live at once; when a pool is exhausted the
		// lookup returns null.
		InstantiateObjects (ObjectType.PIZZA, pizzaSlice, 35);
		InstantiateObjects (ObjectType.DIET_COKE, dietCoke, 5);
		InstantiateObjects (ObjectType.LAXATIVE, laxative, 5);
		InstantiateObjects (ObjectType.ANGRY_PIZZA, angryPizza, 3);
		InstantiateObjects (ObjectType.MEDICINE, medicine, 3);

		// this works different, because we know what specific power up is required.
		InstantiatePowerUps ();
	}

	// used for spawning something at random
	public void Spawn() {
	
		// instantiate an object
		GameObject instantObject;
		ObjectType spawnType = WhatToSpawn ();

		if (spawnType == ObjectType.POWERUP) {

			// get a power up and output it
			instantObject = GetPowerUp ();

		} else {

			instantObject = GetSpawnObject (spawnType);
		}

		// if we found an object, we set it active
		if (instantObject != null) {

			instantObject.SetActive (true);

		// else, we spawn a pizza slice.
		} else {

			SpawnPizza ();
		}

	}

	// spawn in a pizza if we need to
	public void SpawnPizza() {

		// get a non-active pizza slice
		GameObject instantObject = GetSpawnObject (ObjectType.PIZZA);

		// if we found the object, we set it active.
		if (instantObject != null) {

			instantObject.SetActive (true);
		}
	}

	// spawn in a medicine if we need to
	public void SpawnMedicine () {

		// get a non-active medicine
		GameObject instantObject = GetSpawnObject (ObjectType.MEDICINE);

		// if we found the object, we set it active.
		if (instantObject != null) {

			instantObject.SetActive (true);
		}
	}

	// check what objects are active and then remove all of them to add to the score.
	public UtiEffect GainUtiEffect() {

		// create the values that return back
		int amount = 0;
		int addToScore = 0;


		// loop the dictionary
		for (int i = 0; i < nonPlaterObjectes.Count; i++) {

			// loop all the objects of that type.
			for (int j = 0; j < nonPlaterObjectes[(ObjectType)i].Length; j++) {

				// if we found a non playing object
				if (nonPlaterObjectes[(ObjectType)i][j].activeInHierarchy) {

					// add to the uti effect
					amount++;
					// Every pooled prefab needs a NonPlayerGameObject component, since its Points
					// are read here without a null check.
					addToScore+=nonPlaterObjectes [(ObjectType)i] [j].GetComponent<NonPlayerGameObject> ().Points;

					// delete the object
					nonPlaterObjectes [(ObjectType)i] [j].SetActive (false);
				}
			}
		}

		// instantiate a new Utieffect and return that as the output
		return new UtiEffect (amount, addToScore);
	}

	// disible all of the object, used when player is restarting
	public void DisableAllSpawns() {

		// loop the dictionary
		for (int i = 0; i < nonPlaterObjectes.Count; i++) {

			// loop all the objects of that type.
			for (int j = 0; j < nonPlaterObjectes[(ObjectType)i].Length; j++) {

				nonPlaterObjectes [(ObjectType)i] [j].SetActive (false);
			}
		}
	}

	// get a random power up from the array of power ups and check if they can spawn
	private GameObject GetPowerUp() {

		// get a random nubmer that is dedicated to the array of power ups.
		int random = UnityEngine.Random.Range (0, 4);

		// if is not active in hierarchy, we can spawn it.
		if (!nonPlaterObjectes [ObjectType.POWERUP] [random].activeInHierarchy) {

			// if we found an object
			tries = 0;
			return nonPlaterObjectes [ObjectType.POWERUP] [random];
		} else {

			// try again
			// dont try for ever
			if (tries <= 3) {
			
				tries++;
				return GetPowerUp ();

			} else {
				
				// we can't find anything
				tries = 0;
				return null;

			}

		}
	}

	// get an object that is ready to spawn.
	private GameObject GetSpawnObject(ObjectType spawnType) {
	
		// loop throug the dic with the spawn type that we need
		for (int i = 0; i < nonPlaterObjectes [spawnType].Length; i++) {

			// if it isn't active, we sent it out.
			if (!nonPlaterObjectes [spawnType] [i].activeInHierarchy) {
			
				return nonPlaterObjectes [spawnType] [i];
			}
		}
			
		// we can't find an object
		return null;
	}

	// use random to select object to spawn
	private ObjectType WhatToSpawn() {
	
		// pick a random number
		int spawnWhat = UnityEngine.Random.Range (1, 1001);


		// the circulation for objects. total of 1000
		if (spawnWhat <= 50) { // 5%

			return ObjectType.LAXATIVE;

		} else if (spawnWhat >= 51 && spawnWhat < 860) { 

			return ObjectType.PIZZA;

		} else if (spawnWhat >= 860 && spawnWhat < 958) {
			
			return ObjectType.DIET_COKE;

		} else if (spawnWhat >= 958 && spawnWhat < 988) {
			
			return ObjectType.ANGRY_PIZZA;

		} else {

			return ObjectType.POWERUP;
		}
	}

	// calles at the start to instantiate objects
	private void InstantiateObjects(ObjectType objectType, GameObject prefab, int amount) {

		// create a-new array of objects
		GameObject[] gameObjectes = new GameObject[amount];

		// instantiate obejct
		for (int i = 0; i < amount; i++) {

			// instantiate
			GameObject instantObject = GameObject.Instantiate(prefab);
			instantObject.SetActive (false);

			// set in the array
			gameObjectes [i] = instantObject;
		}

		// add the array to the dictionary
		nonPlaterObjectes.Add(objectType, gameObjectes);
	}

	// instantiate the power ups in a different way. Got to make sure that all power ups exist at one time.
	private void InstantiatePowerUps() {

		// create a-new array of objects
		GameObject[] gameObjectes = new GameObject[4];

		// instantiate the objects
		gameObjectes[0] = GameObject.Instantiate(boots);
		gameObjectes [0].SetActive (false);

		gameObjectes[1] = GameObject.Instantiate(fish);
		gameObjectes [1].SetActive (false);

		gameObjectes[2] = GameObject.Instantiate(points);
		gameObjectes [2].SetActive (false);

		gameObjectes[3] = GameObject.Instantiate(stomach);
		gameObjectes [3].SetActive (false);

		// add the array to the dictionary
		nonPlaterObjectes.Add(ObjectType.POWERUP, gameObjectes);
	}
}

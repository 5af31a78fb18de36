using UnityEngine;

// the types of power up we have in the game
public enum PowerType {BOOTS, STOMACH, UTI, POINTS}
/*
 * The power up gui is used by player, out of the game. Since in-game power
 * ups are not the same as guis in this game, we simple want the script
 * to be synched up with the input manager to check for input And output 
 * the required power up, depending on the button type.
 */
public class PowerUpGuI : MonoBehaviour {

	// the power type that is required by this script
	[SerializeField]
	private PowerType _power;

	// we want to reference this but not set it from any other script
	public PowerType Power { 
		get { return _power; } 
	}
}

using UnityEngine;

/*
 * this script is used for the enemy pizza slice to rotate according to
 * the direction of the sprite.
 * simply attached to the class.
 * it checks movement speed and switches the sprite accordingly.
 */ 
public class RotateSprite : MonoBehaviour {

	Vector2 lastFramePosition;
	Quaternion movingRight;
	Quaternion movingLeft;
	Quaternion movingUp;
	Quaternion movingDown;
	int counter;
	int checkRate = 10;


	void Awake () {
	
		// set the values to something
		movingRight = Quaternion.Euler (0, 0, 0);
		// A 180 degree turn about Y mirrors the sprite to face left instead of showing it upside
		// down.
		movingLeft = Quaternion.Euler (0, 180, 0);
		movingUp = Quaternion.Euler (0, 0, 90);
		movingDown = Quaternion.Euler (0, 0, -90);

	}

	void Start () {
	
		lastFramePosition = transform.position;
	}
	

	/// <summary>
	/// Direction is sampled only every checkRate + 1 frames (11 with checkRate 10), so the
	/// difference covers that whole window rather than one frame.
	/// </summary>
	void Update () {
	
		// checks once the counter passes the check rate
		if (counter > checkRate) {

			// temp variable
			Vector2 currentPos = transform.position;
			// The cast to int truncates toward zero, so a move under one unit on an axis over the
			// sampling window counts as no movement on that axis.
			int horizontalMovement = (int)(currentPos.x - lastFramePosition.x);
			int verticalMovement = (int)(currentPos.y - lastFramePosition.y);

			// check movements on axis
			int facingDirection = Mathf.Abs (horizontalMovement) - Mathf.Abs (verticalMovement);

			// is horizontal
			if (facingDirection > 0) {

				MovingHorizotnaly (horizontalMovement);	
			
			// is vertical
			} else if (facingDirection < 0) {

				MovingVerticaly (verticalMovement);
			
			// no movement
			} else {

				NoMovement ();
			}

			// update the last frame position
			lastFramePosition = currentPos;
			// reset the counter
			counter = 0;
		}

		// With no touches the sprite snaps back to the right-facing rotation every frame,
		// overriding the last sampled direction.
		if (Input.touchCount == 0)
			NoMovement ();

		// continue counting
		counter++;

	}



	// set the rotation to no movement
	void NoMovement () {

		// same rot already, no need to set it.
		if (transform.rotation == movingRight) 
			return;

		transform.rotation = movingRight;
	}
	// set the rotation according to the movement direction 
	void MovingHorizotnaly (int horizontalMovement) {

		if (horizontalMovement > 0) {

			if (transform.rotation == movingRight)
				return;
			
			transform.rotation = movingRight;

		} else {

			if (transform.rotation == movingLeft)
				return;

			transform.rotation = movingLeft;
		}
	}
	// set the rotation according to the movement direction 
	void MovingVerticaly (int vercitalMovement) {

		if (vercitalMovement > 0) {

			if (transform.rotation == movingUp)
				return;

			transform.rotation = movingUp;

		} else {

			if (transform.rotation == movingDown)
				return;

			transform.rotation = movingDown;
		}
	}
}

/*
 * Moves the player by touch. Each frame the first touch is raycast against two layer masks,
 * choosing either a virtual joystick mode or a move-toward-the-finger mode. The resulting
 * direction is applied as velocity every physics step. Player switches the speed between the
 * regular and angry-pizza values and raises the regular speed for boots.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Transform VJ;
    public LayerMask vjMask;
    public LayerMask touchMask;
    public float regularSpeed;
    public float angryPizzaSpeed;

    private float speed;
    private Vector2 direction;
    private Rigidbody2D rb2d;
    private bool readyToMove;
    private Vector2 virtaulJoystickCenterPoint;

    public int checkRate = 10;

    private void Start()
    {
        SetRegularSpeed();
        rb2d = GetComponent<Rigidbody2D>();
        // Captured once, so moving VJ later does not shift the joystick center.
        virtaulJoystickCenterPoint = new Vector2(VJ.position.x, VJ.position.y);
    }

    private void FixedUpdate()
    {
        if (readyToMove)
        {
            rb2d.velocity = direction * speed;
        }
        else
        {
            rb2d.velocity = Vector2.zero;
        }
    }

    private void Update()
    {
        // With no touches nothing changes; movement already stopped when the last touch ended.
        if (Input.touchCount > 0)
        {
            Touch currentTouch = Input.GetTouch(0);

            Vector2 worldTouchPosition = Camera.main.ScreenToWorldPoint(currentTouch.position);

            Ray mouseRay = Camera.main.ScreenPointToRay(currentTouch.position);
            // Uses 3D Physics.Raycast, so the masks must match 3D colliders, and the joystick mask
            // wins if both are hit.
            if (Physics.Raycast(mouseRay, float.PositiveInfinity, vjMask))
            {
                VjMove(currentTouch, worldTouchPosition);
            }
            else if (Physics.Raycast(mouseRay, float.PositiveInfinity, touchMask))
            {
                MoveToPoint(currentTouch, worldTouchPosition);
            }
            else
            {
                readyToMove = false;
            }
        }
    }

    private void MoveToPoint(Touch currentTouch, Vector2 worldTouchPosition)
    {
        // Movement starts only on TouchPhase.Began, so a touch already moving when it enters this
        // area does not start it.
        if (!readyToMove && currentTouch.phase == TouchPhase.Began)
        {
            readyToMove = true;
        }
        if (readyToMove && currentTouch.phase == TouchPhase.Ended)
        {
            readyToMove = false;
            direction = Vector2.zero;
        }
        if (readyToMove)
        {
            direction = (worldTouchPosition - new Vector2(transform.position.x, transform.position.y)).normalized;
        }
    }

    private void VjMove(Touch currentTouch, Vector2 worldTouchPosition)
    {
        if (!readyToMove && currentTouch.phase == TouchPhase.Began)
        {
            readyToMove = true;
        }
        if (readyToMove && currentTouch.phase == TouchPhase.Ended)
        {
            readyToMove = false;
            direction = Vector2.zero;
        }
        if (readyToMove)
        {
            // Direction is measured from the joystick center, not the player, so a touch right of
            // center always moves right.
            direction = (worldTouchPosition - virtaulJoystickCenterPoint).normalized;
        }
    }

    public void SetRegularSpeed()
    {
        speed = regularSpeed;
    }

    public void SetAngryPizzaSpeed()
    {
        speed = angryPizzaSpeed;
    }

    public void IncreaseRegularSpeed(float speedAmount)
    {
        regularSpeed += speedAmount;
        SetRegularSpeed();
    }
}

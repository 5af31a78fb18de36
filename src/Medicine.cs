/*
 * Item that roams the board instead of crossing it. It starts at the origin, moves at constant
 * speed in a random direction, and picks a new direction every changeDirectionTime seconds.
 * Hitting a Border picks a direction pointing away from that edge and restarts the timer. Eating
 * it makes Player clear the board and reset speed and scale.
 */
using System.Collections;
using UnityEngine;

public class Medicine : NonPlayerGameObject
{
    public int pointsForMedicine;
    public int fixedSpeed;
    public float changeDirectionTime;

    private Vector2 direction;

    public override int Points
    {
        get
        {
            return pointsForMedicine;
        }
    }

    protected override void SetSpeed()
    {
        speed = fixedSpeed;
    }

    /// <summary>
    /// Replaces base.OnEnable, so the right-edge start and leftward drift of other items do not
    /// apply.
    /// </summary>
    protected override void OnEnable()
    {
        SetSpeed();
        rb.position = Vector2.zero;
        SetNewDirection();
        StartCoroutine(SetNewDirectionCouroutine());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    protected override void FixedUpdate()
    {
        // Uses velocity instead of MovePosition. The magnitude equals speed because direction is
        // unit length, or is zero if both random parts were near 0.
        rb.velocity = direction * speed;
    }

    private void SetNewDirection()
    {
        direction = new Vector2
        {
            x = Random.Range(-1f, 1f),
            y = Random.Range(-1f, 1f)
        }.normalized;
    }

    private IEnumerator SetNewDirectionCouroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(changeDirectionTime);
            SetNewDirection();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Border")
        {
            StopAllCoroutines();
            switch (collision.gameObject.GetComponent<Border>().BorderLocation)
            {
                case BorderLocation.TOP:
                    // For TOP, y falls between -1 and -0.1, so the move is always downward while x
                    // is free; the other cases mirror this.
                    SetNewDirection(-1f, 1f, -1f, -0.1f);
                    break;
                case BorderLocation.BOT:
                    SetNewDirection(-1f, 1f, 0.1f, 1f);
                    break;
                case BorderLocation.LEFT:
                    SetNewDirection(0.1f, 1f, -1f, 1f);
                    break;
                case BorderLocation.RIGHT:
                    SetNewDirection(-1f, -0.1f, -1f, 1f);
                    break;
                default:
                    break;
            }
            StartCoroutine(SetNewDirectionCouroutine());
        }
    }

    private void SetNewDirection(float xMin, float xMax, float yMin, float yMax)
    {
        direction = new Vector2
        {
            x = Random.Range(xMin, xMax),
            y = Random.Range(yMin, yMax)
        }.normalized;
    }
}

/*
 * Base for items that enter at a fixed x and drift left. On every enable it picks a random y and
 * asks the subclass for a speed. Each physics step then moves it left by speed times the fixed
 * timestep. NonPlayerStats holds the shared bounds and scale limits.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerStats
{
    public int minSpeed = 50;
    public int maxSpeed = 300;
    public float startingXPosistion = 600;
    public float lowerBound = -320;
    public float upperBound = 350;
    public float minScale = 0.05f;
    public float maxScale = 0.5f;
}

public abstract class NonPlayerGameObject : MonoBehaviour
{
    public NonPlayerStats nonPlayerStats;

    protected int speed;
    protected Rigidbody2D rb;
    protected SpriteRenderer sr;

    public abstract int Points { get; }

    public int Size
    {
        get
        {
            // Area of the rendered bounds, truncated: 30.5 by 20 gives 610.
            return (int)(sr.bounds.size.x * sr.bounds.size.y);
        }
    }

    protected virtual void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnEnable()
    {
        SetStartingPosition();
        SetSpeed();
    }

    protected virtual void FixedUpdate()
    {
        float newX = rb.position.x - speed * Time.fixedDeltaTime;
        rb.MovePosition(new Vector2(newX, rb.position.y));
    }

    protected abstract void SetSpeed();

    private void SetStartingPosition()
    {
        float extents = sr.bounds.extents.y;
        // Inset by half the sprite height so the sprite stays inside: bounds -320 and 350 with
        // extents 25 give y from -295 to 325.
        float randomYPosition = Random.Range(nonPlayerStats.lowerBound + extents, nonPlayerStats.upperBound - extents);
        transform.position = new Vector3(nonPlayerStats.startingXPosistion, randomYPosition);
    }
}

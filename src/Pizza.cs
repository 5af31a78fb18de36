/*
 * Pizza with a random speed, a size drawn near the player's scale, and points that grow with both.
 */
using UnityEngine;

public class Pizza : NonPlayerGameObject
{
    private int _pizzaPoints;
    private Transform playerTransform;

    [SerializeField]
    private float scaleVariation = 0.05f;

    protected override void Awake()
    {
        base.Awake();
        // An object tagged PizzaGuy must exist at Awake; without one, playerTransform stays null
        // and SetNewScale throws on enable.
        GameObject player = FindPizzaGuy();
        if (player != null)
        {
            SetStartReference(player);
        }
    }

    private void SetStartReference(GameObject obj)
    {
        playerTransform = obj.transform;
    }

    private GameObject FindPizzaGuy()
    {
        return GameObject.FindWithTag("PizzaGuy");
    }

    public override int Points
    {
        get
        {
            return _pizzaPoints;
        }
    }

    protected override void SetSpeed()
    {
        speed = Random.Range(nonPlayerStats.minSpeed, nonPlayerStats.maxSpeed);
    }

    protected override void OnEnable()
    {
        // Order matters here. Scaling first lets base.OnEnable inset the start y by the new size,
        // and SetPoints runs after base has set speed.
        SetNewScale();
        base.OnEnable();
        SetPoints();
    }

    private void SetNewScale()
    {
        float minScale = playerTransform.localScale.x - scaleVariation;
        float maxScale = playerTransform.localScale.x + scaleVariation;
        float newScale = GetNewScale(minScale, maxScale);
        transform.localScale = new Vector3(newScale, newScale, 1);
    }

    private float GetNewScale(float minScale, float maxScale)
    {
        // A player scale of 0.5 with variation 0.05 gives 0.45 to 0.55, which is then clamped to
        // the stats range.
        float newScale = Random.Range(minScale, maxScale);
        if (newScale < nonPlayerStats.minScale)
        {
            return nonPlayerStats.minScale;
        }
        if (newScale > nonPlayerStats.maxScale)
        {
            return nonPlayerStats.maxScale;
        }
        return newScale;
    }

    private void SetPoints()
    {
        // Size 2000 and speed 150 give 30 points; small or slow pizzas can round down to 0.
        _pizzaPoints = (int)(Size * speed * 0.0001);
    }
}

/*
 * Angry pizza item with inspector-set points and a constant speed, given a random uniform size on
 * every enable, after the base placement.
 */
using UnityEngine;

public class AngryPizza : NonPlayerGameObject
{
    public int pointsForAngryPizza;
    public int fixedSpeed;

    public override int Points
    {
        get
        {
            return pointsForAngryPizza;
        }
    }

    protected override void SetSpeed()
    {
        speed = fixedSpeed;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetNewScale();
    }

    private void SetNewScale()
    {
        // Random.Range on floats picks from minScale to maxScale, and z stays 1.
        float newScale = Random.Range(nonPlayerStats.minScale, nonPlayerStats.maxScale);
        transform.localScale = new Vector3(newScale, newScale, 1);
    }
}

/*
 * Drink item with inspector-set points and a constant speed; on contact Player shrinks by a pixel
 * amount.
 */
using UnityEngine;

public class DietCoke : NonPlayerGameObject
{
    public int pointsForDietCoke;
    public int fixedSpeed;

    public override int Points
    {
        get
        {
            return pointsForDietCoke;
        }
    }

    protected override void SetSpeed()
    {
        speed = fixedSpeed;
    }
}

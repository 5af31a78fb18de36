/*
 * Item with inspector-set points and a constant speed; on contact Player shrinks by a percentage
 * of its own scale.
 */
using UnityEngine;

public class Laxative : NonPlayerGameObject
{
    public int pointsForLaxative;
    public int fixedSpeed;

    public override int Points
    {
        get
        {
            return pointsForLaxative;
        }
    }

    protected override void SetSpeed()
    {
        speed = fixedSpeed;
    }
}

/*
 * Base for collectible powers, with constant speed setSpeed (default 350) and a Power type that
 * each subclass assigns in Start.
 */
using UnityEngine;

public abstract class PowerUp : NonPlayerGameObject
{
    private int pointsForPowerUp;
    public int setSpeed = 350;

    public PowerType Power { get; protected set; }

    public override int Points
    {
        get
        {
            return pointsForPowerUp;
        }
    }

    protected override void SetSpeed()
    {
        speed = setSpeed;
    }
}

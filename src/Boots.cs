/*
 * Power-up carrying an inspector-set speed bonus that Player adds to its regular movement speed.
 */
using UnityEngine;

public class Boots : PowerUp
{
    [SerializeField]
    private float _speedBonus;

    public float SpeedBonus
    {
        get
        {
            return _speedBonus;
        }
    }

    private void Start()
    {
        Power = PowerType.BOOTS;
    }
}

/*
 * Power-up carrying an inspector-set bonus that Player adds to the points of each later item.
 */
using UnityEngine;

public class Points : PowerUp
{
    [SerializeField]
    private int _bonusPoints;

    public int BonusPoints
    {
        get
        {
            return _bonusPoints;
        }
    }

    private void Start()
    {
        Power = PowerType.POINTS;
    }
}

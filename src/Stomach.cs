/*
 * Power-up carrying an extra scale that Player adds to its regular scale.
 */
using UnityEngine;

public class Stomach : PowerUp
{
    [SerializeField]
    private Vector3 _additionalScale;

    public Vector3 AdditionalScale
    {
        get
        {
            return _additionalScale;
        }
    }

    private void Start()
    {
        Power = PowerType.STOMACH;
    }
}

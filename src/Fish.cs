/*
 * Power-up marked UTI on Start, after which Player enables the UTI button.
 */
using UnityEngine;

public class Fish : PowerUp
{
    private void Start()
    {
        Power = PowerType.UTI;
    }
}

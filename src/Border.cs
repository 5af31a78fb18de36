/*
 * Tags a collider with its edge, and Medicine reads that location to bounce away.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    [SerializeField]
    private BorderLocation location;

    public BorderLocation BorderLocation
    {
        get
        {
            return location;
        }
    }
}

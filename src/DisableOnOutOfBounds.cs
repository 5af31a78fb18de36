/*
 * Deactivates its object once it moves left past x = -850.
 */
using UnityEngine;

public class DisableOnOutOfBounds : MonoBehaviour
{
    private void Update()
    {
        if (transform.position.x < -850)
        {
            gameObject.SetActive(false);
        }
    }
}

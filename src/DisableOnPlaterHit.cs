/*
 * Deactivates its own object on a physics collision with anything tagged PizzaGuy.
 */
using UnityEngine;

public class DisableOnPlaterHit : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "PizzaGuy")
        {
            gameObject.SetActive(false);
        }
    }
}

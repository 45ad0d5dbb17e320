/*
 * Logs each 2D trigger entry, and for a Player on layer 0 it takes no further action.
 */
using UnityEngine;

public class PowerUpTrigger : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        print("hereay");
        if(collision.gameObject.layer == 0)
        {
            if(collision.gameObject.GetComponent<Player>())
            {
                
            }
        }
    }
}

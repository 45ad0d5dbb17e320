/*
 * Disables any power-up that enters this trigger on layer 16, printing the message instead of
 * throwing if DisablePU or the PowerUp lookup fails.
 */
using UnityEngine;

public class PowerUpBarrier : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        print("col 12321");
        if (collision.gameObject.layer == 16)
        {
            print("disable pu");
            try
            {
                collision.gameObject.GetComponent<PowerUp>().DisablePU();
            }
            catch (System.Exception e)
            {
                print(e.Message);
            }
        }
    }
}

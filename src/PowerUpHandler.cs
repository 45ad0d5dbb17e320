using UnityEngine;

/// <summary>
/// Sits on the player and makes the player's own power-ups, which ride along under it until used.
/// </summary>
public class PowerUpHandler : MonoBehaviour
{
    public PowerUp SpawnPowerUp(PowerUp powerup)
    {
        PowerUp spawned = Instantiate(powerup, transform);
        print("power-up spawned: " + spawned.pf_item_id);
        return spawned;
    }
}

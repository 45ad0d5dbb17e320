using UnityEngine;

/// <summary>
/// The player's input, wired to the screen's pointer: holding slows time and aims, letting go
/// fires the ship off the wall it slides on.
/// </summary>
public class Controls : MonoBehaviour
{
    public delegate void SlomoEvent();
    public static event SlomoEvent enter_slomo;
    public static event SlomoEvent exit_slomo;

    private const float SLOMO_SCALE = 0.25f;
    private const float LAUNCH_SPEED = 17f;

    private float normal_fixed_dt;

    void Awake()
    {
        normal_fixed_dt = Time.fixedDeltaTime;
    }

    /// <summary>
    /// Pointer down: slow motion until release. A dead ship ignores it.
    /// </summary>
    public void OnPress()
    {
        if (Player.p.dead)
        {
            return;
        }
        Player.p.waiting_to_fire = true;
        Time.timeScale = SLOMO_SCALE;
        Time.fixedDeltaTime = normal_fixed_dt * SLOMO_SCALE;
        if (enter_slomo != null)
        {
            enter_slomo();
        }
    }

    /// <summary>
    /// Pointer up: time runs normally again and the ship is fired away from its wall (up from
    /// rest); a ship in flight or dead is not fired.
    /// </summary>
    public void OnRelease()
    {
        if (!Player.p.waiting_to_fire)
        {
            return;
        }
        Player.p.waiting_to_fire = false;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = normal_fixed_dt;
        if (exit_slomo != null)
        {
            exit_slomo();
        }

        if (Player.p.dead || Player.p.current_state == Player.State.MOVING)
        {
            return;
        }

        Vector2 dir = Vector2.up;
        if (Player.p.current_state == Player.State.SLIDING_BELOW_HORIZONTAL)
        {
            dir = Vector2.down;
        }
        else if (Player.p.current_state == Player.State.SLIDING_RIGHT_VERTICAL)
        {
            dir = Vector2.right;
        }
        else if (Player.p.current_state == Player.State.SLIDING_LEFT_VERTICAL)
        {
            dir = Vector2.left;
        }

        // The skin turns to face the launch, as a portal exit turns it.
        float rot_z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Player.p.skin_r.transform.rotation = Quaternion.AngleAxis(rot_z - 90, Vector3.forward);
        Player.p.Teleport(LAUNCH_SPEED, dir);
    }
}

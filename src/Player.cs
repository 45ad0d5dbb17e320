using System.Collections.Generic;
using UnityEngine;
using SVGImporter;

/// <summary>
/// The ship. Walls set how it slides, portals and Controls launch it; it wears the equipped skin
/// and trail.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player p;

    // WAITING: at rest before the run starts; MOVING: flying free; SLIDING_*: riding a wall on the
    // named side.
    public enum State
    {
        WAITING,
        MOVING,
        SLIDING_ABOVE_HORIZONTAL,
        SLIDING_BELOW_HORIZONTAL,
        SLIDING_RIGHT_VERTICAL,
        SLIDING_LEFT_VERTICAL
    }

    public State current_state;

    public Rigidbody2D rb2d;
    public TrailRenderer trailRen;
    public SVGRenderer skin_r;
    public GameObject collisionFX;
    public PowerUpHandler powerup_handler;

    public bool dead;
    // True from the press to the launch; walls do not catch the ship meanwhile.
    public bool waiting_to_fire;

    void Awake()
    {
        p = this;
        rb2d = GetComponent<Rigidbody2D>();
        trailRen = GetComponentInChildren<TrailRenderer>();
        skin_r = GetComponentInChildren<SVGRenderer>();
        powerup_handler = GetComponent<PowerUpHandler>();
    }

    void Start()
    {
        // The ship wears what the player has equipped (skin, then trail).
        List<CosmeticItem> equipped = Storage.st.pd.FindEquipped();
        Preview(equipped[0], equipped[1]);
    }

    /// <summary>
    /// Launches the ship along dir at speed; it flies free until a wall catches it.
    /// </summary>
    public void Teleport(float speed, Vector2 dir)
    {
        rb2d.velocity = dir.normalized * speed;
        current_state = State.MOVING;
    }

    /// <summary>
    /// The ship dies and stops where it was hit.
    /// </summary>
    public void KillPlayer(Vector3 pos)
    {
        print("Player killed");
        dead = true;
        rb2d.velocity = Vector2.zero;
        transform.position = pos;
    }

    /// <summary>
    /// Endless mode's death check: an unused power-up is spent instead of the ship, and the run
    /// goes on; with none left the ship dies and the run ends.
    /// </summary>
    public void CheckPowerups(Vector3 pos)
    {
        List<PowerUp> unused = EndlessController.ec.playerInactivePowerups;
        if (unused.Count > 0)
        {
            PowerUp pu = unused[0];
            unused.RemoveAt(0);
            print("power-up used: " + pu.pf_item_id);
            PowerUpEffect effect = pu.GetComponentInChildren<PowerUpEffect>();
            if (effect)
            {
                effect.Stop();
            }
            pu.Use(gameObject, pos, pu.enableFX);
            return;
        }

        KillPlayer(pos);
        EndlessController.ec.EndRun(pos);
    }

    /// <summary>
    /// Takes the skin and trail off the ship.
    /// </summary>
    public void RemoveEquipped()
    {
        skin_r.vectorGraphics = null;
        trailRen.enabled = false;
    }

    /// <summary>
    /// Shows skin (its icon, found by PlayFab item id) and trail on the ship.
    /// </summary>
    public void Preview(CosmeticItem skin, CosmeticItem trail)
    {
        skin_r.vectorGraphics = Controller.c.icons.Find(i => i.name == skin.pf_item_id);
        trailRen.enabled = trail != null;
    }
}

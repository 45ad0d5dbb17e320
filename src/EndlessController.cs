using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs endless mode: the power-ups for sale and the player's unused ones, the start of the run
/// and its distance at the end.
/// </summary>
public class EndlessController : MonoBehaviour
{
    public static EndlessController ec;

    public List<PowerUp> buyablePowerups;
    public List<PowerUp> playerInactivePowerups;

    private Vector3 start_pos;

    void Awake()
    {
        ec = this;
    }

    void Start()
    {
        // The Endless scene is opened from the menu, not through Controller.LoadLevel, so it makes
        // the endless level the current one itself (walls read its difficulty, the result is
        // saved on it).
        Controller.c.current_level = Storage.st.pd.FindLvl("EN1");
    }

    /// <summary>
    /// Starts the run: the ship is launched upwards and the loose power-ups in the scene (not the
    /// player's own) start drifting.
    /// </summary>
    public void StartFromPanel()
    {
        print("Endless run started");
        start_pos = Player.p.transform.position;
        Player.p.Teleport(17f, Vector2.up);
        foreach (PowerUp pu in FindObjectsOfType<PowerUp>())
        {
            if (!playerInactivePowerups.Contains(pu))
            {
                pu.MovePowerUp();
            }
        }
    }

    /// <summary>
    /// The run ended where the ship died: its distance from the start in whole meters is saved.
    /// </summary>
    public void EndRun(Vector3 death_pos)
    {
        int meters = Mathf.FloorToInt(Vector2.Distance(start_pos, death_pos));
        bool new_best = Storage.st.pd.UpdateLevelGREndless(Controller.c.current_level, meters);
        Storage.st.Save();
        print("Endless run over: " + meters + " m, new best: " + new_best);
    }
}

/*
 * Plays a sound and reports the goal as reached when a collider carrying a Player enters its
 * trigger.
 */
using UnityEngine;

public class Goal : Element
{
    public AudioClip sfx;
    private void OnTriggerEnter2D(Collider2D other)
    {
        Player player = other.GetComponent<Player>();
        if (player)
        {
            SoundFXController.s.PlaySound(sfx);
            ScoreController.sc.GoalReached();
        }
    }
}

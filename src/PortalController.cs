/*
 * Moves a player from the entry portal to the exit portal and hides the player's trail during the
 * jump. ReEnableTrail restores the trail 0.1 s later, using the length saved in trail_time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PortalController : Element
{
    public Portal entry;
    public Portal exit;

    public AudioClip exit_SFX;

    float trail_time;

    public void FindPartneredExit(Player p, Vector2 dir)
    {
        print("Sending to another dimension!");
        trail_time = p.trailRen.time;
        p.trailRen.DOTime(0, 0);

        p.transform.position = exit.transform.position;

        // This is the angle of dir from +x in degrees, and the −90 aligns an upward-facing skin:
        // dir (0, 1) gives 90, so the rotation is 0.
        float rot_z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        Player.p.skin_r.transform.rotation = Quaternion.AngleAxis(rot_z - 90, Vector3.forward);

        p.rb2d.velocity = Vector2.zero;
        p.Teleport(17f, dir);
        SoundFXController.s.PlaySound(exit_SFX, 1f, 1.25f);
        StartCoroutine(ReEnableTrail(p.trailRen));
    }

    IEnumerator ReEnableTrail(TrailRenderer t)
    {
        yield return new WaitForSeconds(0.1f);
        t.DOTime(trail_time, 0);
    }
}

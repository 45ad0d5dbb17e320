/*
 * Base for collectible power-ups: subclasses override the empty virtual hooks, while this class
 * supplies the endless-mode drift and the shut-down used when a power-up is disabled. MovePowerUp
 * pushes the body once and starts CheckRunAway, which rechecks itself every 5 s until the object
 * leaves the local x range of ±6 and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SVGImporter;
using UnityEngine.Rendering.PostProcessing;

public class PowerUp : MonoBehaviour
{
    public enum POWERUP_TYPE { NONE, COMMON, RARE, PICKUP };
    public POWERUP_TYPE powerup_type;
    public AudioClip enableFX;
    [HideInInspector]
    public bool moving;

    public CircleCollider2D cc2d;
    public SpriteRenderer spr;
    public ParticleSystem collectPS;
    public ParticleSystem trailPS;
    public TrailRenderer trail;
    public Transform icon;
    public SpriteRenderer glow;

    public string pf_item_id;

    public virtual void KillActions()
    {
        
    }

    public virtual void Use()
    {

    }

    public virtual void Use(GameObject g, Vector3 v, AudioClip a)
    {

    }

    public virtual void DestoryUnused()
    {
    }

    public virtual void EnablePowerUp()
    {
    }

    //for endless mode
    public void MovePowerUp()
    {
        float neg_y = Random.Range(-350, -450);
        float neg_x = Random.Range(-350,-450);
        float pos_y = Random.Range(350, 450);
        float pos_x = Random.Range(350, 450);

        float x_val;
        float y_val;
        // Range(0, 2) on ints yields 0 or 1, so each axis picks the negative value on 1 and the
        // positive one (350 to 449) on 0.
        int y_coin = Random.Range(0, 2);
        int x_coin = Random.Range(0, 2);

        if (x_coin == 1)
        {
            x_val = neg_x;
        }
        else
        {
            x_val = pos_x;
        }

        if (y_coin == 1)
        {
            y_val = neg_y;
        }
        else
        {
            y_val = pos_y;
        }


        // A single AddForce call, so the power-up gets one push and then drifts.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(x_val, y_val), ForceMode2D.Force);

        CheckRunAway();
    }

    void CheckRunAway()
    {
        if(transform.localPosition.x < -6 || transform.localPosition.x > 6)
        {
            Destroy(this.gameObject);
        }

        // This line is reached even after Destroy, so the check repeats every 5 s until the object
        // is gone.
        Invoke("CheckRunAway", 5f);
    }

    public void DisablePU()
    {
        cc2d.enabled = false;

        // GetComponentInChildren would find cc2d again on the root, so take the other collider.
        var childCollider = System.Array.Find(GetComponentsInChildren<CircleCollider2D>(), c => c != cc2d);
        childCollider.enabled = false;

        trailPS.Stop();
      
        // The trail shrinks to zero over 0.2 s first, and only when that finishes does the whole
        // object scale to zero over another 0.2 s.
        trail.DOTime(0, 0.2f).OnComplete(() =>
        {
            transform.DOScale(0, 0.2f);
        });
    }
}

/*
 * Plays an endlessly looping punch-scale from Start, and Stop kills it in place without jumping to
 * the tween's end.
 */
using UnityEngine;
using DG.Tweening;

public class PowerUpEffect : MonoBehaviour
{
    public Vector3 punch;
    public float duration;
    public int vibration;
    public float elasticty;


    void Start()
    {
        transform.DOPunchScale(punch, duration, vibration, elasticty).SetLoops(-1);
    }

    public void Stop()
    {
        transform.DOKill(false);
    }
}

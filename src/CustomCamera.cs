using System.Collections;
using UnityEngine;

/// <summary>
/// The level camera; CameraShake jolts it for a moment and puts it back where it was.
/// </summary>
public class CustomCamera : MonoBehaviour
{
    public static CustomCamera cc;

    // Shakes last this long in real time, so slow motion does not stretch them.
    private const float SHAKE_TIME = 0.15f;

    private Vector3 rest_pos;
    private float shake_amount;
    private float shake_left;

    void Awake()
    {
        cc = this;
    }

    /// <summary>
    /// amount is the largest offset on each axis. A shake started during another one restarts the
    /// time and keeps the first rest position, so the camera never drifts.
    /// </summary>
    public void CameraShake(float amount)
    {
        bool idle = shake_left <= 0;
        shake_amount = amount;
        shake_left = SHAKE_TIME;
        if (idle)
        {
            rest_pos = transform.localPosition;
            StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        while (shake_left > 0)
        {
            transform.localPosition = rest_pos + new Vector3(Random.Range(-shake_amount, shake_amount), Random.Range(-shake_amount, shake_amount), 0);
            yield return null;
            shake_left -= Time.unscaledDeltaTime;
        }
        transform.localPosition = rest_pos;
    }
}

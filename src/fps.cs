/*
 * Shows a smoothed frame time and frame rate in a UI Text each frame, based on a running average
 * of unscaled frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class fps : MonoBehaviour
{
    float deltaTime = 0.0f;
    public Text fps_text;
    float msec;
    float fpsC;

    void Update()
    {
        // Each frame moves the average 10% toward the latest frame time. Example: an average of
        // 0.020 with a 0.030 frame gives 0.021, shown as "21.0 ms (48 fps)".
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000.0f;
        fpsC = 1.0f / deltaTime;
        fps_text.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fpsC);
    }
}

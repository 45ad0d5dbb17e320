/*
 * Writes a smoothed frame time and frame rate into a UI text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    float deltaTime = 0.0f;
    public Text fps_text;
    float fps;
    float msec;
    void Update()
    {
        // Moves a tenth of the way toward the latest unscaled frame time, so a single spike barely
        // shifts the readout.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        fps_text.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, this.fps);
    }
}

using UnityEngine;

/// <summary>
/// Shows or hides the real-money panel by turning its object on and off.
/// </summary>
public class RMPanel : MonoBehaviour
{
    public static RMPanel rmp;

    // Start is called before the first frame update
    void Start()
    {
        rmp = this;
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

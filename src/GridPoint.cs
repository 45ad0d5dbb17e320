using UnityEngine;

/// <summary>
/// One grid cell. Generate sets x and y to the loop indices, which equal its world position.
/// </summary>
public class GridPoint : MonoBehaviour
{
    //grid point coords. shouldn't be negative
    public int x;
    public int y;
    public GridPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

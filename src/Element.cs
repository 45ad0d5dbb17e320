using UnityEngine;

/// <summary>
/// Base of the level pieces (walls, portals, goal); Load sets a piece up from its own fields when a
/// level is built. A plain piece has nothing to set up.
/// </summary>
public class Element : MonoBehaviour
{
    public virtual void Load()
    {
    }
}

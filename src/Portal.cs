/*
 * Marks one end of a portal pair and, for an entry portal, hands a touching Player to the parent
 * PortalController. Start turns the DIRECTION setting into normalDir. The entry passes the exit
 * portal's normalDir, not its own, so the exit's facing sets where the player is launched. Both
 * portals must sit under the same PortalController, since each finds it with GetComponentInParent.
 */
using UnityEngine;

public class Portal : Element
{
    public enum MOVEMENT_TYPE {ENTRY, EXIT};
    public MOVEMENT_TYPE m_type;
    public enum DIRECTION {N, S, E, W, NE, NW, SE, SW};
    public DIRECTION dir;
    Vector2 normalDir;

    PortalController myController;

    // Start is called before the first frame update
    void Start()
    {
        myController = GetComponentInParent<PortalController>();

        // Diagonals keep both components at ±1, e.g. NE gives (1, 1), so they are not unit length.
        if(dir == DIRECTION.N)
        {
            normalDir = new Vector2(0, 1);
        }
        else if(dir == DIRECTION.S)
        {
            normalDir = new Vector2(0, -1);
        }
        else if(dir == DIRECTION.E)
        {
            normalDir = new Vector2(1, 0);
        }
        else if(dir == DIRECTION.W)
        {
            normalDir = new Vector2(-1, 0);
        }
        else if(dir == DIRECTION.NE)
        {
            normalDir = new Vector2(1, 1);
        }
        else if(dir == DIRECTION.NW)
        {
            normalDir = new Vector2(-1, 1);
        }
        else if(dir == DIRECTION.SE)
        {
            normalDir = new Vector2(1, -1);
        }
        else if(dir == DIRECTION.SW)
        {
            normalDir = new Vector2(-1, -1);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        print("Portal Enter");
        if (other.gameObject.GetComponent<Player>() && m_type == MOVEMENT_TYPE.ENTRY)
        {
            print("Finding an exit...");

            myController.FindPartneredExit(other.gameObject.GetComponent<Player>(), myController.exit.normalDir);
        }
    }
}

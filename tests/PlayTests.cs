/*
 * Plays level E1 in a hand-built scene and checks how the ship reacts to walls, portals, the goal
 * and the hold-to-slow control. Play registers a builder under the level name and loads it through
 * Controller, and each test then places the ship and delivers collisions or triggers through Host.
 * Hit moves the ship onto the contact point before delivering a collision. Saved rereads the save
 * file, so assertions see what reached disk. Dispose empties Host.scenes so builders do not carry
 * into the next test.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using WT = Wall.WallType;

public class PlayTests : System.IDisposable
{
    public void Dispose() => Host.scenes.Clear();

    // The level's scene: ship, run timer, camera, input, one wall of each type, a portal pair and the goal.
    internal static void Play(string scene)
    {
        Host.scenes[scene] = () =>
        {
            Scene.Make<ScoreController>();
            Scene.Make<CustomCamera>();
            Scene.Make<Controls>();
            Scene.Make<Player>(p => { p.gameObject.AddComponent<Rigidbody2D>(); p.gameObject.AddComponent<CircleCollider2D>(); });
            foreach (WT t in System.Enum.GetValues<WT>())
                Scene.Make<Wall>(w =>
                {
                    w.wall_type = t;
                    // Walls are stacked 5 units apart by enum value, so a type whose value is 3
                    // sits at y = 15.
                    w.transform.position = new Vector3(0, 5 * (int)t, 0);
                    w.gameObject.AddComponent<BoxCollider2D>();
                    w.gameObject.AddComponent<Rigidbody2D>();
                    // sr must be filled here because Scene.Wire skips fields that are already set
                    // and would otherwise hang a new child object on the wall for it.
                    w.sr = w.gameObject.AddComponent<SpriteRenderer>();
                });
            PortalController pc = Scene.Make<PortalController>();
            // exit is the child Portal that Scene.Wire created, and the portal test expects the
            // ship to arrive at this (20, 5) heading NE.
            pc.exit.m_type = Portal.MOVEMENT_TYPE.EXIT;
            pc.exit.dir = Portal.DIRECTION.NE;
            pc.exit.transform.position = new Vector3(20, 5, 0);
            Scene.Make<Goal>(g => g.gameObject.AddComponent<BoxCollider2D>().isTrigger = true);
        };
        Controller.c.LoadLevel(scene);
        Host.Frame(0.5f);
    }

    internal static void ReachGoal() => Host.TriggerEnter(Object.FindObjectOfType<Goal>().gameObject, Player.p.GetComponent<Collider2D>());

    static Wall W(WT t) => System.Array.Find(Object.FindObjectsOfType<Wall>(), w => w.wall_type == t);

    static void Hit(WT t, float x, float y, Vector2 v, bool stay = false)
    {
        // The ship is moved first so that its position matches the contact point the wall reads.
        Player.p.transform.position = new Vector3(x, y, 0);
        var c = new Collision2D { gameObject = Player.p.gameObject, contacts = new[] { new ContactPoint2D { point = new Vector2(x, y) } }, relativeVelocity = v };
        if (stay) Host.CollisionStay(W(t).gameObject, c);
        else Host.CollisionEnter(W(t).gameObject, c);
    }

    static Level Saved(string scene) =>
        JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "sd.json"))).FindLvl(scene);

    static (Player.State, Vector2, Vector3) Ship => (Player.p.current_state, Player.p.rb2d.velocity, Player.p.transform.position);

    [Fact]
    public void GoalReachedAfterTwoAndAHalfSecondsOnE1SavesBestTimeAndOneAttempt()
    {
        Scene.Start();
        Social.TestUser("me");
        Play("E1");
        Host.Run(2.5f, 0.5f);
        // The goal is triggered by the DEADLY wall's collider instead of the ship, and attempts
        // stay at 0, so that collider does not count as reaching it.
        Host.TriggerEnter(Object.FindObjectOfType<Goal>().gameObject, W(WT.DEADLY).GetComponent<Collider2D>());
        Assert.Equal(0, Saved("E1").attempts);

        ReachGoal();

        Level e1 = Saved("E1");
        // The single leaderboard entry for this 2.5 s run must lie between 2499 and 2500.
        Assert.Equal(2.5f, e1.best_time, 4);
        Assert.Equal(1, e1.attempts);
        Social.LoadScores(e1.leaderboard_id, s => Assert.InRange(Assert.Single(s).value, 2499, 2500));
    }

    [Fact]
    public void DeadlyWallCountsAnAttemptAndKeepsTheBestTime()
    {
        Scene.Start();
        Storage.st.pd.FindLvl("E1").best_time = 3f;
        Play("E1");
        Vector3 rest = CustomCamera.cc.transform.localPosition;
        Player.p.rb2d.velocity = new Vector2(17, 0);

        Hit(WT.DEADLY, 1, 10, Vector2.zero);

        Assert.Equal((true, Vector2.zero), (Player.p.dead, Player.p.rb2d.velocity));
        Assert.NotEqual(rest, CustomCamera.cc.transform.localPosition);
        Assert.Equal((1, 3f), (Saved("E1").attempts, Saved("E1").best_time));
        // A GHOST hit after death leaves attempts at 1. Pressing and then running 0.3 s restores
        // time scale 1 and puts the camera back at its resting position.
        Hit(WT.GHOST, 1, 20, Vector2.zero);
        Object.FindObjectOfType<Controls>().OnPress();
        Host.Run(0.3f);
        Assert.Equal((1, 1f), (Saved("E1").attempts, Time.timeScale));
        Assert.Equal(rest, CustomCamera.cc.transform.localPosition);
    }

    [Fact]
    public void WallsCatchTheShipAtSeventeenBounceTurnsItAndGhostKills()
    {
        Scene.Start();
        Play("E1");

        // Contact at y 0.7 with downward relative velocity catches the ship above the wall. It is
        // snapped to y 0.5 and given speed 17 in the sign of the x component, so x 4 gives (17,
        // 0), and x -4 from below gives (-17, 0).
        Hit(WT.HORIZONTAL, 2, 0.7f, new Vector2(4, -9));
        Assert.Equal((Player.State.SLIDING_ABOVE_HORIZONTAL, new Vector2(17, 0), new Vector3(2, 0.5f, 0)), Ship);
        Hit(WT.HORIZONTAL, 2, -0.7f, new Vector2(-4, 9));
        Assert.Equal((Player.State.SLIDING_BELOW_HORIZONTAL, new Vector2(-17, 0), new Vector3(2, -0.5f, 0)), Ship);
        Hit(WT.VERTICAL, -0.8f, 6, new Vector2(3, 2));
        Assert.Equal((Player.State.SLIDING_LEFT_VERTICAL, new Vector2(0, 17), new Vector3(-0.5f, 6, 0)), Ship);
        // A continuing contact with the horizontal wall leaves the ship on the vertical one, but
        // after Teleport the same contact switches it.
        Hit(WT.HORIZONTAL, 3, 0.6f, new Vector2(5, 0), stay: true);
        Assert.Equal(Player.State.SLIDING_LEFT_VERTICAL, Player.p.current_state);
        Player.p.Teleport(17, Vector2.down);
        Hit(WT.HORIZONTAL, 3, 0.6f, new Vector2(5, 0), stay: true);
        Assert.Equal((Player.State.SLIDING_ABOVE_HORIZONTAL, new Vector2(17, 0), new Vector3(3, 0.5f, 0)), Ship);

        Player.p.rb2d.velocity = new Vector2(-5, 5);
        // From velocity (-5, 5), a bounce followed by one frame leaves the skin rotated 45
        // degrees.
        Hit(WT.BOUNCE, 1, 14, new Vector2(5, 5));
        Host.Frame();
        Assert.Equal(45f, Player.p.skin_r.transform.rotation.eulerAngles.z, 2);

        Hit(WT.GHOST, 1, 19, Vector2.zero);
        Assert.True(Player.p.dead);
        Assert.Equal(1, Saved("E1").attempts);
    }

    [Fact]
    public void PortalSendsTheShipOutOfItsExitAlongTheExitDirection()
    {
        Scene.Start();
        Play("E1");
        PortalController pc = Object.FindObjectOfType<PortalController>();
        Collider2D ship = Player.p.GetComponent<Collider2D>();
        Player.p.transform.position = new Vector3(0, -3, 0);
        Host.TriggerEnter(pc.exit.gameObject, ship);
        Assert.Equal(new Vector3(0, -3, 0), Player.p.transform.position);

        Host.TriggerEnter(pc.entry.gameObject, ship);
        Host.Frame();

        Vector2 v = Player.p.rb2d.velocity;
        // On arrival at the exit the ship is MOVING at speed 17 with equal x and y for NE, and its
        // skin is at 315 degrees. Its trail is cleared to 0 s and is back at 5 s after 0.2 s.
        Assert.Equal(new Vector3(20, 5, 0), Player.p.transform.position);
        Assert.Equal(Player.State.MOVING, Player.p.current_state);
        Assert.Equal(17f, v.magnitude, 3);
        Assert.Equal(v.x, v.y, 4);
        Assert.Equal(315f, Player.p.skin_r.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(0f, Player.p.trailRen.time);
        Host.Run(0.2f);
        Assert.Equal(5f, Player.p.trailRen.time);
    }

    [Fact]
    public void HoldingSlowsTimeAndHidesGhostWallsReleaseLaunchesOffTheWall()
    {
        Scene.Start();
        Play("E1");
        Controls controls = Object.FindObjectOfType<Controls>();
        BoxCollider2D ghost = W(WT.GHOST).GetComponent<BoxCollider2D>();
        Hit(WT.HORIZONTAL, 2, 0.7f, new Vector2(4, -9));

        // Holding sets time scale 0.25, marks the ship waiting to fire and disables the ghost
        // collider. A vertical hit meanwhile leaves the ship sliding above the horizontal wall.
        controls.OnPress();
        Assert.Equal((0.25f, true, false), (Time.timeScale, Player.p.waiting_to_fire, ghost.enabled));
        Hit(WT.VERTICAL, -0.8f, 6, new Vector2(3, 2));
        Assert.Equal(Player.State.SLIDING_ABOVE_HORIZONTAL, Player.p.current_state);

        // Release restores all three and launches the ship off the wall at (0, 17). A later press
        // and release while MOVING leaves the (3, 3) velocity untouched.
        controls.OnRelease();
        Assert.Equal((1f, false, true), (Time.timeScale, Player.p.waiting_to_fire, ghost.enabled));
        Assert.Equal((Player.State.MOVING, new Vector2(0, 17)), (Player.p.current_state, Player.p.rb2d.velocity));
        Player.p.rb2d.velocity = new Vector2(3, 3);
        controls.OnPress();
        controls.OnRelease();
        Assert.Equal(new Vector2(3, 3), Player.p.rb2d.velocity);
    }
}

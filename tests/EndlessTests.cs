/*
 * Runs the Endless mode through the host's simulated frames and the simulated title server.
 * OpenEndless registers a builder for the player, a controller with three buyable power-up
 * prefabs, a panel of three matching tiles that each hold one trigger entry, a loose power-up and
 * a deadly wall, then loads the scene from Menu. Buy opens a tile's confirmation and clicks yes.
 * HitDeadlyWall moves the player to a height and reports the wall's collision with it.
 */
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EndlessTests : System.IDisposable
{
    /// <summary>
    /// xUnit disposes this class after each test, so the Endless builder does not outlive the test
    /// that registered it.
    /// </summary>
    public void Dispose() => Host.scenes.Clear();

    static readonly string[] Ids = { "pu001", "pu002", "pu003" };
    static TitlePlayer Me => PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier);

    static void OpenEndless()
    {
        Host.scenes["Endless"] = () =>
        {
            Scene.Make<Popup>();
            Scene.Make<InfoBox>();
            Scene.Make<Player>(p => { p.gameObject.AddComponent<PowerUpHandler>(); p.gameObject.AddComponent<Rigidbody2D>(); });
            Scene.Make<EndlessController>(e => e.buyablePowerups = Ids.Select(id => { PowerUp p = Scene.Prefab<PowerUp>(); p.pf_item_id = id; return p; }).ToList());
            Scene.Make<PowerUpPanel>(p => p.powerups = Ids.Select(id => Scene.Make<PowerUpUI>(t =>
            {
                t.pf_item_id = id;
                // The tests read an emptied trigger list as a tile that stopped selling, and a
                // single entry as one still for sale.
                t.gameObject.AddComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry());
            }).gameObject).ToList());
            Scene.Make<PowerUp>(p => p.gameObject.AddComponent<Rigidbody2D>());
            Scene.Make<Wall>(w => { w.wall_type = Wall.WallType.DEADLY; w.gameObject.AddComponent<BoxCollider2D>(); });
        };
        // One frame is run after the load, before the tests read the scene.
        Controller.c.LoadScene("Endless", "Menu");
        Host.Frame();
    }

    static PowerUpUI Tile(string id) => Object.FindObjectsOfType<PowerUpUI>().First(t => t.pf_item_id == id);

    static void Buy(string id)
    {
        Tile(id).OpenConfirmation();
        Object.FindObjectOfType<InfoBox>().OnYesClicked();
    }

    static void HitDeadlyWall(float y)
    {
        Player.p.transform.position = new Vector3(0, y, 0);
        Host.CollisionEnter(Object.FindObjectOfType<Wall>().gameObject, new Collision2D { gameObject = Player.p.gameObject });
    }

    [Fact]
    public void EndlessSellsRefusesStartsOnCloseAndAPowerUpSavesTheShipOnce()
    {
        Scene.Start(() =>
        {
            Me.VirtualCurrency["GE"] = 30;
            PlayFabTitle.Catalog.Find(i => i.ItemId == "pu003").VirtualCurrencyPrices["GE"] = 25;
        });
        OpenEndless();
        PowerUpPanel panel = PowerUpPanel.pupPanel;
        panel.Toggle();
        Assert.Equal("30", panel.player_gem_count.text);
        Assert.Equal("25", Tile("pu003").price.text);

        // 30 gems before and 10 after means pu001 costs 20 here.
        Buy("pu001");
        Assert.Equal(10, Me.Balance("GE"));
        Assert.Equal("10", panel.player_gem_count.text);
        Assert.Empty(Tile("pu001").GetComponent<EventTrigger>().triggers);
        Assert.Single(EndlessController.ec.playerInactivePowerups);

        // 10 gems left is below the 25 set for pu003, so this buy is refused.
        Buy("pu003");
        Assert.Equal("Not enough gems", Popup.p.message.text);
        Assert.Single(EndlessController.ec.playerInactivePowerups);

        panel.Toggle();
        panel.Toggle();
        // After the two toggles the run starts between 0.4 s and 0.6 s of simulated time, at an
        // upward speed of 17.
        Host.Run(0.4f);
        Assert.Equal(Player.State.WAITING, Player.p.current_state);
        Host.Run(0.2f);
        Assert.Equal(Player.State.MOVING, Player.p.current_state);
        Assert.Equal(new Vector2(0, 17), Player.p.rb2d.velocity);
        Assert.Single(Host.log, l => l == "Endless run started");
        PowerUp loose = Object.FindObjectsOfType<PowerUp>().First(p => p.transform.parent == null);
        Assert.NotEqual(Vector2.zero, loose.GetComponent<Rigidbody2D>().velocity);

        // The bought power-up takes this hit: the ship lives and the inactive list empties.
        HitDeadlyWall(30.5f);
        Assert.False(Player.p.dead);
        Assert.Empty(EndlessController.ec.playerInactivePowerups);

        // No power-up is left, so this hit kills; the player was placed at height 42.5 and the
        // save holds best time 42 for EN1.
        HitDeadlyWall(42.5f);
        Assert.True(Player.p.dead);
        var saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "sd.json")));
        Assert.Equal(42, saved.FindLvl("EN1").best_time);
        Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ServerRefusalOfAPowerUpKeepsTheTileSellingAndSpawnsNothing()
    {
        Scene.Start(() => Me.VirtualCurrency["GE"] = 30);
        OpenEndless();
        // Set only on the server after the scene loaded; the pu001 buy is then turned down with
        // the server's message, not the local one seen in the test above.
        Me.VirtualCurrency["GE"] = 5;

        Buy("pu001");

        Assert.Equal("Insufficient funds", Popup.p.message.text);
        Assert.Single(Tile("pu001").GetComponent<EventTrigger>().triggers);
        Assert.Empty(EndlessController.ec.playerInactivePowerups);
    }

    [Fact]
    public void BarrierTurnsOffPowerUpsOnLayer16AndTheEffectPulsesUntilStopped()
    {
        Host.Reset();
        // Only this power-up is on layer 16; the other keeps its default layer and must come
        // through untouched.
        PowerUp inside = Scene.Make<PowerUp>(p => { p.gameObject.layer = 16; p.cc2d = p.gameObject.AddComponent<CircleCollider2D>(); });
        var pickup = new GameObject("pickup", typeof(CircleCollider2D));
        pickup.transform.SetParent(inside.transform);
        PowerUp other = Scene.Make<PowerUp>(p => p.cc2d = p.gameObject.AddComponent<CircleCollider2D>());
        PowerUpEffect fx = Scene.Make<PowerUpEffect>(e => { e.punch = Vector3.one; e.duration = 1; });
        PowerUpBarrier barrier = Scene.Make<PowerUpBarrier>();
        inside.trailPS.Play();

        Host.TriggerEnter(barrier.gameObject, inside.cc2d);
        Host.TriggerEnter(barrier.gameObject, other.cc2d);
        Host.Run(0.6f);

        Assert.False(inside.cc2d.enabled);
        Assert.False(pickup.GetComponent<CircleCollider2D>().enabled);
        Assert.False(inside.trailPS.isPlaying);
        Assert.Equal(Vector3.zero, inside.transform.localScale);
        Assert.True(other.cc2d.enabled);
        Assert.Equal(Vector3.one, other.transform.localScale);
        Assert.NotEqual(Vector3.one, fx.transform.localScale);
        // The scale, moved off one after 0.6 s, must hold still over 0.3 s once Stop has been
        // called.
        fx.Stop();
        Vector3 stopped = fx.transform.localScale;
        Host.Run(0.3f);
        Assert.Equal(stopped, fx.transform.localScale);
    }
}

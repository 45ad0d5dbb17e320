/*
 * xUnit tests that drive game components through the Host and Scene helpers. Each test resets or
 * starts a scene, builds the components it needs, advances frames or simulated time, and then
 * asserts on the resulting state. The tests cover grid generation and cleanup, the wall editor
 * actions, two frame-rate counters, the sound controller with sound off and on, and a level load
 * delayed by a sound.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ToolsTests
{
    [Fact]
    public void GridGeneratesPointsThenClearsThemAndDeletesElements()
    {
        Host.Reset();
        Grid grid = Scene.Make<Grid>(g => { g.gp_prefab = Scene.Prefab<GridPoint>(); g.x_length = 3; g.y_length = 2; });
        // One frame runs before the query, so the points are expected to exist after a single
        // frame.
        Host.Frame();
        GridPoint[] points = grid.GetComponentsInChildren<GridPoint>();
        // A 3 by 2 grid gives six points, and each point sits at world position (x, y, 0).
        Assert.Equal(6, points.Length);
        Assert.All(points, p => Assert.Equal(new Vector3(p.x, p.y, 0), p.transform.position));
        // The points are expected in x-major order, with x in the outer loop and y in the inner
        // loop.
        Assert.Equal(new[] { (0, 0), (0, 1), (1, 0), (1, 1), (2, 0), (2, 1) }, points.Select(p => (p.x, p.y)));
        grid.Clear();
        Assert.Empty(grid.GetComponentsInChildren<GridPoint>());

        Scene.Make<Goal>();
        Scene.Make<Element>();
        // A Goal and an Element are added first. Afterwards no Element may remain, but the grid
        // object itself must survive.
        grid.DeleteAllElements();
        Assert.Empty(Object.FindObjectsOfType<Element>());
        Assert.True(grid);
    }

    [Fact]
    public void WallEditorCallsSizeTurnAndDressTheWall()
    {
        Host.Reset();
        Wall wall = Scene.Make<Wall>(w => { w.sr = w.gameObject.AddComponent<SpriteRenderer>(); w.gameObject.AddComponent<Rigidbody2D>(); w.length = 3.1f; });
        wall.SliderLock();
        // After SliderLock the width is expected to be 3.75 rather than the length of 3.1. Load
        // brings it back to 3.1, and the height stays 0.5 in both cases.
        Assert.Equal(new Vector2(3.75f, 0.5f), wall.sr.size);
        wall.Load();
        Assert.Equal(new Vector2(3.1f, 0.5f), wall.sr.size);

        var types = new List<Wall.WallType>();
        for (int i = 0; i < 4; i++)
        {
            wall.Rotate();
            // The wall type is recorded after each of the four turns.
            types.Add(wall.wall_type);
        }
        Assert.Equal(180f, wall.transform.localEulerAngles.z, 3);
        Assert.Equal(new[] { Wall.WallType.VERTICAL, Wall.WallType.VERTICAL, Wall.WallType.VERTICAL, Wall.WallType.HORIZONTAL }, types);

        wall.wall_type = Wall.WallType.BOUNCE;
        wall.SetType();
        Rigidbody2D rb = wall.GetComponent<Rigidbody2D>();
        // The tuple checks the sprite, the sorting order and the physics material in one
        // comparison.
        Assert.Equal((wall.bounce_sprite, 2, wall.bounce_mat), (wall.sr.sprite, wall.sr.sortingOrder, rb.sharedMaterial));
        wall.wall_type = Wall.WallType.DEADLY;
        // When rotator is set, a deadly wall expects sorting order 7 and the regular material.
        wall.rotator = true;
        wall.SetType();
        Assert.Equal((wall.deadly_sprite, 7, wall.reg_mat), (wall.sr.sprite, wall.sr.sortingOrder, rb.sharedMaterial));
    }

    [Fact]
    public void CountersReadSteadyFrameTimeAndRate()
    {
        Host.Reset();
        fps a = Scene.Make<fps>();
        FPSCounter b = Scene.Make<FPSCounter>();
        // The run lasts 3 seconds in fixed 0.02 s steps, so 20 ms per frame gives 1 / 0.02 = 50
        // fps on both counters.
        Host.Run(3f, 0.02f);
        Assert.Equal("20.0 ms (50 fps)", a.fps_text.text);
        Assert.Equal("20.0 ms (50 fps)", b.fps_text.text);
    }

    [Fact]
    public void SoundOffPlaysNothingButRepeatsUntilStopped()
    {
        // Saved data with sound_on false is written before the scene starts, so the controller
        // begins with sound disabled.
        Scene.Start(() => File.WriteAllText(Path.Combine(Application.persistentDataPath, "sd.json"), JsonUtility.ToJson(new PlayerData { sound_on = false })));
        SoundFXController s = SoundFXController.s;
        AudioSource source = s.GetComponent<AudioSource>();
        AudioClip clip = AudioClip.Create("beep", 44100, 1, 44100, false);
        s.PlaySound(clip);
        Assert.False(source.isPlaying);
        s.PlaySoundRepeat(clip);
        Host.Run(2f);
        // Even with sound off, the repeating sound is expected to be playing after 2 seconds.
        Assert.True(source.isPlaying);
        s.StopSounds();
        Assert.False(source.isPlaying);

        s.soundEnabled = true;
        s.PlaySound(clip, 0.5f, 2f);
        Assert.True(source.isPlaying);
        Assert.Equal(2f, source.pitch);
        s.PlaySound(clip);
        // Calling PlaySound without a volume or pitch resets both to 1.
        Assert.Equal((1f, 1f), (source.volume, source.pitch));
    }

    [Fact]
    public void LevelLoadsAfterTheWaitTimeEvenWithARepeatingSound()
    {
        Scene.Start();
        AudioClip clip = AudioClip.Create("go", 44100, 1, 44100, false);
        SoundFXController.s.PlaySoundRepeat(clip);
        SoundFXController.s.PlaySoundBeforeLevelLoad(clip, "E1", 1f);
        // After 0.9 s the 1 s wait has not yet passed, and another 0.2 s takes it past.
        Host.Run(0.9f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("E1", SceneManager.GetActiveScene().name);
        Assert.Equal("E1", Controller.c.current_level.scene_name);
        // The controller should record E1 as the current level and Menu as the previous scene.
        Assert.Equal("Menu", Controller.c.previous_scene);
    }
}

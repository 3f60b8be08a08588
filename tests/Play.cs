/*
 * What every test starts from: empty PlayerPrefs, a seeded Random, the host started on MainMenu,
 * and the player's commands; what the stand-ins print is kept for the assertions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly System.Text.StringBuilder earlier = new System.Text.StringBuilder();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "archery-tests-playerprefs.txt"));
        Console.SetOut(output);
        Host.Clear();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Program.Start();
    }

    /// <summary>No script threw while the test played.</summary>
    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("[exception]", earlier.Append(output).ToString());
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string s = output.ToString();
        earlier.Append(s);
        output.GetStringBuilder().Clear();
        return s;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.True(Program.Run(c), c);
    }

    protected static void Frames(int count) { Program.Frames(count); }

    protected static GameManager Game { get { return GameManager.Instance; } }
    protected static UIManager UI { get { return UIManager.Instance; } }

    protected static T Find<T>() where T : Component { return Host.All<T>().First(c => c.gameObject.activeInHierarchy); }

    /// <summary>SinglePlayer after the first launch's tutorial was skipped, in the menu.</summary>
    protected static void Menu()
    {
        Do("click MainMenuManager.ButtonSinglePlayer", "frames 1", "click UIManager.ButtonSkip");
    }

    /// <summary>A round started from the menu.</summary>
    protected static void Round()
    {
        Menu();
        Do("click UIManager.Play");
    }

    /// <summary>Plays frames until the condition holds; fails after the limit.</summary>
    protected static void Until(Func<bool> condition, int limit = 3000)
    {
        for (int i = 0; i < limit && !condition(); i++) Host.Step();
        Assert.True(condition(), "waited " + limit + " frames");
    }

    /// <summary>The first archer alive in the round, once it has come.</summary>
    protected static Character Archer()
    {
        Until(() => Game.lstEnemy.OfType<Character>().Any(c => c.state == CHAR_STATE.IDLE));
        return Game.lstEnemy.OfType<Character>().First(c => c.state == CHAR_STATE.IDLE);
    }

    /// <summary>A pooled arrow of the player's, as the bow readies it.</summary>
    protected static ArrowControl Arrow(TYPE_ARROW type, TYPE_ARROW subType = TYPE_ARROW.Default)
    {
        var arrow = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Arrow").GetComponent<ArrowControl>();
        arrow.Init(Game.player.bowControl.gameObject, CHAR_TYPE.PLAYER, type);
        arrow.SetSubType(subType);
        return arrow;
    }

    /// <summary>A released arrow flying level at a point from 1.5 units away (from the left, or
    /// from the right for direction -1).</summary>
    protected static void Fire(Vector3 at, TYPE_ARROW type = TYPE_ARROW.Default, float direction = 1)
    {
        ArrowControl arrow = Arrow(type);
        arrow.transform.position = at - new Vector3(1.5f * direction, 0);
        arrow.transform.eulerAngles = new Vector3(0, 0, direction > 0 ? 0 : 180);
        arrow.isReleaseBow = true;
        arrow.rig.velocity = new Vector2(30 * direction, 0);
        Frames(4);
    }

    /// <summary>Plays rounds at score 2 (replaying, as the pause panel does, whenever another
    /// enemy comes first) until an enemy of type T is alive.</summary>
    protected static T Enemy<T>(int score = 2, Func<T, bool> match = null) where T : CharacterBase
    {
        for (int i = 0; i < 100; i++)
        {
            Until(() => Game.lstEnemy.Any(e => e.state != CHAR_STATE.DEAD));
            T found = Game.lstEnemy.OfType<T>().FirstOrDefault(e => e.state != CHAR_STATE.DEAD && (match == null || match(e)));
            if (found != null) return found;
            Game.MainMenuState();
            Game.Play();
            Game.AddScore(score);
        }
        throw new Xunit.Sdk.XunitException("no " + typeof(T).Name + " came");
    }

    /// <summary>Press, drag back away from the target over several frames, hold, release: the
    /// player's bow shoots at a world point, allowing for the arrow's drop and for ShootArrow
    /// scaling the launch's y by 1.2.</summary>
    protected static void ShootAt(Vector3 target, int holdFrames = 0)
    {
        Vector3 shoulder = Game.player.rightArmyNeo.transform.position;
        float dx = target.x - shoulder.x, dy = target.y - shoulder.y;
        float t = Mathf.Sqrt(dx * dx + dy * dy) / 45f;
        dy += 0.5f * 9.81f * 1.31f * t * t;
        float angle = Mathf.Atan2(dy / 1.2f, dx) / 1.4f;
        Do("press 640 360");
        for (int i = 1; i <= 12 + holdFrames; i++)
        {
            float k = Math.Min(i, 4) / 4f * 200;
            Do($"drag {640 - Mathf.Cos(angle) * k:0.###} {360 - Mathf.Sin(angle) * k:0.###}");
        }
        Do($"release {640 - Mathf.Cos(angle) * 200:0.###} {360 - Mathf.Sin(angle) * 200:0.###}");
    }

}

/*
 * The host: loads MainMenu, then reads one command a line from standard input and plays the
 * frames, mouse, touches and button presses they name; `show` prints the screen as text. When
 * the input ends, PlayerPrefs are saved.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main runs Start once, passes each input line to Run and stops at end of input. Run dispatches on
/// the first word. Each mouse, touch or click command sets input or queues a call and then advances
/// exactly one Host step, while frames advances N steps. Click finds its target by reflection. Show
/// prints the two game managers, the visible canvas panels and the active scene objects, one line
/// for each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        // Register only stores the scene builders in Host.Scenes, so it has to run before any
        // scene is loaded by name.
        Scenes.Register();
        Host.LoadScene("MainMenu");
    }

    /// <summary>Runs one command line; returns false for an unknown or malformed one.</summary>
    public static bool Run(string line)
    {
        // Trim and RemoveEmptyEntries make runs of spaces harmless: "press  1.5  2" gives the
        // three words press, 1.5 and 2.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        // Invariant culture reads 1.5 the same on any locale. A missing word throws
        // IndexOutOfRangeException and a bad number throws FormatException; both fall through the
        // catch to the usage line.
        float F(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
        try
        {
            switch (w[0])
            {
                case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); return true;
                case "frames": Frames(int.Parse(w[1])); return true;
                case "press": Input.SetMouse(true, F(1), F(2)); Host.Step(); return true;
                case "drag": Input.SetMouse(true, F(1), F(2)); Host.Step(); return true;
                case "release": Input.SetMouse(false, F(1), F(2)); Host.Step(); return true;
                case "touch":
                    // Anything other than down or move, including up or a misspelling, becomes
                    // Ended.
                    TouchPhase phase = w[2] == "down" ? TouchPhase.Began : w[2] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                    Input.SetTouch(int.Parse(w[1]), phase, F(3), F(4));
                    Host.Step();
                    return true;
                case "click": return Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
                case "show": Show(); return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
        }
        // Reached for an unknown first word or after a caught parse error, such as "touch 1 down
        // 3" with Y missing.
        Console.WriteLine("? " + line.Trim() + "  (commands: seed N, frames N, press|drag|release X Y, touch ID down|move|up X Y, click Type.Method [N], show)");
        return false;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step();
    }

    /// <summary>A button press: the public method of the Nth active component of that type
    /// (of any, when none is active, as a button may name a hidden panel).</summary>
    public static bool Click(string target, int index = 0)
    {
        // The target has the form Type.Method. Without a dot, parts[1] throws
        // IndexOutOfRangeException, and Run prints its usage line.
        string[] parts = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]);
        // Only a public instance method with no parameters matches. An unknown type leaves type
        // null, and the null-conditional call then gives a null method too.
        MethodInfo method = type?.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
        if (method == null) { Console.WriteLine("? no button " + target); return false; }
        var all = Host.All<Component>().Where(type.IsInstanceOfType).ToList();
        var active = all.Where(c => c.gameObject.activeInHierarchy).ToList();
        // With two active instances, index 1 picks the second. If none is active, the index counts
        // over every instance, hidden ones included.
        var list = active.Count > 0 ? active : all;
        if (index >= list.Count) { Console.WriteLine("? no " + target + " " + index + " on screen"); return false; }
        Host.Step(() => Host.Call(list[index], method));
        return true;
    }

    public static void Show()
    {
        Console.WriteLine("== " + Host.CurrentScene);
        GameManager gm = GameManager.Instance;
        if (gm != null)
            Console.WriteLine($"state {gm.gameState}  score {gm.score}  best {gm.highScore}  coins {gm.coin}  round coins {gm.coinInRound}");
        TwoPlayerManager duel = TwoPlayerManager.Instance;
        if (duel != null)
            Console.WriteLine($"state {duel.gameState}  score {duel.scorePlayer1} : {duel.scorePlayer2}  time {duel.timePlay:0.0}");
        foreach (GameObject canvas in Host.Objects.Where(o => o.name == "Canvas").ToList())
            foreach (Transform panel in canvas.transform.Cast())
            {
                // PanelAnchor is the slide target that each canvas holds, not a panel.
                if (!panel.gameObject.activeInHierarchy || panel.name == "PanelAnchor") continue;
                // Under walks up the parents, so texts nested at any depth below the panel count.
                // Empty texts are left out, while sliders are listed even when inactive.
                var texts = Host.All<UnityEngine.UI.Text>().Where(t => t.gameObject.activeInHierarchy && t.text != "" && Under(t.transform, panel))
                    .Select(t => t.name + " \"" + t.text + "\"");
                var sliders = Host.All<UnityEngine.UI.Slider>().Where(s => Under(s.transform, panel)).Select(s => s.name + " " + s.value);
                Console.WriteLine("panel " + panel.name + "  " + string.Join("  ", texts.Concat(sliders)));
            }
        foreach (CharacterBase c in Host.All<CharacterBase>().Where(c => c.gameObject.activeInHierarchy))
        {
            string health = gm != null && c.health.gameObject.activeInHierarchy ? $"  health {c.health.GetPercent():0.##}" : "";
            Console.WriteLine($"{c.name} at {Pos(c.transform)}  {c.state}{health}{(c.isImortal ? "  immortal" : "")}");
        }
        foreach (Item i in Host.All<Item>().Where(i => i.gameObject.activeInHierarchy))
            Console.WriteLine($"item {i.type} at {Pos(i.transform)}");
        foreach (TextDamage t in Host.All<TextDamage>().Where(t => t.gameObject.activeInHierarchy))
            Console.WriteLine($"text \"{t.textMesh.text}\" at {Pos(t.transform)}");
        // Only arrows in flight are listed: loosed from the bow and not yet hit.
        foreach (ArrowControl a in Host.All<ArrowControl>().Where(a => a.gameObject.activeInHierarchy && a.isReleaseBow && !a.isCollision))
            Console.WriteLine($"arrow at {Pos(a.transform)}");
        foreach (MagicBall b in Host.All<MagicBall>().Where(b => b.gameObject.activeInHierarchy))
            Console.WriteLine($"magic ball at {Pos(b.transform)}");
        foreach (StarControl s in Host.All<StarControl>().Where(s => s.gameObject.activeInHierarchy))
            Console.WriteLine($"star at {Pos(s.transform)}");
        int traps = Host.All<TrapControl>().Count(t => t.gameObject.activeInHierarchy);
        if (traps > 0) Console.WriteLine("traps " + traps);
    }

    static string Pos(Transform t) { return $"({t.position.x:0.0}, {t.position.y:0.0})"; }

    static bool Under(Transform t, Transform panel)
    {
        // t itself counts, so a panel is under itself. The loop ends past the root, whose parent
        // is null.
        for (; t != null; t = t.parent) if (t == panel) return true;
        return false;
    }

    /// <summary>
    /// Yields a transform's direct children in index order; Show calls it as an extension to list a
    /// canvas's panels.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Transform> Cast(this Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does the engine's part. It builds the scenes, steps frames, takes typed taps, swipes and
/// waits, and prints the screen in place of a renderer.
/// </summary>
public static class Host
{
    /// <summary>Builds the loading scene and steps until the Play scene is on.</summary>
    public static void Start()
    {
        Engine.Reset();
        Prefabs.Register();
        Engine.scenes["Play"] = Scenes.Play;
        Engine.Build(Scenes.Loading);
        for (int i = 0; i < 600 && UnityEngine.Object.FindObjectOfType<UIManager>() == null; i++) Engine.Step();
        Wait(0.05f);
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime) Engine.Step();
    }

    static IEnumerable<GameObject> Active() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

    static string Path(GameObject go) => go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;

    /// <summary>The active object of that name, or of that parent/name path.</summary>
    public static T Find<T>(string name) where T : Component =>
        Active().Where(go => go.name == name || Path(go) == name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>A tap: nothing happens where the button's image takes no taps.</summary>
    public static bool Click(string name)
    {
        var button = Find<Button>(name);
        if (button == null || !button.interactable || (button.image != null && !button.image.raycastTarget)) return false;
        Engine.Step(button.onClick.Invoke);
        return true;
    }

    public static void Touch(TouchPhase phase, Vector2 at) => Input.Touch(new Touch { phase = phase, position = at });

    /// <summary>A finger down at the first point, moved in several frames to the second, lifted.</summary>
    public static void Swipe(Vector2 from, Vector2 to, int steps = 10)
    {
        Touch(TouchPhase.Began, from);
        Engine.Step();
        for (int i = 1; i <= steps; i++)
        {
            Touch(TouchPhase.Moved, from + (to - from) * ((float)i / steps));
            Engine.Step();
        }
        Touch(TouchPhase.Ended, to);
        Engine.Step();
        Input.Touch();
    }

    public static bool Slide(string name, float value)
    {
        var slider = Find<Slider>(name);
        if (slider == null) return false;
        Engine.Step(() => slider.value = value);
        return true;
    }

    /// <summary>The active texts, the active buttons and the mission's objects on the screen.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        var active = Active().ToList();
        foreach (var go in active.Where(g => g.GetComponent<Text>() != null))
            s.AppendLine("text   " + Path(go) + ": " + go.GetComponent<Text>().text.Replace("\n", " / "));
        s.AppendLine("buttons: " + string.Join("  ", active.Where(g => g.GetComponent<Button>() != null).Select(g => g.name)));
        var stars = active.Where(g => g.transform.parent != null && g.transform.parent.name == "stars").Count();
        if (stars > 0) s.AppendLine("stars: " + stars);
        var mission = GamePlayManager.Instance?.inforMission;
        if (mission != null && mission.gameObject.activeInHierarchy)
            for (int i = 0; i < mission.childCount; i++)
            {
                var t = mission.GetChild(i);
                var p = Camera.main.WorldToScreenPoint(t.position);
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "object {0} at {1:F0} {2:F0}", t.name, p.x, p.y));
            }
        return s.ToString();
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public static bool Command(string line, out string answer)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        answer = null;
        if (words.Length == 0) return true;
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "click": if (!Click(string.Join(" ", words.Skip(1)))) answer = "no such button"; break;
                case "swipe": Swipe(new Vector2(F(1), F(2)), new Vector2(F(3), F(4))); break;
                case "slide": if (!Slide(words[1], F(2))) answer = "no such slider"; break;
                case "wait": Wait(F(1)); break;
                case "screen": break;
                default: answer = "commands: click NAME, swipe X0 Y0 X1 Y1, slide NAME VALUE, wait SECONDS, screen, quit"; break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            answer = "bad numbers: " + line;
        }
        return true;
    }
}

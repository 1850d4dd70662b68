using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with a persistent data folder of its own, and drives it.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Environment.SetEnvironmentVariable("FIREBASE_STORAGE_DIR", null);
    }

    public void Dispose()
    {
        var errors = string.Join("\n", Engine.Errors);
        Engine.Reset();
        Directory.Delete(data, true);
        Assert.True(errors == "", errors);
    }

    /// <summary>A returning player: the missions up to open are open with no stars.</summary>
    protected void Player(int coin = 0, int energy = 5, int open = 3, int maxMission = 3)
    {
        var user = new User(maxMission) { coin = coin, energy = energy };
        for (int i = 1; i <= open; i++) user.GetMission(i).numberStar = 0;
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"),
            Newtonsoft.Json.JsonConvert.SerializeObject(new { user = JsonUtility.ToJson(user), landau = "1" }));
    }

    /// <summary>A level of the test's own, placed where a downloaded one would be.</summary>
    protected void Level(int mission, Challenge chalenge, params (string name, Vector3 at)[] pieces)
    {
        chalenge.sideQuests ??= new SideQuest();
        var infor = pieces.Select(p => new InforGameonject(p.name, p.at, Vector3.zero, Vector3.one)).ToArray();
        File.WriteAllText(Path.Combine(data, mission + ".txt"), JsonUtility.ToJson(new InforScene("Test", infor, chalenge)));
    }

    protected static User Mine => UserManager.Instance.Mine;
    protected static string Screen => Host.Screen();
    protected static Transform Mission => GamePlayManager.Instance.inforMission;

    protected static void Click(string name) => Assert.True(Host.Click(name), "no button " + name + "\n" + Screen);

    protected static void Play(int mission)
    {
        Click("Play");
        Click("Mission" + mission);
        Click("DetailPlay");
    }

    /// <summary>Pause, Home, Yes: the mission is left for the home screen.</summary>
    protected static void Leave()
    {
        Click("Pause");
        Click("HomeGame");
        Click("Yes");
    }

    protected static GameObject Piece(string name)
    {
        for (int i = 0; i < Mission.childCount; i++)
            if (Mission.GetChild(i).name.StartsWith(name)) return Mission.GetChild(i).gameObject;
        return null;
    }

    /// <summary>An arrow from the bow's prefab, let go at a point with a velocity.</summary>
    protected static GameObject Fire(float x, float y, float vx, float vy)
    {
        var arrow = UnityEngine.Object.Instantiate(Resources.Load("Arrow/Arrow") as GameObject, Mission);
        arrow.transform.position = new Vector3(x, y, 0);
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        return arrow;
    }

    protected static string Text(string path) => Host.Find<UnityEngine.UI.Text>(path)?.text;
}

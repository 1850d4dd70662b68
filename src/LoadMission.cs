using System.IO;
using UnityEngine;

/// <summary>
/// Reads a mission's layout: a level downloaded into the persistent data folder first, else the
/// shipped one under Resources/Level.
/// </summary>
public class LoadMission : MonoBehaviour
{
    public static LoadMission instance;

    public static LoadMission Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(LoadMission)) as LoadMission;
            }
            return instance;
        }
    }

    /// <summary>
    /// Each call parses the file again, so the caller gets its own copy. Null when there is none.
    /// </summary>
    public InforScene GetMission(int mission)
    {
        string file = Path.Combine(Application.persistentDataPath, mission + ".txt");
        if (File.Exists(file))
        {
            return JsonUtility.FromJson<InforScene>(File.ReadAllText(file));
        }
        TextAsset level = Resources.Load<TextAsset>("Level/" + mission);
        if (level == null)
        {
            return null;
        }
        return JsonUtility.FromJson<InforScene>(level.text);
    }
}

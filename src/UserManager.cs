using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's data. It is loaded from PlayerPrefs as JSON when the scene starts and saved on
/// every change.
/// </summary>
public class UserManager : MonoBehaviour
{
    public static UserManager instance;
    public User Mine;

    public static UserManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(UserManager)) as UserManager;
            }
            return instance;
        }
    }

    void Awake()
    {
        string json = PlayerPrefs.GetString("user");
        if (json != string.Empty)
        {
            Mine = JsonUtility.FromJson<User>(json);
        }
        else
        {
            // A new player gets every shipped mission, with only the first one open.
            int maxMission = 0;
            while (Resources.Load<TextAsset>("Level/" + (maxMission + 1)) != null)
            {
                maxMission++;
            }
            Mine = new User(maxMission);
            Mine.Save();
        }
    }
}

[Serializable]
public class User
{
    public int coin;
    public int energy = 5;
    public int bowUsing;
    public int maxMission;
    public List<int> bows = new List<int> { 0 };
    public List<Mission> missions = new List<Mission>();

    public User()
    {
    }

    public User(int _maxMission)
    {
        maxMission = _maxMission;
        for (int i = 1; i <= maxMission; i++)
        {
            missions.Add(new Mission(i, i == 1 ? 0 : -1));
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString("user", JsonUtility.ToJson(this));
    }

    public void UpdateCoin(int number)
    {
        coin += number;
        Save();
        UIManager.Instance.ShowInfor();
    }

    public void UpdateEnergy(int number)
    {
        energy += number;
        Save();
        UIManager.Instance.ShowInfor();
    }

    public void UpdateMaxMission(int number)
    {
        maxMission += number;
        Save();
    }

    /// <summary>
    /// A mission with no entry yet gets a locked one (-1), saved only through SaveMission.
    /// </summary>
    public Mission GetMission(int mission)
    {
        Mission infor = missions.Find(m => m.mission == mission);
        if (infor == null)
        {
            infor = new Mission(mission, -1);
            missions.Add(infor);
        }
        return infor;
    }

    public void SaveMission(Mission infor)
    {
        int index = missions.FindIndex(m => m.mission == infor.mission);
        if (index >= 0)
        {
            missions[index] = infor;
        }
        else
        {
            missions.Add(infor);
        }
        Save();
    }
}

/// <summary>
/// Stars won in one mission; -1 marks it locked.
/// </summary>
[Serializable]
public class Mission
{
    public int mission;
    public int numberStar;

    public Mission()
    {
    }

    public Mission(int _mission, int _numberStar)
    {
        mission = _mission;
        numberStar = _numberStar;
    }
}

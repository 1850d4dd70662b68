using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Mission" panel: one ClickChalenge per mission in the scroll view, and the detail of one.
/// </summary>
public class LoadMissionUI : MonoBehaviour
{
    // Set in Awake, so it stays null until the panel has been shown once.
    public static LoadMissionUI Instance;
    public ScrollViewMission scrollView;
    public ClickChalenge clickChalenge;
    public DetailChalenge detailChalenge;

    private List<ClickChalenge> missions = new List<ClickChalenge>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadMissions(UserManager.Instance.Mine.maxMission);
    }

    public void LoadMissions(int maxMission)
    {
        foreach (var item in missions)
        {
            Destroy(item.gameObject);
        }
        missions.Clear();
        for (int i = 1; i <= maxMission; i++)
        {
            ClickChalenge item = Instantiate(clickChalenge, scrollView.content);
            item.name = "Mission" + i;
            item.Show();
            item.Init(i, UserManager.Instance.Mine.GetMission(i).numberStar);
            missions.Add(item);
        }
    }

    public void UpdateMission(int mission, int numberStar)
    {
        if (mission < 1 || mission > missions.Count)
            return;
        // Init adds a listener, so the old one goes first.
        missions[mission - 1].btnClick.onClick.RemoveAllListeners();
        missions[mission - 1].Init(mission, numberStar);
    }

    public void ShowDetailChalenge(int mission)
    {
        scrollView.gameObject.SetActive(false);
        detailChalenge.ShowChalenge(mission);
    }

    public void HideDetailChalenge()
    {
        detailChalenge.Show(false);
        scrollView.gameObject.SetActive(true);
    }

    public void Show(bool show = true)
    {
        if (show)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}

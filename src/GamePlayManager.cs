using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one mission: builds it under inforMission, arms the player, keeps the challenge and decides
/// won or lost.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    public static GamePlayManager instance;
    public Transform inforMission;
    public MCController player;
    public PopupGameOver popupGameOver;

    private Challenge chalenge;
    private int mission;
    private int arrowUsed;
    private bool playing;

    public static GamePlayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GamePlayManager)) as GamePlayManager;
            }
            return instance;
        }
    }

    public void StartMission(int mission)
    {
        InforScene infor = LoadMission.Instance.GetMission(mission);
        if (infor == null)
            return;
        this.mission = mission;
        chalenge = infor.chalenge;
        arrowUsed = 0;

        ClearMission();
        foreach (InforGameonject item in infor.infor)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/" + item.name) as GameObject, item.position, Quaternion.Euler(item.rotation), inforMission);
            obj.transform.localScale = item.scale;
        }
        inforMission.gameObject.SetActive(true);
        player.gameObject.SetActive(true);
        // -1 is the player's unlimited arrows.
        player.arrow = chalenge.numberLimitArrow > 0 ? chalenge.numberLimitArrow : -1;
        player.AllowPlay();
        UIManager.Instance.uiGamePlay.ShowItems(chalenge);
        playing = true;
    }

    public void Complete(Bonus bonus)
    {
        if (!playing)
            return;
        bool done = chalenge.CompleteOne(bonus);
        Bonus number = chalenge.GetNumber(bonus.type);
        UIManager.Instance.uiGamePlay.UpdateItem(number.type, number.bonus);
        UIManager.Instance.uiGamePlay.UpdateCoin(chalenge.GetBonus());
        if (done)
        {
            GameOver(true);
        }
    }

    public void HostageDie()
    {
        if (!playing)
            return;
        GameOver(false);
    }

    /// <summary>
    /// Counts an arrow that stuck or went; the last one of the limit loses while goals remain once
    /// its own hit has been credited, in the next frame.
    /// </summary>
    public void UsingArrow()
    {
        if (!playing)
            return;
        arrowUsed++;
        if (chalenge.numberLimitArrow > 0 && arrowUsed >= chalenge.numberLimitArrow)
        {
            StartCoroutine(LoseWhenGoalsRemain());
        }
    }

    IEnumerator LoseWhenGoalsRemain()
    {
        yield return null;
        if (playing && !chalenge.CheckComplete())
            GameOver(false);
    }

    /// <summary>
    /// Stars: none when lost; when won one, one more for the side quests, one more for a star hit.
    /// </summary>
    void GameOver(bool win)
    {
        int numberStar = 0;
        if (win)
        {
            numberStar = 1;
            if (chalenge.sideQuests.CheckComplete())
                numberStar++;
            if (chalenge.numberStar > 0)
                numberStar++;
        }
        UIManager.Instance.uiGamePlay.Show(false);
        FinishMission();
        popupGameOver.ShowGameOver(mission, chalenge.GetBonus(), numberStar);
    }

    public void FinishMission()
    {
        playing = false;
        player.AllowPlay(false);
        player.gameObject.SetActive(false);
        inforMission.gameObject.SetActive(false);
        ClearMission();
    }

    void ClearMission()
    {
        for (int i = 0; i < inforMission.childCount; i++)
        {
            Destroy(inforMission.GetChild(i).gameObject);
        }
    }
}

/*
 * Shows the end-of-level result: it credits the coin reward at once, animates the coin counters,
 * reveals stars one by one and records progress. With at least one star it saves a better star
 * count, prepares the next mission and points the replay/next button at it; with zero stars the
 * button replays the same level. The stored coin field lets X2Coin credit the reward a second
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupGameOver : MonoBehaviour
{
    public Transform stars;
    public Text txtLevel;
    public Text txtCoin;
    public Text txtCoinX2;
    public Button btnHome;
    public Button btnReplayNext;
    public Button btnX2Coin;
    public GameObject imgReplay;
    public GameObject imgNext;

    private int coin;
    private int level;
    private void Start()
    {
        btnHome.onClick.AddListener(() =>
        {
            UIManager.Instance.Show(true);
            gameObject.SetActive(false);
            UIManager.Instance.ShowPopup("MainButton");
            SoundManager.Instance.Play("Click");
            
        });
    }
    public void X2Coin()
    {
        SoundManager.Instance.Play("PlusCoin");
        // Adds the same reward already credited in ShowGameOver, so the total becomes twice the
        // reward: with coin 50, 50 is added when the popup shows and 50 more here, matching the
        // 100 counted up on the x2 label.
        UserManager.Instance.Mine.UpdateCoin(coin);
    }
    public void ShowGameOver(int level,int coin ,int numberStar)
    {
        this.level = level;
        SoundManager.Instance.Play("Win");
        this.coin = coin;
        UIManager.Instance.ShowInfor();
        gameObject.SetActive(true);
        // Assumes stars has at least three children. All are hidden before SetStar reveals
        // numberStar of them.
        stars.GetChild(0).gameObject.SetActive(false);
        stars.GetChild(1).gameObject.SetActive(false);
        stars.GetChild(2).gameObject.SetActive(false);

        // The reward is credited before the counter animates; the 1.5 s tween from 0 to coin only
        // changes the text.
        UserManager.Instance.Mine.UpdateCoin(coin);
        DOTween.To(() => { return 0; }, x => txtCoin.text = x + string.Empty, coin, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundManager.Instance.Play("PlusCoin");
        });

        if (coin == 0)
        {
            btnX2Coin.gameObject.SetActive(false);
        }
        else
        {
            btnX2Coin.gameObject.SetActive(true);
            DOTween.To(() => { return 0; }, x => txtCoinX2.text = x + string.Empty, (coin*2), 1.5f).SetEase(Ease.Linear);
        }

        txtLevel.text = "LEVEL " + level;

        StartCoroutine(SetStar(numberStar, 0));
        btnReplayNext.gameObject.SetActive(true);
        if (numberStar >= 1)
        {
            imgNext.SetActive(true);
            imgReplay.SetActive(false);
            var infor = UserManager.Instance.Mine.GetMission(level);
            // Only an improvement over the stored star count is saved, and only then is one energy
            // granted; replaying for equal or fewer stars changes nothing.
            if (infor!=null && numberStar > infor.numberStar)
            {
                UserManager.Instance.Mine.UpdateEnergy(1);
                infor.numberStar = numberStar;
                UserManager.Instance.Mine.SaveMission(infor);
                LoadMissionUI.Instance.UpdateMission(infor.mission,infor.numberStar);
            }

            var infor1 = UserManager.Instance.Mine.GetMission(level + 1);
            if (infor1!=null)
            {
                Debug.Log(JsonUtility.ToJson(infor1));
                // A stored star count of -1 on the next mission is raised to 0, saved and pushed
                // to the mission list UI.
                if (infor1.numberStar == -1)
                {
                    infor1.numberStar = 0;
                    UserManager.Instance.Mine.SaveMission(infor1);
                    LoadMissionUI.Instance.UpdateMission(infor1.mission, infor1.numberStar);
                }

                // Past maxMission there is no next level, so the button is hidden instead of
                // rebound.
                if (level+1 > UserManager.Instance.Mine.maxMission)
                {
                    btnReplayNext.gameObject.SetActive(false);
                }
                else
                {
                    // Listeners are replaced so one press opens only the latest target; the lambda
                    // uses the level parameter, not the field.
                    btnReplayNext.onClick.RemoveAllListeners();
                    btnReplayNext.onClick.AddListener(() =>
                    {
                        Show(false);
                        LoadMissionUI.Instance.Show(true);
                        LoadMissionUI.Instance.ShowDetailChalenge(level + 1);
                    });
                }
            }
        }
        else
        {
            imgNext.SetActive(false);
            imgReplay.SetActive(true);
            btnReplayNext.onClick.RemoveAllListeners();
            btnReplayNext.onClick.AddListener(() =>
            {
                Show(false);
                LoadMissionUI.Instance.Show(true);
                LoadMissionUI.Instance.ShowDetailChalenge(level);
            });
        }
        // Makes the button clickable again for this result; its click handler turns raycasts off
        // so repeated taps cannot request the ad twice.
        btnX2Coin.image.raycastTarget = true;
        btnX2Coin.onClick.RemoveAllListeners();
        btnX2Coin.onClick.AddListener(() =>
        {
            btnX2Coin.image.raycastTarget = false;
            AdmodManager.Instance.ShowAdmodReward(AdmodManager.Type.x2Coin);
        });
    }

    IEnumerator SetStar(int numberStar,int index = 0)
    {
        // Each call waits 0.4 s times its index, then starts the next call as a fresh coroutine,
        // so the delays add up: for three stars, star 0 appears at once, star 1 after 0.4 s and
        // star 2 at 1.2 s.
        yield return new WaitForSeconds(0.2f*(index*2));
        if (numberStar > 0)
        {
            stars.transform.GetChild(index).gameObject.SetActive(true);
            index++;
            if (index<numberStar)
            {
                StartCoroutine(SetStar(numberStar, index));
            }
        }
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

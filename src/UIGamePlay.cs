/*
 * In-game HUD that shows the coin count and one counter item per Bonus type; its pause button
 * stops time and opens PopupPause. ShowItems prepares the HUD for a challenge, while UpdateItem
 * and UpdateArrow change counts during play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : MonoBehaviour
{
    public List<ItemUIGameplay> items;
    public Text txtCoin;
    public Button btnPause;
    public PopupPause popuPause;

    private void Start()
    {
        btnPause.onClick.AddListener(() =>
        {
            // A timeScale of 0 freezes the game; PopupPause and Setting.CancleSettingGamePlay set
            // it back to 1.
            Time.timeScale = 0;
            popuPause.Show();
            GamePlayManager.Instance.inforMission.gameObject.SetActive(false);
        });
    }
    public void ResetItem()
    {
        UpdateCoin(0);
        foreach (var item in items)
        {
            item.gameObject.SetActive(false);
            item.SetNumber(0);
        }
    }
    public void UpdateCoin(int number)
    {
        txtCoin.text = number + string.Empty;
    }
    public void UpdateItem(Bonus.Type type, int number)
    {
        // Lookup is by type; a type with no item gives index -1 and the update is skipped.
        // UpdateItem never shows a hidden item.
        int index = items.FindIndex(item =>
        {
            return item.type == type;
        });

        if (index >= 0)
        {
            items[index].SetNumber(number);
        }
    }
    public void ShowItem(Bonus.Type type, int number)
    {
        int index = items.FindIndex(item =>
        {
            return item.type == type;
        });

        if (index >= 0)
        {
            items[index].gameObject.SetActive(true);
            items[index].SetNumber(number);
            // A non-positive count leaves the item hidden even though it was briefly activated.
            if (number <= 0)
            {
                items[index].gameObject.SetActive(false);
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

    public void ShowItems(Challenge chalenge)
    {
        Show(true);

        // Resetting hides every item and zeroes counts and coins, so items from the previous
        // challenge do not linger; only types with a positive count in this challenge are shown
        // again.
        ResetItem();

        if (chalenge.numberLimitArrow > 0)
        {
            ShowItem(Bonus.Type.Arrow, chalenge.numberLimitArrow);
        }
        if (chalenge.numberHostage > 0)
        {
            ShowItem(Bonus.Type.Hostage, chalenge.numberHostage);
        }
        if (chalenge.numberBird > 0)
        {
            // Bird, flying-bird and fish counts go to the Bird0, BirdFly0 and Fish0 items.
            ShowItem(Bonus.Type.Bird0, chalenge.numberBird);
        }

        if (chalenge.numberBirdFly > 0)
        {
            ShowItem(Bonus.Type.BirdFly0, chalenge.numberBirdFly);
        }
        if (chalenge.numberDuck > 0)
        {
            ShowItem(Bonus.Type.Duck, chalenge.numberDuck);
        }
        if (chalenge.numberStar > 0)
        {
            ShowItem(Bonus.Type.Star, chalenge.numberStar);
        }
        if (chalenge.numberFish > 0)
        {
            ShowItem(Bonus.Type.Fish0, chalenge.numberFish);
        }
        
    }
    public void UpdateArrow(int _arrow)
    {
        UpdateItem(Bonus.Type.Arrow, _arrow);
    }
}

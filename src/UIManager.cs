/*
 * Holds the home screen and the shared UI pieces that other scripts reach through Instance. Show
 * switches the home screen and the environment together. Popups are looked up by their GameObject
 * name, and ShowInfor copies the player's coins and energy into the two labels.
 */
using System.Collections.Generic;
using Stores;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen and the panels around it. Popups, the notification, the HUD and the game-over
/// popup stay outside the home screen.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public GameObject home;
    public GameObject enviroment;
    public List<GameObject> popups;
    public Notification notification;
    public UIGamePlay uiGamePlay;
    public GameObject guide;
    public Shop shop;
    public Setting setting;
    public Text txtCoin;
    public Text txtEnergy;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Searched only while instance is null, so the first UIManager found is kept; with
                // none in the scene, the search runs again on every call.
                instance = FindObjectOfType(typeof(UIManager)) as UIManager;
            }
            return instance;
        }
    }

    void Start()
    {
        ShowInfor();
    }

    public void Show(bool show = true)
    {
        home.SetActive(show);
        ShowEnviromen(show);
    }

    public void ShowPopup(string name)
    {
        // Find gives null when no popup has this name, and SetActive then throws a
        // NullReferenceException; the same holds in HidePopup.
        popups.Find(popup => popup.name == name).SetActive(true);
    }

    public void HidePopup(string name)
    {
        popups.Find(popup => popup.name == name).SetActive(false);
    }

    public void ShowEnviromen(bool show)
    {
        enviroment.SetActive(show);
    }

    public void ShowInfor()
    {
        txtCoin.text = UserManager.Instance.Mine.coin + string.Empty;
        txtEnergy.text = UserManager.Instance.Mine.energy + string.Empty;
    }
}

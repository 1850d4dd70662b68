/*
 * Wires a menu button according to its Type, which is read once in Start. Every branch plays the
 * click sound and hides both the "MainButton" popup and the environment, then opens the mission
 * list, the shop or the settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainButton : MonoBehaviour
{
    public enum Type { Play, Shop, Setting }
    public Type type;
    private void Start()
    {
        if (type == Type.Play)
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundManager.Instance.Play("Click");
                UIManager.Instance.HidePopup("MainButton");
                UIManager.Instance.ShowPopup("Mission");
                UIManager.Instance.ShowEnviromen(false);
                // The "landau" PlayerPrefs flag makes the guide appear only on the first Play
                // press; once it is set to 1, later presses skip the guide, and the flag persists
                // across sessions.
                if(PlayerPrefs.GetInt("landau") != 1)
                {
                    UIManager.Instance.guide.SetActive(true);
                    PlayerPrefs.SetInt("landau", 1);
                }
            });
        }
        if (type == Type.Shop)
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundManager.Instance.Play("Click");
                UIManager.Instance.HidePopup("MainButton");
                UIManager.Instance.shop.Show();
                UIManager.Instance.ShowEnviromen(false);
            });
        }
        if (type == Type.Setting)
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundManager.Instance.Play("Click");
                UIManager.Instance.HidePopup("MainButton");
                UIManager.Instance.setting.Show();
                UIManager.Instance.ShowEnviromen(false);
            });
        }
    }
}

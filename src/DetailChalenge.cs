/*
 * Shows the detail panel for one mission, filling its title and challenge text from LoadMission.
 * From it the player can start the mission at a cost of one energy or go back to the mission list.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailChalenge : MonoBehaviour
{
    public Text txtChalenge;
    public Text txtMission;
    public Button btnPlay;
    public Button btnBack;

    private static UnityEngine.Events.UnityAction ct;
    // Start is called before the first frame update
    void Start()
    {
        btnBack.onClick.AddListener(() =>
        {
            SoundManager.Instance.Play("Click");
            LoadMissionUI.Instance.HideDetailChalenge();
        });
    }

    public void ShowChalenge(int mission)
    {
        // The panel opens before the lookup, so an unknown mission leaves it shown with whatever
        // text it had before.
        Show();
        InforScene infor = LoadMission.Instance.GetMission(mission);
        if (infor == null)
            return;
        Challenge chalenge = infor.chalenge;
        txtMission.text = "MISSION " + mission;
        txtChalenge.text = chalenge.GetStringChalenge();
        if (chalenge.GetStringSideQuests() != string.Empty)
        {
            txtChalenge.text += "\n Sidequests: " + chalenge.GetStringSideQuests();
        }

        // Cleared on each call so that only the latest mission's play handler runs, not one for
        // every mission opened before.
        btnPlay.onClick.RemoveAllListeners();
        
        btnPlay.onClick.AddListener(() =>
        {
            SoundManager.Instance.Play("Click");
            // With energy 1 the mission starts and energy drops to 0; at 0 only a notification is
            // shown and nothing else changes.
            if (UserManager.Instance.Mine.energy > 0)
            {
                GamePlayManager.Instance.StartMission(mission);
                UIManager.Instance.Show(false);
                gameObject.SetActive(false);
                LoadMissionUI.Instance.gameObject.SetActive(false);
                LoadMissionUI.Instance.scrollView.gameObject.SetActive(true);
                UserManager.Instance.Mine.UpdateEnergy(-1);
            } else
            {
                UIManager.Instance.notification.SetMessenge("You have not enought energy!");
            }
        });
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

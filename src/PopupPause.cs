/*
 * Pause menu, opened with time stopped. Resume restores time and the mission info panel, and
 * settings hands over to the Setting panel. Home asks for confirmation through the shared
 * notification before ending the mission and returning to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPause : MonoBehaviour
{
    public Button btnResume;
    public Button btnSetting;
    public Button btnHome;
    public Setting setting;

    private void Start()
    {
        btnResume.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            Show(false);
            GamePlayManager.Instance.inforMission.gameObject.SetActive(true);
        });
        btnSetting.onClick.AddListener(() =>
        {
            Show(false);
            setting.Show();
        });
        btnHome.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            Show(false);
            // Confirming restores the menu UI, hides the gameplay UI and finishes the mission;
            // declining only brings back the mission info, as resume does.
            UIManager.Instance.notification.ShowWarning(() =>
            {
                UIManager.Instance.Show(true);
                UIManager.Instance.ShowPopup("MainButton");
                UIManager.Instance.uiGamePlay.Show(false);
                GamePlayManager.Instance.FinishMission();
            }, () =>
              {
                  Show(false);
                  GamePlayManager.Instance.inforMission.gameObject.SetActive(true);
                  Time.timeScale = 1;
              }, "Do you want exit this level ?");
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

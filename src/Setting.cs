/*
 * Settings panel that mirrors SoundManager state. Set copies volumes and mute flags into the
 * sliders and buttons, the buttons toggle mute, and the slider handlers change volume. Each
 * button's first child is its muted marker, shown exactly when its flag is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public Button btnMusic;
    public Button btnSound;
    public Slider sliderMusic;
    public Slider silderSound;
    private bool muteSound;
    private bool muteMusic;
    SoundManager soundManager;
    void Start()
    {
        soundManager = SoundManager.Instance;
        Set();
        // Flips the local flag, updates the marker and pushes the new state to SoundManager,
        // keeping flag and manager in step.
        btnMusic.onClick.AddListener(() => {
            muteMusic = !muteMusic;
            if (muteMusic)
            {
                btnMusic.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                btnMusic.transform.GetChild(0).gameObject.SetActive(false);
            }
            soundManager.MuteMusic(muteMusic);
        });
        btnSound.onClick.AddListener(() => {
            muteSound = !muteSound;
            if (muteSound)
            {
                btnSound.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                btnSound.transform.GetChild(0).gameObject.SetActive(false);
            }
            soundManager.MuteSound(muteSound);
        });

        
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, while soundManager is still null, and Start
    /// calls Set instead; later reopenings refresh here so the panel matches changes made
    /// elsewhere.
    /// </summary>
    private void OnEnable()
    {
        if (soundManager != null)
        {
            Set();
        }
    }

    public void Set()
    {
        sliderMusic.value = soundManager.volumeMusic;
        silderSound.value = soundManager.volumeSound;
        muteMusic = soundManager.muteMusic;
        muteSound = soundManager.muteSound;
        if (muteMusic)
        {
            btnMusic.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnMusic.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (muteSound)
        {
            btnSound.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnSound.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void OnValueChangeMusic(float value)
    {
        // Moving the music slider always unmutes music and hides its marker before applying the
        // new volume.
        muteMusic = false;
        if (muteMusic)
        {
            btnMusic.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnMusic.transform.GetChild(0).gameObject.SetActive(false);
        }
        soundManager.MuteMusic(muteMusic);
        soundManager.ChangeVolumeMusic(value);
    }

    public void OnValueChangeSound(float value)
    {
        // As with music, but the volume is applied before unmuting.
        soundManager.ChangeVolumeSound(value);
        muteSound = false;
        if (muteSound)
        {
            btnSound.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnSound.transform.GetChild(0).gameObject.SetActive(false);
        }
        soundManager.MuteSound(muteSound);
    }

    /// <summary>
    /// Returns to the main menu from settings by showing the menu UI and the "MainButton" popup.
    /// </summary>
    public void GoHome()
    {

        UIManager.Instance.Show(true);
        Show(false);
        UIManager.Instance.ShowPopup("MainButton");
    }

    /// <summary>
    /// Closes settings opened from the pause menu during play: time resumes and the mission info
    /// panel reappears, as on resume.
    /// </summary>
    public void CancleSettingGamePlay()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
        GamePlayManager.Instance.inforMission.gameObject.SetActive(true);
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

/*
 * Drives one mission button on a mission-select list: Init fills in the mission number and star
 * row, or shows a lock instead, and wires the click to open that mission's detail panel. Show
 * toggles the whole button on or off. The mission field set by Init is what the click handler
 * reads later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickChalenge : MonoBehaviour
{
    public Button btnClick;
    public Sprite starYellow;
    public Sprite starBlack;
    public Image star0;
    public Image star1;
    public Image star2;
    public Text txtMission;
    public GameObject lockMission;
    public int mission;


    // Start is called before the first frame update
    void Start()
    {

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

    /// <summary>
    /// numberStar 0 to 3 colours that many stars yellow from the left, and -1 marks a locked
    /// mission. Any other value leaves the star sprites as they were.
    /// </summary>
    public void Init(int _mission, int numberStar)
    {
        mission = _mission;

        // Everything is first reset to the unlocked look, so a button that showed the lock before
        // switches back unless numberStar is -1 again.
        txtMission.gameObject.SetActive(true);
        txtMission.text = _mission + string.Empty;
        lockMission.SetActive(false);
        star0.gameObject.SetActive(true);
        star1.gameObject.SetActive(true);
        star2.gameObject.SetActive(true);

        if (numberStar == 0)
        {
            star0.sprite = starBlack;
            star1.sprite = starBlack;
            star2.sprite = starBlack;
        }
        else if (numberStar == 1)
        {
            star0.sprite = starYellow;
            star1.sprite = starBlack;
            star2.sprite = starBlack;
        }
        else if (numberStar == 2)
        {
            star0.sprite = starYellow;
            star1.sprite = starYellow;
            star2.sprite = starBlack;
        }
        else if (numberStar == 3)
        {
            star0.sprite = starYellow;
            star1.sprite = starYellow;
            star2.sprite = starYellow;
        }
        else if (numberStar == -1)
        {
            star0.gameObject.SetActive(false);
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            txtMission.gameObject.SetActive(false);
            lockMission.SetActive(true);
        }


        // Locked buttons get no click handler, so they only show the lock.
        if (numberStar != -1)
        {
            btnClick.onClick.AddListener(() =>
            {
                SoundManager.Instance.Play("Click");
                LoadMissionUI.Instance.ShowDetailChalenge(mission);
            });
        }
    }
}

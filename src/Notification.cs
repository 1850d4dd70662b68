/*
 * One dialog object serves two modes: SetMessenge shows text with only the back button, while
 * ShowWarning shows yes/no buttons bound to the caller's callbacks. Both modes activate the
 * object, and each button hides it again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    public Text txtMessenge;
    public Button btnBack;

    public Button btnYes;
    public Button btnNo;
    
    /// <summary>
    /// The back button's hide listener is added once here, so unlike yes and no it is never
    /// replaced.
    /// </summary>
    void Start()
    {
        btnBack.onClick.AddListener(() => {
            Show(false);
        });
    }

    void Show(bool show = true)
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
    public void SetMessenge(string txt)
    {
        Show(true);
        btnYes.gameObject.SetActive(false);
        btnNo.gameObject.SetActive(false);

        btnBack.gameObject.SetActive(true);
        txtMessenge.text = txt;
    }

    public void ShowWarning(Action callbackYes,Action callbackNo, string warning)
    {
        Show(true);
        btnYes.gameObject.SetActive(true);
        btnNo.gameObject.SetActive(true);

        btnBack.gameObject.SetActive(false);
        txtMessenge.text = warning;

        // Listeners are cleared first so each warning runs only its own callbacks; without this,
        // callbacks from earlier warnings would fire as well.
        btnYes.onClick.RemoveAllListeners();
        btnNo.onClick.RemoveAllListeners();

        btnYes.onClick.AddListener(() =>
        {
            callbackYes.Invoke();
            Show(false);
        });
        btnNo.onClick.AddListener(() =>
        {
            callbackNo.Invoke();
            Show(false);
        });
    }
}

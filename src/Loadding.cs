/*
 * Splash screen that fades the logo in over 1 s and grows it to 1.2× over 2 s while the Play scene
 * loads in the background. The scene is only activated when the scale tween completes, so the
 * screen lasts at least 2 seconds.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loadding : MonoBehaviour
{
    public Image logo;
    private AsyncOperation async;

    void Start()
    {
        DOTween.To(() => 0, x => logo.color = new Color(1,1,1,x), 1, 1);
        logo.transform.DOScale(new Vector2(1.2f,1.2f),2).OnComplete(()=> { async.allowSceneActivation = true; }).SetEase(Ease.Linear);
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
        async = SceneManager.LoadSceneAsync("Play");
        // StartCoroutine runs load up to its first yield, so async is assigned long before the 2 s
        // tween needs it; until then the load stops short of activating.
        async.allowSceneActivation = false;
        yield return async;
    }
}

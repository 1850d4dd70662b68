/*
 * Tracks the scroll value of a horizontal mission list and can snap its content to a column. Start
 * measures one column step, layout spacing plus column width, from the first column. OnvalueChange
 * stores the latest normalized position, and MoveTo turns that position into a column index and
 * tweens the content there.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewMission : MonoBehaviour
{
    public Transform content;
    public List<Transform> col;
    private float space;
    float widthcol;
    float widthContent;
    private int curentCol;
    Vector2 posBegin;
    public float speedDrag = 0;
    public float timeDrag = 0;
    Touch touch;
    private void Start()
    {
        space = content.GetComponent<HorizontalLayoutGroup>().spacing + col[0].GetComponent<RectTransform>().sizeDelta.x;
        widthcol = col[0].GetComponent<RectTransform>().sizeDelta.x;
        widthContent = content.GetComponent<RectTransform>().sizeDelta.x;
    }
    Vector2 vt = Vector2.zero;
    private void Update()
    {
        Debug.Log(name);
    }

    public void OnvalueChange(Vector2 _vt)
    {
        vt = _vt;
    }

    private void MoveTo()
    {
        if (vt.x < 0 || vt.x > 1)
            return;
        float x = Mathf.Abs(vt.x * widthContent);
        int index = 0;
        for (int i = 0; i < col.Count; i++)
        {
            // Ranges are widened by 200 on each side and overlap, so the first match wins: with
            // column width 400 and x 1000, column 1 (200 to 1000) fails the strict bound and
            // column 2 (600 to 1400) is chosen.
            if (x > i
                * widthcol -200 && x < i * widthcol + widthcol + 200)
            {
                index = i;
                break;
            }
        }
        Vector3 snapPosition = new Vector2(-space * index, 0);
        DOTween.Kill("drag");
        DOTween.To(() => content.transform.localPosition, v => content.transform.localPosition = v, snapPosition, .5f).SetId("drag");
    }
}

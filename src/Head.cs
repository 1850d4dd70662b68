/*
 * When an Arrow hits this trigger, the parent Item processes the hit and the level completes with
 * this bonus, unless startDestroy is set.
 */
using DG.Tweening;
using UnityEngine;

public class Head : MonoBehaviour
{
    public Bonus bonus;
    public bool startDestroy;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (startDestroy)
            return;

        if (collision.tag == "Arrow")
        {
            transform.parent.GetComponent<Item>().ChimBayTrungTen(collision, true);
            GamePlayManager.Instance.Complete(bonus);
        }
    }
}

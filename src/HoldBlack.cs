/*
 * Spins endlessly and splits each incoming arrow into two new arrows, angled 20 degrees to either
 * side of its velocity.
 */
using UnityEngine;
using DG.Tweening;

public class HoldBlack : MonoBehaviour
{
    private void Start()
    {
        Xoay();
    }

    private void Xoay()
    {
        transform.DORotate(transform.eulerAngles + new Vector3(0, 0, 179), 1, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() =>
        {
            Xoay();
        }
        );
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Arrow")
        {
            // Arrows spawned here carry this flag, so they pass through without splitting again;
            // without it, each split would keep spawning more arrows.
            if (collision.GetComponent<Arrow>().CreateBuyHoldBlack)
                return;

            // The velocity is read before the arrow is moved, and it sets the direction and
            // strength for both copies.
            Vector3 velocity = collision.GetComponent<Rigidbody2D>().velocity;
            collision.transform.position = transform.position;

            GameObject Arrow1 = Instantiate(Resources.Load("Arrow/Arrow") as GameObject);
            Arrow1.transform.position = transform.position;
            Arrow1.GetComponent<Arrow>().CreateBuyHoldBlack = true;
            // The force is the velocity rotated by +20 degrees and multiplied by 50. For example,
            // a velocity of (10, 0) gives roughly (470, 171).
            Arrow1.GetComponent<Rigidbody2D>().AddForce((Quaternion.Euler(0, 0, 20)) * velocity * 50);

            GameObject Arrow2 = Instantiate(Resources.Load("Arrow/Arrow") as GameObject);
            Arrow2.transform.position = transform.position;
            Arrow2.GetComponent<Arrow>().CreateBuyHoldBlack = true;
            Arrow2.GetComponent<Rigidbody2D>().AddForce((Quaternion.Euler(0, 0, -20)) * velocity * 50);
        }
    }
}

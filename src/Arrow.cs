/*
 * Flying arrow that turns to follow its Rigidbody2D velocity and reacts to trigger contacts by
 * tag: it hurts hostages, cuts ropes and bomb ropes, sticks into wood, sets off bombs, and is
 * removed by the destroy box. Stop embeds it in what it hit. It swaps the sprite, removes the
 * body, disables the collider and parents the arrow to the target. It then clears
 * allowChangeDirection, which blocks further turning, damage and a second Stop.
 * GamePlayManager.UsingArrow is called at most once per arrow, on embedding or on destruction
 * while still flying, and never when CreateBuyHoldBlack is set.
 */
using DG.Tweening;
using Stores;
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public bool CreateBuyHoldBlack;
    public Rigidbody2D rig;
    public Sprite sprArrow;
    public int damge = 20;
    /// <summary>
    /// True while the arrow is in flight; Stop sets it false for good.
    /// </summary>
    bool allowChangeDirection = true;
    void Start()
    {
        transform.GetChild(UserManager.Instance.Mine.bowUsing).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!allowChangeDirection) return;
        // A zero velocity would give Atan2(0,0) = 0 and snap a resting arrow flat, so the old
        // rotation is kept.
        if (rig.velocity == Vector2.zero) return;

        float angle = Mathf.Atan2(rig.velocity.y, rig.velocity.x);
        // Atan2 returns -π..π; adding 2π maps it to 0..2π, e.g. velocity (1,-1) gives -π/4, then
        // 7π/4, then 315°.
        if (angle < 0)
        {
            angle += 2f * Mathf.PI;
        }

        angle *= Mathf.Rad2Deg;
        transform.eulerAngles = new Vector3(0, 0, angle);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Hostage")
        {
            // A freed hostage is ignored completely: no sound, no damage and no embedding.
            if(collision.transform.parent.GetComponent<Hostage>().free)return;

            SoundManager.Instance.Play("ChamNguoi");
            // Only an arrow still in flight deals damage; Stop is still called but returns at once
            // for an embedded arrow.
            if (allowChangeDirection)
            {
                collision.transform.parent.GetComponent<Hostage>().ReciveDamge(damge);
            }
            Stop(collision.transform);
        }

        if (collision.name == "BoxDestroyArrow")
        {
            Destroy(gameObject);
        }

        if(collision.tag == "Rope")
        {
            collision.transform.parent.GetComponent<Rope>().ResetMass();
            // The first segment, rope0, hangs on a DistanceJoint2D and the others on HingeJoint2D,
            // so disabling the joint cuts the rope at the hit segment.
            if(collision.name == "rope0")
            {
                collision.GetComponent<DistanceJoint2D>().enabled = false;
            }
            else collision.GetComponent<HingeJoint2D>().enabled = false;
        }

        if (collision.tag == "RopeBom")
        {
            if (collision.name == "rope0")
            {
                collision.GetComponent<DistanceJoint2D>().enabled = false;
            }
            else collision.GetComponent<HingeJoint2D>().enabled = false;
            // On a bomb rope the Bom sits two levels above the segment.
            collision.transform.parent.parent.GetComponent<Bom>().Rot();
        }

        if (collision.tag == "Wood")
        {
            SoundManager.Instance.Play("ChamGo");
            Stop(collision.transform);
            GameObject effect = Instantiate(Resources.Load("Prefabs/EffectWood") as GameObject);
            effect.transform.position = transform.position;
        }
        if(collision.tag == "Bom")
        {
            collision.GetComponent<Bom>().No();
        }
    }

    void Stop(Transform parent)
    {
        if (!allowChangeDirection) return;
        if (!CreateBuyHoldBlack)
        {
            GamePlayManager.Instance.UsingArrow();
        }

        // The world position is captured before the body is destroyed and the arrow reparented,
        // then written back afterwards.
        Vector3 leftPosition = transform.position;
        gameObject.GetComponent<SpriteRenderer>().sprite = sprArrow;
        gameObject.GetComponent<Rigidbody2D>().Sleep();
        Destroy(gameObject.GetComponent<Rigidbody2D>());
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        transform.parent = parent;
        gameObject.transform.position = leftPosition;
        allowChangeDirection = false;
    }

    /// <summary>
    /// An arrow destroyed before embedding, e.g. by BoxDestroyArrow, still counts as used, unless
    /// Stop already counted it.
    /// </summary>
    private void OnDestroy()
    {
        if (!CreateBuyHoldBlack)
        {
            if(allowChangeDirection)GamePlayManager.Instance.UsingArrow();
        }
    }
}

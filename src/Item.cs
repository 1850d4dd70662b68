/*
 * Start sends fish, ducks and flying birds into endless DOTween wander loops, each leg chaining
 * the next from OnComplete until the tween is killed. OnTriggerEnter2D picks the arrow reaction
 * from type. Stars pop, wooden boxes are pushed and stone boxes deflect the arrow. Perched birds
 * flee, and ducks, fish and flying birds sink with the arrow stuck in them through
 * SendMessage("Stop"). Items whose parent is named "enviroment" never report a bonus. On solid
 * collisions, bombs are set off by every type, but a wooden box only reacts to a bomb that is
 * flying.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Scene piece whose reaction to an arrow depends on its Type; each kind reports its Bonus to
/// GamePlayManager at most once, guarded by the hit flag.
/// </summary>
public class Item : MonoBehaviour
{

    public enum Type
    {
        Star, HopGo, HopDa, Bird0, Bird1, Bird2, Duck, Fish0,BirdFly0,BirdFly1
    }

    public Type type;
    bool hit;

    public Bonus bonus;
    /// <summary>
    /// Axis that stone boxes deflect arrows along, set through SetHuongHopDa; left at zero, the
    /// deflecting force is zero too.
    /// </summary>
    public Vector2 huong = new Vector2();
    GamePlayManager gamePlay;
    void Start()
    {
        gamePlay = GamePlayManager.Instance;

        if(type == Type.Fish0)
        {
            FishSwim();
        }

        if (type == Type.Duck)
        {
            BirdFly(false);

        }

        if(type == Type.BirdFly0)
        {
            GetComponent<Animator>().SetBool("fly", true);
            BirdFly(true);
        }
        if (type == Type.BirdFly1)
        {
            GetComponent<Animator>().SetBool("fly", true);
            BirdFly(true);
        }
    }

    /// <summary>
    /// With fly false, as for the duck, it paddles to a random x in -5..5 at y -4 and faces by
    /// flipping the x scale. With fly true it jumps to x = ±5 and crosses to the other side at a
    /// random height of -2..6, facing by a 180° yaw. Duration is distance × speed, so speed is
    /// seconds per unit: a 10-unit crossing at 0.5..1 takes 5..10 s.
    /// </summary>
    void BirdFly(bool fly = true)
    {
        Vector2 endVt;
        float speed = 0;
        if (!fly) {
           speed = Random.Range(1f, 2f);
            endVt = new Vector2(Random.Range(-5f, 5f), -4);
            // Positive x scale when the target lies to the left, negative when it lies to the
            // right.
            if (endVt.x < transform.position.x) {
                transform.localScale = new Vector3(1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
            else {
                transform.localScale = new Vector3(-1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
        }
        else
        {
           speed = Random.Range(0.5f, 1f);
            // The int overload excludes its upper bound, so this is a 0-or-1 coin flip.
            if (Random.Range(0, 2) == 1)
            {
                endVt = new Vector2(-5, Random.Range(-2f, 6f));
                transform.position = new Vector2(5, endVt.y);
            }
            else
            {
                endVt = new Vector2(5, Random.Range(-2f, 6f));
                transform.position = new Vector2(-5, endVt.y);
            }

            if (endVt.x < transform.position.x)
            {
                transform.localEulerAngles = new Vector3(0, 180, transform.localEulerAngles.z);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z);
            }
        }
        transform.DOMove(endVt, (endVt - (Vector2)transform.position).magnitude * speed).OnComplete(
            () =>
            {
                BirdFly(fly);
            }
            ).SetEase(Ease.Linear);
    }

    void FishSwim()
    {
        // Unity's float Range accepts the bounds in either order, so y falls between -5.8 and
        // -4.2.
        Vector2 endVt = new Vector2(Random.Range(-5f, 5f), Random.Range(-4.2f, -5.8f));

        if (endVt.x < transform.position.x)
        {
            transform.localScale = new Vector3(-1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        // Each leg takes distance × 0.5..2 seconds.
        transform.DOMove(endVt, (endVt - (Vector2)transform.position).magnitude * Random.Range(0.5f, 2f)).OnComplete(
           () =>
           {
               FishSwim();
           }
           ).SetEase(Ease.Linear);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (type == Type.Star && collision.tag == "Arrow" && !hit) {

            SoundManager.Instance.Play("ChamSao");
            hit = true;
            GetComponent<Animator>().SetBool("destroy", true);
            // The 0.5 s delay lets the "destroy" animation play.
            Destroy(gameObject, 0.5f);
            if(transform.parent.name != "enviroment")gamePlay.Complete(bonus);
        }
        // There is no hit guard, so every arrow pushes the box with a force of ten times the
        // arrow's velocity, and no bonus is given.
        if (type == Type.HopGo && collision.tag == "Arrow")
        {
            SoundManager.Instance.Play("ChamGo");
            Vector2 v = collision.GetComponent<Rigidbody2D>().velocity;
            GetComponent<Rigidbody2D>().AddForce(v*10);
            collision.SendMessage("Stop", transform);
            GameObject effect =  Instantiate(Resources.Load("Prefabs/EffectWood") as GameObject);
            effect.transform.position = collision.transform.position;
        }
        if (type == Type.HopDa && collision.tag == "Arrow")
        {
            SoundManager.Instance.Play("ChamDa");
            Transform tf = collision.transform;
            Vector2 v = collision.GetComponent<Rigidbody2D>().velocity;
            // Vector2.Angle is unsigned (0..180°) and huong is rotated counterclockwise by it. For
            // example, huong (1,0) and v (0,-5) give 90°, direction (0,1) and a force of (0,200).
            float angle= Vector2.Angle(v, huong);
            Vector2 direction = Quaternion.Euler(0, 0, angle) * huong;
            // The arrow is put to sleep before the new force is added.
            collision.GetComponent<Rigidbody2D>().Sleep();
            collision.GetComponent<Rigidbody2D>().AddForce(direction * v.magnitude * 40);
            GameObject effect = Instantiate(Resources.Load("Prefabs/EffectStone") as GameObject);
            effect.transform.position = tf.position;

            // Every arrow bounces, but the bonus is awarded on the first hit only, and not for decoration.
            if (!hit && transform.parent.name != "enviroment") gamePlay.Complete(bonus);
            hit = true;
        }

        // Int Range makes the flee x one of -10..-5 or 4..9, and y lies up to 10 above the bird.
        // The duration and the destroy delay use the target's distance from the origin × 0.5, e.g.
        // (-6,8) gives 5 s, so the bird disappears as it arrives.
        if (type == Type.Bird0 && collision.tag == "Arrow" && !hit)
        {
            SoundManager.Instance.Play("ChamChim");
            hit = true;
            GetComponent<Animator>().SetBool("fly", true);

            Vector2 endVt;
            if (Random.Range(0,2) == 0)
            {
                endVt = new Vector2(Random.Range(-10, -4), Random.Range(transform.position.y, transform.position.y + 10));
            }
            else
            {
                endVt = new Vector2(Random.Range(4, 10), Random.Range(transform.position.y, transform.position.y + 10));
            }
            if (endVt.x < transform.position.x)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            transform.DOMove(endVt, (endVt).magnitude * 0.5f);
            Destroy(gameObject, (endVt).magnitude * 0.5f);

            if (transform.parent.name != "enviroment") gamePlay.Complete(bonus);
        }

        // Same flight as Bird0.
        if (type == Type.Bird1 && collision.tag == "Arrow" && !hit)
        {
            SoundManager.Instance.Play("ChamChim");
            hit = true;
            GetComponent<Animator>().SetBool("fly", true);

            Vector2 endVt;
            if (Random.Range(0, 2) == 0)
            {
                endVt = new Vector2(Random.Range(-10, -4), Random.Range(transform.position.y, transform.position.y + 10));
            }
            else
            {
                endVt = new Vector2(Random.Range(4, 10), Random.Range(transform.position.y, transform.position.y + 10));
            }
            if (endVt.x < transform.position.x)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            transform.DOMove(endVt, (endVt).magnitude * 0.5f);
            Destroy(gameObject, (endVt).magnitude * 0.5f);

            if (transform.parent.name != "enviroment") gamePlay.Complete(bonus);
        }

        // Bird2 only switches to its fly animation and stays in place.
        if (type == Type.Bird2 && collision.tag == "Arrow" && !hit)
        {
            SoundManager.Instance.Play("ChamChim");
            hit = true;
            GetComponent<Animator>().SetBool("fly", true);
            gamePlay.Complete(bonus);
        }

        if (type == Type.Duck && collision.tag == "Arrow" && !hit)
        {
            SoundManager.Instance.Play("ChamGo");
            hit = true;
            collision.SendMessage("Stop", transform);
            // The wander loop is killed before the duck flips over and drifts right; it is
            // destroyed at 2 s, halfway through the 4 s drift.
            transform.DOKill();
            transform.DORotate(new Vector3(0, 0, 180), 0.2f);
            transform.DOMove((Vector2)transform.position + Vector2.right, 4f).SetEase(Ease.Linear);
            Destroy(gameObject, 2);

            if (transform.parent.name != "enviroment") gamePlay.Complete(bonus);
        }

        // Both flying bird kinds share the hit handling in ChimBayTrungTen.
        if(type == Type.BirdFly0 || type == Type.BirdFly1)
        {
            if (collision.tag == "Arrow" && !hit)
            {
                ChimBayTrungTen(collision);
            }
        }

        if (type == Type.Fish0 && collision.tag == "Arrow" && !hit)
        {
            SoundManager.Instance.Play("ChamGo");

            hit = true;
            collision.SendMessage("Stop", transform);
            GetComponent<Animator>().SetBool("die", true);
            transform.DOKill();
            // The fish sinks 3 units over 5 s but is destroyed at 3 s.
            transform.DOMove((Vector2)transform.position + Vector2.down*3, 5f);
            Destroy(gameObject, 3);

            if (transform.parent.name != "enviroment") gamePlay.Complete(bonus);
        }
    }

    /// <summary>
    /// Marks startDestroy on the Head of child 0, embeds the arrow and stops the flight. The bird
    /// then tilts and falls 20 units over 7 s and is destroyed at the same time. A Bom among its
    /// children is set off through Rot, and passing headShot true withholds the reward.
    /// </summary>
    public void ChimBayTrungTen(Collider2D collision, bool headShot = false)
    {
        transform.GetChild(0).GetComponent<Head>().startDestroy = true;
        SoundManager.Instance.Play("ChamGo");
        GetComponent<Animator>().SetBool("fly", false);
        hit = true;
        collision.SendMessage("Stop", transform);
        transform.DOKill();
        transform.DORotate(new Vector3(0, transform.eulerAngles.y, 150), 0.5f);
        transform.DOMove((Vector2)transform.position + Vector2.down * 20, 7f).SetEase(Ease.Linear);
        Destroy(gameObject, 7);

        Bom bom = transform.GetComponentInChildren<Bom>();
        if(bom != null)
        {
            Debug.Log("ChimBom");
            bom.Rot();
        }

        if (transform.parent.name != "enviroment" && !headShot) gamePlay.Complete(bonus);
    }

    public void SetHuongHopDa(Vector2 _huong)
    {
        huong = _huong;
    }

    /// <summary>
    /// A flying bird that is reactivated while still unhit gets its fly flag set again.
    /// </summary>
    private void OnEnable()
    {
        if (type == Type.BirdFly0 || type == Type.BirdFly1)
        {
            if (!hit)
            {
                GetComponent<Animator>().SetBool("fly", true);
            }
        }
    }

    /// <summary>
    /// Solid (non-trigger) collisions with a bomb: a wooden box sets it off only while the bomb's
    /// fly flag is true; every other type sets it off on any contact.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Bom")
        {
            if(type == Type.HopGo)
            {
                if (collision.collider.GetComponent<Bom>().fly)
                {
                    collision.transform.GetComponent<Bom>().No();
                }
            }
            else collision.transform.GetComponent<Bom>().No();
        }
    }
}

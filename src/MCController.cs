/*
 * Turns a single-finger drag into aiming and drawing a bow, then fires an arrow prefab on release.
 * A touch-down readies the draw and records the start point; each move aims the character opposite
 * the drag and turns extra drag length into force; lifting the finger calls Shot. Shooting clears
 * canPlay, and the reload tween started in ChangeState sets it back when it finishes, so
 * AllowPlay(false) kills that tween by its id to keep input blocked. UpdateBow pulls range and
 * reload time from the bow in use.
 */
using DG.Tweening;
using UnityEngine;

public class MCController : MonoBehaviour
{
    public int typeArchery;
    public SpriteRenderer archery;
    /// <summary>
    /// Three sprites per bow, laid out one after another: offset 0 while drawn, 1 at rest and
    /// loaded, 2 right after a shot.
    /// </summary>
    public Sprite[] spritesArchery;

    public GameObject hand;
    public GameObject hand0;
    public GameObject hand1;
    public GameObject showDirection;
    /// <summary>
    /// Indexed by drag strength from 0 to 4, so it needs at least five sprites.
    /// </summary>
    public Sprite[] arrowDirection;

    public Transform inforMission;

    private int state;

    private float force = 0;
    private float forceBow = 0;
    public LineRenderer line;

    Touch[] myTouches;

    private bool ready = false;

    private bool canPlay = true;
    private float distance = 0;
    /// <summary>
    /// Reload time used until UpdateBow replaces it with the equipped bow's value.
    /// </summary>
    private float timeReloadArrow = Bow.maxShotSpeed;
    private Vector3 direction = Vector3.zero;
    private Vector3 angle = Vector3.zero;
    /// <summary>
    /// Arrows left; 0 blocks shooting, and a negative count is never decremented, so it allows
    /// unlimited shots.
    /// </summary>
    public int arrow = -1;

    /// <summary>
    /// Touch-down point in world space, with z pinned to -1.
    /// </summary>
    private Vector3 vtChamDauTien = Vector2.zero;

    void Start()
    {
        UpdateBow();
        line.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the bow each time the object is enabled, so a bow changed in between takes effect.
    /// </summary>
    void OnEnable()
    {
        UpdateBow();
    }

    public void UpdateBow()
    {
        
        typeArchery = UserManager.Instance.Mine.bowUsing;
        archery.sprite = spritesArchery[typeArchery * 3 + 1];
        Bow bow = Bow.GetBow(typeArchery);
        forceBow = bow.range;
        timeReloadArrow = bow.shotSpeed;
    }

    public void AllowPlay(bool allow = true)
    {
        if (allow)
        {
            canPlay = true;
        }
        else
        {
            canPlay = false;
            DG.Tweening.DOTween.Kill("canPlay", false);
        }
    }

    private void ChangeState(int _state, bool _ready = false)
    {
        // Local Z angles for the two hands at rest and fully drawn; each pose tweens in over 0.3
        // seconds.
        Vector3 hand0Released = new Vector3(0, 0, 150f);
        Vector3 hand1Released = new Vector3(0, 0, 50f);

        Vector3 hand0Drawn = new Vector3(0, 0, 25f);
        Vector3 hand1Drawn = new Vector3(0, 0, 164f);

        state = _state;
        if (state == 0)
        {
            archery.sprite = spritesArchery[typeArchery * 3 + 2];
            // Killing running tweens first keeps an unfinished draw from fighting the release.
            hand0.transform.DOKill();
            hand1.transform.DOKill();
            hand0.transform.DOLocalRotate(hand0Released, 0.3f);
            hand1.transform.DOLocalRotate(hand1Released, 0.3f);

            if (_ready)
            {
                archery.sprite = spritesArchery[typeArchery * 3 + 1];
            }

            hand.transform.DOKill();
            // This hand tween lasts the reload time, and its completion is what turns canPlay back
            // on after a shot.
            hand.transform.DOLocalRotate(new Vector3(hand.transform.localRotation.x, hand.transform.localRotation.y, -40f), timeReloadArrow)
                .OnComplete(() =>
                {
                    canPlay = true;
                    archery.sprite = spritesArchery[typeArchery * 3 + 1];
                }).SetId("canPlay");
        }
        else if (state == 1)
        {
            SoundManager.Instance.Play("LoadArrow");
            archery.sprite = spritesArchery[typeArchery * 3];
            hand0.transform.DOKill();
            hand1.transform.DOKill();
            hand0.transform.DOLocalRotate(hand0Drawn, 0.3f);
            hand1.transform.DOLocalRotate(hand1Drawn, 0.3f);

        }
    }

    void Shot()
    {
        if (arrow == 0)
        {
            return;
        }
        if (!ready)
        {
            return;
        }
        // force stays 0 when the finger never moved past the first-move baseline, so release
        // resets the bow without firing.
        if (force == 0)
        {
            ready = false;
            ChangeState(0, true);

            return;
        }
        

        canPlay = false;
        SoundManager.Instance.Play("TenBay");
        ChangeState(0);
        GameObject _arrow = (GameObject)Instantiate(Resources.Load("Arrow/Arrow"));
        _arrow.transform.position = archery.transform.position;
        _arrow.transform.eulerAngles = angle;
        // direction was set by LookAt to the reverse of the drag, so the arrow flies away from the
        // pull.
        _arrow.GetComponent<Rigidbody2D>().AddForce(direction.normalized * force);
        _arrow.transform.parent = inforMission;
        _arrow.transform.localScale = transform.localScale;

        ready = false;
        force = 0;

        if (arrow > 0)
        {
            arrow--;
            UIManager.Instance.uiGamePlay.UpdateArrow(arrow);
        }
    }

    void Ready()
    {
        ChangeState(1);
        ready = true;
    }

    void Update()
    {
        if (canPlay)
        {
            myTouches = Input.touches;

            // Only the first touch is handled; later fingers are ignored.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (i >= 1)
                    break;

                if (myTouches[i].phase == TouchPhase.Began)
                {
                    Ready();
                    // The pull starts from nothing; a refused shot's pull is not kept.
                    force = 0;

                    vtChamDauTien = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    vtChamDauTien.z = -1;

                    line.gameObject.SetActive(true);
                    line.SetPosition(1, vtChamDauTien);
                    line.SetPosition(0, vtChamDauTien);
                    break;
                }
                if (myTouches[i].phase == TouchPhase.Moved)
                {
                    
                    //change direction
                    if (ready)
                    {
                        Vector3 vtHienTai = Camera.main.ScreenToWorldPoint(myTouches[i].position);
                        vtHienTai.z = -1;
                        direction = vtHienTai - vtChamDauTien;

                        line.SetPosition(1, vtHienTai);


                        //rotation arrow                        

                        LookAt(-direction);

                        if (i >= 1)
                            break;


                        // The first move only records the drag length as a baseline; force comes
                        // from how far later moves exceed it.
                        if (distance == 0 && ready)
                        {
                            distance = (vtHienTai - vtChamDauTien).magnitude;
                        }
                        else
                        {
                            float newdistance = (vtHienTai - vtChamDauTien).magnitude;

                            newdistance -= distance;



                            if (newdistance > 0)
                            {
                                // Example: a baseline of 0.3 and a current length of 1.8 give 1.5,
                                // scale 0.75, sprite 3 and force 0.75 × forceBow + 100; lengths
                                // past 2 are clamped to 2, which gives sprite 4.
                                if (newdistance > 2)
                                {
                                    newdistance = 2;
                                }

                                showDirection.transform.localScale = new Vector3(newdistance / 2f, newdistance / 2f, newdistance / 2f);

                                // tens cung
                                int num = (int)(newdistance / 0.5f);

                                showDirection.GetComponent<SpriteRenderer>().sprite = arrowDirection[num];

                                force = newdistance / 2f * forceBow + 100;
                            }
                            else
                            {
                                // Dragging back inside the baseline cancels the draw, so releasing
                                // there does not fire.
                                force = 0;
                                showDirection.transform.localScale = Vector3.zero;
                            }
                        }
                    }

                    break;
                }
                if (myTouches[i].phase == TouchPhase.Ended)
                {
                    Shot();
                    // Clearing the baseline makes the next drag measure a fresh one.
                    distance = 0;
                    showDirection.GetComponent<SpriteRenderer>().sprite = arrowDirection[0];

                    showDirection.transform.localScale = Vector3.zero;
                    line.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    private void LookAt(Vector2 direc)
    {
        // Atan2 returns -π to π; adding 2π to negatives maps the result to 0–360 degrees.
        float angle = Mathf.Atan2(direc.y, direc.x);

        if (angle < 0f)
        {
            angle += Mathf.PI * 2f;
        }

        angle *= Mathf.Rad2Deg;


        // Aiming left flips the character around Y and mirrors the hand angle; for example, 135
        // degrees gives a hand angle of 45.
        if (angle >= 90 && angle <= 270)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
            hand.transform.localEulerAngles = new Vector3(0, 0, 180 - angle);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
            hand.transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        // Saved for Shot: the angle sets the arrow's rotation and direc its push.
        this.angle = new Vector3(0, 0, angle);
        this.direction = direc;
    }
}

/*
 * Shark that swims back and forth around its start point vt in endless tween legs. It eats
 * hostages, birds and ducks that touch its trigger. After numberFood meals it stops eating, waits
 * 2 s, fades out over the next 2 s and reports its bonus. Die runs the same ending at once. Eating
 * a hostage also reports HostageDie.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Shark : MonoBehaviour
{
    Vector2 vt;
    public Bonus bonus;
    public int numberFood = 2;
    bool live = true;

    void Start()
    {
        vt = transform.position;
        Boi(new Vector2(Random.Range(-0.8f, 0.8f) + vt.x, vt.y));
    }

    void Boi(Vector2 _vt)
    {
        // Child 0 is shown while swimming and hidden while eating or dying.
        transform.GetChild(0).gameObject.SetActive(true);
        if (vt.x > transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else transform.eulerAngles = new Vector3(0, 180, 0);

        transform.DOMove(_vt, (_vt - (Vector2)transform.position).magnitude * Random.Range(1.5f, 2)).OnComplete(
            () => {
                // Ping-pong around home: from the right of vt the next target is 0.5..1 to its
                // left, otherwise 0.5..1 to its right, taking 1.5..2 s per unit.
                if (transform.position.x > vt.x)
                {
                    Boi(new Vector2(Random.Range(-1f, -0.5f) + vt.x, vt.y));
                }
                else
                {
                    Boi(new Vector2(Random.Range(1f, 0.5f) + vt.x, vt.y));
                }
            }
            ).SetEase(Ease.Linear);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hostage" || collision.tag == "Bird" || collision.tag == "Duck")
        {
            // Once live is false, contacts are ignored and nothing more is eaten or destroyed.
            if (!live) return;
            Destroy(collision.gameObject);
            GetComponent<Animator>().SetBool("can", true);
            transform.GetChild(0).gameObject.SetActive(false);
            numberFood -= 1;
            // Wait2S sets live false before its first yield, so no meal is taken after the last
            // one counts down.
            if (numberFood <= 0)
            {
                StartCoroutine(Wait2S());
            }

            if(collision.tag == "Hostage")
            {
                GamePlayManager.Instance.HostageDie();
            }
        }
    }

    IEnumerator Wait2S()
    {
        live = false;
        yield return new WaitForSeconds(2);

        Destroy(gameObject, 2);
        transform.DOKill();
        transform.GetChild(0).gameObject.SetActive(false);
        SpriteRenderer sprShark = GetComponent<SpriteRenderer>();
        DOTween.To(() => Color.white, x => sprShark.color = x, new Color(1, 1, 1, 0), 2f);
        GamePlayManager.Instance.Complete(bonus);
    }

    /// <summary>
    /// Clears the "can" flag that each meal sets.
    /// </summary>
    public void AnimationBoi()
    {
        GetComponent<Animator>().SetBool("can", false);
    }

    public void Die()
    {
        live = false;
        transform.DOKill();

        Destroy(gameObject, 2);

        transform.GetChild(0).gameObject.SetActive(false);
        SpriteRenderer sprShark = GetComponent<SpriteRenderer>();
        DOTween.To(() => Color.white, x => sprShark.color = x, new Color(1, 1, 1, 0), 2f);
        GamePlayManager.Instance.Complete(bonus);
    }
}

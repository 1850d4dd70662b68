/*
 * Wave strip that slides right from x = -width to +width at its own height, with width taken from
 * its BoxCollider2D. It snaps back to the start after each pass, forever. While allowCheckTrigger
 * is set it sinks what touches it: hostages, boxes and birds are destroyed with a splash effect
 * and sound. Bombs are set off and moved under GamePlayManager's inforMission.
 */
using DG.Tweening;
using UnityEngine;

public class Wave : MonoBehaviour
{
    public float speed;
    float speed0;
    Vector2 start, end;
    float sizexWave;
    public bool allowCheckTrigger;
    void Awake()
    {
        sizexWave = GetComponent<BoxCollider2D>().size.x;
        start = new Vector2(-sizexWave, transform.position.y);
        end = new Vector2(sizexWave, transform.position.y);
        MoveWave();
    }

    void MoveWave()
    {
        // speed is seconds per unit. With width 4, speed 0.5 and x 0, the first leg takes 4 × 0.5
        // = 2 s. Every later leg starts at -width and takes 2 × width × speed.
        speed0 = (end - (Vector2)transform.position).magnitude * speed;
        transform.DOMove(end, speed0).OnComplete(
            () => 
            {
                transform.position = start;
                MoveWave();
            }
        ).SetEase(Ease.Linear);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!allowCheckTrigger) return;

        if (collision.tag == "Hostage")
        {
            // The hostage's collider is on a child, so its parent is destroyed to remove the whole
            // hostage; the splash is removed after 2 s.
            Destroy(collision.transform.parent.gameObject);
            GameObject effect = Instantiate(Resources.Load("Prefabs/EffectRotNuoc") as GameObject);
            effect.transform.position = collision.transform.position;
            Destroy(effect, 2);
            SoundManager.Instance.Play("RotNuoc");
        }

        if(collision.tag == "HopGo" || collision.tag == "Bird")
        {
            Destroy(collision.gameObject);
            GameObject effect = Instantiate(Resources.Load("Prefabs/EffectRotNuoc") as GameObject);
            effect.transform.position = collision.transform.position;
            Destroy(effect, 2);
            SoundManager.Instance.Play("RotNuoc");
        }

        if(collision.tag == "Bom")
        {
            collision.GetComponent<Bom>().No();
            collision.transform.parent = GamePlayManager.Instance.inforMission;
        }
    }
}

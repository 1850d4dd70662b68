/*
 * Redirects arrows. An Arrow entering the trigger is moved to this object's centre and pushed
 * toward the huong transform. The object can spin endlessly from Start, or it can turn half a
 * circle after each hit when xoayKhiTrungTen is set. In that mode, xoayXong ignores further arrows
 * until the current turn's tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class DinhHuong : MonoBehaviour
{
    public bool tuDOngXoayTron;
    public bool xoayKhiTrungTen;
    public Transform huong;

    Vector2 direction = Vector2.zero;
    bool xoayXong = true;
    void Start()
    {
        if(tuDOngXoayTron)
        {
            Xoay(true);
        }    
    }

    public void Xoay(bool alwayXoay = false)
    {
        float tg = 0.2f;
        int gt = 180;
        if (alwayXoay)
        {
            tg = 3f;
            // RotateMode.Fast takes the shortest way, so a step just under 180 degrees keeps the
            // continuous spin going the same way.
            gt = 179;
        }    
        transform.DORotate(transform.eulerAngles + new Vector3(0, 0, gt), tg, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() => 
        {
            xoayXong = true;
            if (alwayXoay)
            {
                Xoay(alwayXoay);
            }    
        }
        );
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Recomputed on every entry, so the push follows wherever huong currently sits relative to
        // this object.
        direction = (huong.position - transform.position).normalized;
        
        if (collision.tag == "Arrow")
        {
            if(xoayKhiTrungTen)
            {
                if(xoayXong)
                {
                    xoayXong = false;
                }    
                else
                {
                    return;
                }    
            }
            // Sleep halts the arrow's current motion, so only the new force decides its path.
            collision.GetComponent<Rigidbody2D>().Sleep();
            collision.transform.position = transform.position;
            collision.GetComponent<Rigidbody2D>().Sleep();
            // The direction is a unit vector, so the push has the same strength whatever the
            // distance to huong.
            collision.GetComponent<Rigidbody2D>().AddForce(direction * 800);
            if(xoayKhiTrungTen)
            {
                Xoay();
            }    
        }
    }
}

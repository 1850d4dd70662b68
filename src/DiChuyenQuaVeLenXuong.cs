/*
 * Moves the object back and forth between two points captured at Start, and carries Hostage
 * objects that touch it.
 */
using UnityEngine;
using DG.Tweening;

public class DiChuyenQuaVeLenXuong : MonoBehaviour
{
    public Transform trans1;
    public Transform trans2;

    Vector2 vt1, vt2;
    // Start is called before the first frame update
    void Start()
    {
        vt1 = trans1.position;
        vt2 = trans2.position;
        Run(true);
    }

    void Run(bool toVt1)
    {
        Vector2 vtEnd = toVt1 ? vt1 : vt2;
        // The duration equals the distance, so the speed is one unit per second; a point 4 units
        // away takes 4 seconds. On completion, Run heads back toward the other point.
        transform.DOMove(vtEnd, ((Vector2)transform.position - vtEnd).magnitude * 1f).SetEase(Ease.Linear).OnComplete(()=> { Run(!toVt1); });
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.tag == "Hostage")
        {
            // Reparents the hostage's grandparent under this platform so that it rides along.
            collision.transform.parent.parent = transform;
        }
    }
}

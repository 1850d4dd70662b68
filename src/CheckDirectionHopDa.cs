/*
 * When an Arrow-tagged collider enters, passes huong to the parent's SetHuongHopDa handler.
 */
using UnityEngine;

public class CheckDirectionHopDa : MonoBehaviour
{
    public Vector2 huong;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Arrow")
        {

            transform.parent.SendMessage("SetHuongHopDa", huong);
        }
    }
}

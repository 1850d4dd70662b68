using UnityEngine;

/// <summary>
/// A bomb hanging by a rope or carried by a bird. It falls once released and explodes once, killing
/// the sharks near it.
/// </summary>
public class Bom : MonoBehaviour
{
    public bool fly;
    public float radius = 2.5f;
    bool exploded;

    /// <summary>
    /// Leaves its carrier and falls.
    /// </summary>
    public void Rot()
    {
        transform.parent = GamePlayManager.Instance.inforMission;
        GetComponent<Rigidbody2D>().isKinematic = false;
        fly = true;
    }

    public void No()
    {
        if (exploded)
            return;
        exploded = true;
        foreach (Shark shark in FindObjectsOfType<Shark>())
        {
            if ((shark.transform.position - transform.position).magnitude <= radius)
            {
                shark.Die();
            }
        }
        Destroy(gameObject);
    }
}

/*
 * Scatters a set of sprites on start. Each one gets a random sprite from sprs and a small random
 * offset, then drifts outward for half a second. It then fades to transparent while moving back
 * toward this object's position, and the object is destroyed half a second after the drift ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Effect : MonoBehaviour
{
    public List<GameObject> effs;
    public Sprite[] sprs;

    private void Start()
    {
        StartEff();
    }

    private void StartEff()
    {
        foreach (GameObject eff in effs)
        {
            eff.transform.DOKill(true);
            eff.GetComponent<SpriteRenderer>().color = Color.white;
            eff.transform.localPosition = Vector2.zero + new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
            eff.GetComponent<SpriteRenderer>().sprite = sprs[Random.Range(0, sprs.Length)];
            eff.transform.DOMove((Vector2)eff.transform.position + new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f)), 0.5f  ).OnComplete(delegate ()
            {
                DOTween.To(() => Color.white, x => eff.GetComponent<SpriteRenderer>().color = x, new Color(1, 1, 1, 0), 0.5f);
                Destroy(gameObject, 0.5f);
                eff.transform.DOMove(transform.position, 2);
            });
        }
    }
}

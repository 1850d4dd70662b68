/*
 * Spawns a randomly chosen bird prefab under this object every two seconds, but only while it has
 * fewer than four children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnvirometHome : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CreateBird());
    }

    IEnumerator CreateBird()
    {
        yield return new WaitForSeconds(2);
        if (transform.childCount < 4)
        {
            // The integer Range excludes 2, so each of the two prefabs is picked about half the
            // time.
            if (Random.Range(0, 2) == 1) { 
                Instantiate(Resources.Load("Prefabs/BirdFly0"), transform);
            } else
            {
                Instantiate(Resources.Load("Prefabs/BirdFly1"), transform);
            }
        }
        StartCoroutine(CreateBird());
    }

    void OnEnable()
    {
        StartCoroutine(CreateBird());
    }
}

/*
 * Holds a hostage's rope segments; when diChuyen is false, Start anchors the first joint to
 * viTriTreoLen. ResetMass frees the hostage and sets each segment's mass to 2.
 */
using DG.Tweening;
using UnityEngine;

public class Rope : MonoBehaviour
{
	public GameObject[] ropes;
	public Hostage hostage;

	public Transform viTriTreoLen;

	public bool diChuyen;

	private void Start()
	{
		if (!diChuyen)
		{
			ropes[0].GetComponent<DistanceJoint2D>().connectedAnchor = viTriTreoLen.position;
		}
	}

	public void ResetMass()
	{
		hostage.ChangeFree();
		foreach (var item in ropes)
		{
			item.GetComponent<Rigidbody2D>().mass = 2;
		}
	}
}

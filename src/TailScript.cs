/*
 * Each frame pushes this rigidbody against the parent's last movement: a +2 x move with strength 5
 * gives force −10 on x.
 */
using System;
using UnityEngine;

[Serializable]
public class TailScript : MonoBehaviour
{
	public Vector3 prevPos;
	public int strength;

	public virtual void Awake ()
	{
		prevPos = transform.parent.transform.position;
	}
	
	public virtual void Update ()
	{
		rigidbody.AddForce((prevPos - transform.parent.transform.position)*strength);
		prevPos = transform.parent.transform.position;
	}
}

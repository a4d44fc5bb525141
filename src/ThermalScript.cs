/*
 * Flags the player's GliderScript as in a thermal while one of its colliders is inside this
 * trigger, and clears the flag on exit.
 */
using System;
using UnityEngine;

[Serializable]
public class ThermalScript : MonoBehaviour
{
	public int thermalStrength;
	
	public virtual void OnTriggerEnter (Collider col)
	{
		// The tag is checked on the collider's parent, so the colliders sit on child objects of
		// the tagged player.
		if(col.transform.parent.tag == "Player")
			if(col.transform.parent.GetComponent(typeof(GliderScript)))
				((GliderScript) col.transform.parent.GetComponent(typeof(GliderScript))).isInThermal = true;
	}
	
	public virtual void OnTriggerExit (Collider col)
	{
		if(col.transform.parent.tag == "Player")
			if(col.transform.parent.GetComponent(typeof(GliderScript)))
				((GliderScript) col.transform.parent.GetComponent(typeof(GliderScript))).isInThermal = false;
	}
}

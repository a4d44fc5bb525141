/*
 * Ring trigger: when a child collider of a Player-tagged object enters, it plays its clip at the
 * saved volume, increments ringsCollected and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class RingScript : MonoBehaviour
{
	public int points;
	
	public virtual void OnTriggerEnter (Collider col)
	{
		if(col.transform.parent.tag == "Player")
		{
			AudioSource.PlayClipAtPoint(audio.clip, transform.position,
				PlayerPrefs.GetFloat("volume"));
			if(col.transform.parent.GetComponent(typeof(GliderScript)))
				((GliderScript) col.transform.parent.GetComponent(typeof(GliderScript))).ringsCollected += 1;
			Destroy(gameObject);
		}
	}

}

/*
 * When a collider whose parent is tagged Player enters, plays the clip at the stored volume, adds
 * boostStrength to that parent's GliderScript forwardSpeed, and destroys this pickup's parent
 * object.
 */
using UnityEngine;

public class BoostScript : MonoBehaviour 
{
	public int boostStrength;
	public void OnTriggerEnter(Collider col)
	{
		if(col.transform.parent.tag == "Player")
		{
			AudioSource.PlayClipAtPoint(audio.clip, transform.position, PlayerPrefs.GetFloat("volume"));
			if(col.transform.parent.GetComponent(typeof(GliderScript)))
				((GliderScript)col.transform.parent.GetComponent(typeof(GliderScript))).forwardSpeed += boostStrength;
			Destroy(transform.parent.gameObject);
		}
	}
}

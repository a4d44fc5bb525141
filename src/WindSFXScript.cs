/*
 * Each frame maps the glider's tilt and speed onto this wind sound: tilt sets the pitch, forward
 * speed sets the volume, and a crash fades the sound out.
 */
using System;
using UnityEngine;

[Serializable]
public class WindSFXScript : MonoBehaviour
{
	public  GameObject player;
	// Use this for initialization
	public virtual void  Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		// Tilts between 271 and 358 give a pitch from 0.01 to 0.88 (320 gives 0.5). Tilts between
		// 2 and 91 give 1.04 to 2.82 (45 gives 1.9). Other tilts keep the last pitch.
		if(((GliderScript)player.GetComponent (typeof(GliderScript))).tiltAngle > 271 && ((GliderScript)player.GetComponent (typeof(GliderScript))).tiltAngle < 358)
			this.audio.pitch = (((GliderScript)player.GetComponent (typeof(GliderScript))).tiltAngle - 270) * 0.01f;
		if(((GliderScript)player.GetComponent (typeof(GliderScript))).tiltAngle > 2 && ((GliderScript)player.GetComponent (typeof(GliderScript))).tiltAngle < 91)
			this.audio.pitch = 1 + ((GliderScript)player.GetComponent (typeof(GliderScript))).tiltAngle * 0.02f;
		// Volume rises linearly with speed up to 200 (speed 100 gives half the saved volume);
		// above 200 it stays at its last value.
		if(((GliderScript)player.GetComponent (typeof(GliderScript))).forwardSpeed <= 200 && !((GliderScript)player.GetComponent (typeof(GliderScript))).isCrashed)
			this.audio.volume = (((GliderScript)player.GetComponent (typeof(GliderScript))).forwardSpeed / 200 ) * PlayerPrefs.GetFloat("volume");
		// Fades by 0.1 per second at full saved volume, so silence comes in about ten seconds.
		if(((GliderScript)player.GetComponent (typeof(GliderScript))).isCrashed && this.audio.volume > 0)
			this.audio.volume = this.audio.volume - 0.1f * Time.deltaTime * PlayerPrefs.GetFloat("volume");
	}
}

/*
 * Applies the saved volume to this AudioSource once at start.
 */
using System;
using UnityEngine;

[Serializable]
public class SFXScript : MonoBehaviour
{
	public virtual void Start ()
	{
		audio.volume = PlayerPrefs.GetFloat("volume");
	}

}

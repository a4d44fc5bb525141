/*
 * Sizes the GUI texture from screen height with integer division: at 800 pixels it becomes
 * 400×200, offset down 200.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreBoardScript : MonoBehaviour
{
	public virtual void Start ()
	{
		Rect boxRect = guiTexture.pixelInset;
		boxRect.width = Screen.height/2;
		boxRect.height = Screen.height / 4;
		boxRect.y = -Screen.height / 4;
		guiTexture.pixelInset = boxRect;
	}
}

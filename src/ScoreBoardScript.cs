using System;
using UnityEngine;

[Serializable]
public class ScoreBoardScript : MonoBehaviour
{
	public virtual void Start ()
	{
		int cameraWidth = Screen.height/2;
		Rect boxRect = guiTexture.pixelInset;
		boxRect.width = cameraWidth;
		guiTexture.pixelInset = boxRect;
		
		int cameraHeight = Screen.height / 4;
		Rect boxRect2 = guiTexture.pixelInset;
		boxRect2.height = cameraHeight;
		guiTexture.pixelInset = boxRect2;
		
		int ycoord = -Screen.height / 4;
		Rect boxRect3 = guiTexture.pixelInset;
		boxRect3.y = ycoord;
		guiTexture.pixelInset = boxRect3;	
	}
}

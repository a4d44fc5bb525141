using UnityEngine;

//The on-screen joystick: its GUITexture is the pad, position runs -1..1 on each axis while a touch is on it

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public Boundary boundary = new Boundary();
	Rect pad;

	public void Start()
	{
		pad = guiTexture.pixelInset;
		boundary.min = new Vector2(-1, -1);
		boundary.max = new Vector2(1, 1);
	}

	public void Update()
	{
		position = Vector2.zero;
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.touches[i];
			if(touch.phase != TouchPhase.Ended && pad.Contains(touch.position))
			{
				position.x = Mathf.Clamp((touch.position.x - pad.x - pad.width / 2) / (pad.width / 2), boundary.min.x, boundary.max.x);
				position.y = Mathf.Clamp((touch.position.y - pad.y - pad.height / 2) / (pad.height / 2), boundary.min.y, boundary.max.y);
				break;
			}
		}
	}
}

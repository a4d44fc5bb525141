using UnityEngine;

public class FPS : MonoBehaviour 
{
	public float updateInterval = 0.5F;
 
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public GameObject joy;

	public void Start()
	{
		// Without a GUIText there is nowhere to show the value. The script turns itself off, and
		// Update never runs.
		if( !guiText )
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval; 
	}
	public void Update()
	{
			timeleft -= Time.deltaTime;
			// This adds each frame's rate, scaled by timeScale. With frames of 0.02 s at a
			// timeScale of 1, each adds 50, so the average shown is 50.00.
			accum += Time.timeScale/Time.deltaTime;
			++frames;
		 
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				// display two fractional digits (f2 format)

				guiText.text = (accum/frames).ToString("f2");
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
	}
}

/*
 * Each frame that is neither paused nor crashed turns the steering input into a pitch and a
 * sideways drift, changes forward speed with the pitch, moves the glider and then derives distance
 * and score from its z. Reaching y 0 sets isCrashed, after which Update only counts time and
 * raises wipeIsOn once a second has passed. The blocks array works as a treadmill: a block whose
 * far end falls behind the glider jumps ahead by the whole row's length and respawns its pickups.
 */
using UnityEngine;

//The player's glider: steered by the device's tilt or the on-screen joystick, it flies along +z until it hits the ground

public class GliderScript : MonoBehaviour
{
	public GameObject joyStick;
	public GameObject[] blocks;
	public float blockLength = 200;
	public float forwardSpeed = 60;
	public float thermalLift = 20;
	public float tiltAngle;
	public float distanceTraveled;
	public int score, ringsCollected;
	public bool isPaused, isCrashed, wipeIsOn, isInThermal;
	float startZ, crashTime;

	public void Start()
	{
		startZ = transform.position.z;
	}

	public void Update()
	{
		if(isPaused)
			return;
		if(isCrashed)
		{
			crashTime += Time.deltaTime;
			if(crashTime >= 1)
				wipeIsOn = true; //a second after the crash
			return;
		}

		Vector2 steer = new Vector2(Input.acceleration.x, Input.acceleration.y);
		if(!PlayerPrefsX.GetBool("useMotion", true))
		{
			steer = ((Joystick)joyStick.GetComponent(typeof(Joystick))).position;
			if(PlayerPrefsX.GetBool("invertY"))
				steer.y = -steer.y;
		}
		// A stored 0 reads the same as an unset key, so both fall back to 30 sideways and 45 for
		// pitch.
		float sensitivityX = PlayerPrefs.GetFloat("joySX") != 0 ? PlayerPrefs.GetFloat("joySX") : 30;
		float sensitivityY = PlayerPrefs.GetFloat("joySY") != 0 ? PlayerPrefs.GetFloat("joySY") : 45;

		float pitch = -Mathf.Clamp(steer.y, -1, 1) * sensitivityY; //nose down is positive
		if(forwardSpeed < 30 && pitch < 30)
			pitch = 30; //stall: the nose drops
		tiltAngle = (pitch + 360) % 360;
		float sin = Mathf.Sin(pitch * Mathf.Deg2Rad);
		forwardSpeed += sin * 30 * Time.deltaTime; //diving gains speed, climbing loses it

		Vector3 move = new Vector3(Mathf.Clamp(steer.x, -1, 1) * sensitivityX, -sin * forwardSpeed, Mathf.Cos(pitch * Mathf.Deg2Rad) * forwardSpeed);
		if(forwardSpeed < 30)
			move.y -= 10;
		if(isInThermal)
			move.y += thermalLift;
		transform.position = transform.position + move * Time.deltaTime;
		distanceTraveled = transform.position.z - startZ;
		// Example: 1234 units flown with 3 rings gives 123 + 30 = 153.
		score = (int)(distanceTraveled / 10) + 10 * ringsCollected;

		if(transform.position.y <= 0)
		{
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			forwardSpeed = 0;
			isCrashed = true;
		}

		foreach(GameObject block in blocks)
			if(block.transform.position.z + blockLength < transform.position.z)
			{
				block.transform.position = block.transform.position + new Vector3(0, 0, blocks.Length * blockLength);
				((BlockScript)block.GetComponent(typeof(BlockScript))).DestroyPickups();
				((BlockScript)block.GetComponent(typeof(BlockScript))).SpawnStuff();
			}
	}
}

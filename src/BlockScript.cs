/*
 * Spawns the contents of one track block when it wakes: two rings in two different slots from
 * sArray and, about half the time, one thermal or boost in a third slot. It keeps references to
 * these objects so DestroyPickups can remove them later.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour 
{
	public GameObject thermal, boost, ring;
	int firstRing, secondRing, pickupChance, pickupKind, pickupSlot;
	Vector3 spawnPos;
	public Vector3[] sArray;
	public GameObject newRing1, newRing2, newTherm, newBoost;
	public void Awake()
	{
		SpawnStuff();
	}

	public void SpawnStuff()
	{
		// Casting Random.Range(0, 7.9f) to int gives 0 to 7, so sArray needs at least eight slots.
		// Slot positions are relative along z: slot z 10 on a block at z 200 spawns at z 210.
		firstRing = (int)Random.Range(0, 7.9f);
		spawnPos = new Vector3(sArray[firstRing].x,sArray[firstRing].y,sArray[firstRing].z + transform.position.z);
		newRing1 = (GameObject)Instantiate(ring, spawnPos, Quaternion.identity);
		
		secondRing = (int)Random.Range(0, 7.9f);
		while(firstRing == secondRing)
			secondRing = (int)Random.Range(0, 7.9f);
		
		spawnPos = new Vector3(sArray[secondRing].x, sArray[secondRing].y, sArray[secondRing].z + transform.position.z);
		newRing2 = (GameObject)Instantiate(ring, spawnPos, Quaternion.identity);
		pickupChance = (int)Random.Range(0, 1.9f);
		if(pickupChance == 1)
		{
			pickupKind = (int)Random.Range(0, 1.9f);
			if(pickupKind == 0)
			{
				pickupSlot = (int)Random.Range(0, 7.9f);
				while(pickupSlot == firstRing || pickupSlot == secondRing)
					pickupSlot = (int)Random.Range(0, 7.9f);
				
				spawnPos = new Vector3(sArray[pickupSlot].x,sArray[pickupSlot].y,sArray[pickupSlot].z + transform.position.z);
				// The thermal keeps the slot's x and z but is placed at height -25 instead of the
				// slot's y.
				newTherm = (GameObject)Instantiate(thermal, new Vector3(spawnPos.x, -25, spawnPos.z), Quaternion.identity);
			}
			else if(pickupKind == 1)
			{
				pickupSlot = (int)Random.Range(0, 7.9f);
				while(pickupSlot == firstRing || pickupSlot == secondRing)
					pickupSlot = (int)Random.Range(0, 7.9f);
				
				spawnPos = new Vector3(sArray[pickupSlot].x,sArray[pickupSlot].y,sArray[pickupSlot].z + transform.position.z);
				newBoost = (GameObject)Instantiate(boost, spawnPos, Quaternion.identity);
			}
		}
	}

	public void DestroyPickups()
	{
		Destroy(newRing1);
		Destroy(newRing2);
		Destroy(newTherm);
		Destroy(newBoost);
	}
}

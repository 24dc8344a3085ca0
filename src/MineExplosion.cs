using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mine that beeps louder as a Player, Enemy or Tank nears and explodes inside a tag-dependent
/// range.
/// </summary>
public class MineExplosion : MonoBehaviour {

	public GameObject explosion;
	public GameManager gm;
	public float distance;
	List<Collider> inside = new List<Collider> ();

	// Use this for initialization
	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();

		//Trigger deactivates immediately, so giving some delay before activating it after the object is instantiated.
		Invoke ("ActivateDelay", 3f);
	}

	public void ActivateDelay()
	{
		GetComponent <Collider>().enabled = true;
	}

	//	if player/enemy/tank comes near, activate the trigger
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.CompareTag ("Player") || col.gameObject.CompareTag ("Enemy") || col.gameObject.CompareTag ("Tank")) {
			// Each entering unit starts its own polling loop.
			inside.Add (col);
			StartCoroutine ("CheckDistance", col);
			GameObject.Find ("MineSound").GetComponent<AudioSource> ().Play ();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag ("Player") || col.gameObject.CompareTag ("Enemy") || col.gameObject.CompareTag ("Tank")) 
		{
			// Stopping by name ends every CheckDistance loop on this mine, so those for units
			// still inside are started again.
			inside.Remove (col);
			StopCoroutine ("CheckDistance");
			foreach (Collider unit in inside) StartCoroutine ("CheckDistance", unit);
			if (inside.Count == 0) GameObject.Find ("MineSound").GetComponent<AudioSource> ().Stop ();
		}
	}

	//	activate explosion when trigger gets near this gameobject
	public IEnumerator CheckDistance(Collider col)
	{
		// Polls every 0.2 seconds instead of every frame.
		yield return new WaitForSeconds (.2f);	//	check for distance every 0.2 seconds

		distance = Vector3.Distance (transform.position, col.transform.position);	//	distance between gameobject and every other object

		// Volume rises as distance falls: 2.5 units gives 0.5, 1 unit gives 2; values above 1 or
		// below 0 are clamped by AudioSource.
		GameObject.Find ("MineSound").GetComponent<AudioSource> ().volume = 3f - distance;	//	detection beep sound increasees with distance decrease

		//	coliider has different range for tank and humans.
		if (col.gameObject.CompareTag ("Tank")) 
		{
			// Tanks set off the mine from much further away than humans: 15.5 units against 1.
			if (distance < 15.5f)	//	if an object comes in the range, play explosion and stop detection sound
			{
				explosion.SetActive (true);
				// Disabling the collider stops further trigger enter and exit calls from starting
				// or stopping loops.
				gameObject.GetComponent <Collider>().enabled = false;

				GameObject.Find ("MineSound").GetComponent<AudioSource> ().Stop ();

				StopCoroutine ("CheckDistance");
			}
		} 
		else 
		{
			//	same process like tank above
			if (distance < 1f)
			{
				explosion.SetActive (true);
				gameObject.GetComponent <Collider>().enabled = false;

				GameObject.Find ("MineSound").GetComponent<AudioSource> ().Stop ();

				StopCoroutine ("CheckDistance");
			}
		}
		// Starts a fresh loop for the same collider, so polling repeats until stopped by name.
		StartCoroutine ("CheckDistance", col);	//recurse function
	}
}

using UnityEngine;

public class WeaponScript : MonoBehaviour 
{
	public int damage;										// Damage this weapons gives on each shot
	public AudioClip fireSound;								// Sound that plays when this weapon is fired
	public GameObject muzzleFlash;							// Muzzle Flash Prefab instance

	void Start()
	{

	}

	// This function is called from Fire() function of the manager script.
	public void Fire()
	{
		// Needs an AudioSource on the weapon object. The muzzle flash is switched on here and
		// never switched off in this class.
		GetComponent<AudioSource>().PlayOneShot(fireSound);
		muzzleFlash.SetActive (true);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animal attack mechanism
/// </summary>
public class AnimalAttack : MonoBehaviour {

	public WildAnimal wai;
	public List<string> HitObjectTags;
	public int damage;
	Damage dmg;

	// Use this for initialization
	void Start () 
	{
			
	}

	//	if wild animal hits character, damage
	void OnTriggerEnter (Collider col)
	{
		// The tag must be in HitObjectTags and the hit object must carry vTopDownController; a
		// dead character is not hit again.
		if (HitObjectTags.Contains(col.gameObject.tag) && wai &&  wai.hitting && col.GetComponent<Invector.CharacterController.vTopDownController>() && col.GetComponent<Invector.CharacterController.vTopDownController>().currentHealth>0)
		{
			col.GetComponent<Invector.CharacterController.vTopDownController> ().CustomDamage (damage);
			// Clearing hitting limits one swing to one damage, even if several colliders are
			// touched.
			wai.hitting = false;
		}
	}

}

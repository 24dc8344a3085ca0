/*
 * Routes a melee contact to whatever was struck: EnemyAI and NPCScript targets take the configured
 * damage behind their hit cooldown, trees and rocks register a hit, and animals take a fixed 10.
 * OnTriggerEnter passes a contact on only when its tag is listed, this collider is the
 * specialMelee slot and the player's meleeHitting flag is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerAttackCheck : MonoBehaviour 
{
	public enum HittingObject{rightHand, leftHand, rightFoot, leftFoot, specialMelee}
	public HittingObject hittingObject;
	public PlayerScript ps;
	public List<string> targetTags;
	public bool activateRagdoll;
	public int damage = 50;
	public bool showBlood = true;

	/// <summary>
	/// Component checks come before tag checks, so an EnemyAI or NPCScript decides the branch
	/// whatever the tag. canBeHit is cleared through SetCanBeHit before GetHit, so further contacts
	/// in the same swing are ignored until the cooldown ends.
	/// </summary>
	public void ApplyDamage(Collider col)
	{
		if(col.gameObject.GetComponent<EnemyAI>()) 
		{
			if(col.gameObject.GetComponent<EnemyAI>().canBeHit)
			{
				col.gameObject.GetComponent<EnemyAI>().SetCanBeHit();
				col.gameObject.GetComponent<EnemyAI>().GetHit(damage, showBlood);
				Debug.Log ("Player hit");
			}
		}
		else if(col.gameObject.GetComponent<NPCScript>()) 
		{
			if(col.gameObject.GetComponent<NPCScript>().canBeHit)
			{
				col.gameObject.GetComponent<NPCScript>().SetCanBeHit();
				col.gameObject.GetComponent<NPCScript>().GetHit(damage, showBlood);
				Debug.Log ("Player hit");
			}
		}
		else if (col.gameObject.CompareTag("Tree")) 
		{
			col.gameObject.GetComponent<TreeHealth>().GetHit();
		}
		else if (col.gameObject.CompareTag("Rock")) 
		{
			col.gameObject.GetComponent<StoneMine>().GetHit();
		}
		else if (col.gameObject.CompareTag("Animal")) 
		{
			if(col.gameObject.GetComponent<AnimalScript>()) 
			{
				col.gameObject.GetComponent<AnimalScript>().GetHit(10,true);
			}
			else if(col.gameObject.GetComponent<WildAnimal>()) 
			{
				col.gameObject.GetComponent<WildAnimal>().GetHit(10,true);
			}

		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(targetTags.Contains(col.gameObject.tag) && hittingObject == HittingObject.specialMelee && ps.meleeHitting)
		{
			ApplyDamage(col);
		}
	}
}

/*
 * Tracks what the current weapon points at on each physics step and applies its damage when it
 * fires. FixedUpdate sphere-casts from the weapon and sorts the hit by tag into captive, enemy or
 * anything else, keeping lastTarget and the two looking flags in step. A captive kept in aim for
 * two seconds is told to run to a safe point. FireButton only sets the animator's Fire trigger,
 * while Fire plays the weapon and damages lastTarget according to its tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponManagerScript : MonoBehaviour 
{
	public WeaponScript[] weapons;							// Stores all the available weapons
	public int currentWeapon;								// index number of Current weapon
	private LineRenderer weaponAimLineRenderer;				// Line Renderer component of this object
	public List<string> captiveTags;						// Captives
	public List<string> enemyTags;							// Enemy
	public bool lookingAtCaptive;
	public bool lookingAtEnemy;
	public GameObject lastTarget;

	void Start()
	{

	}

	void FixedUpdate()
	{
		// If there is something in front of the weapon, put it in the "hit "variable of type RaycastHit
		RaycastHit hit;
		// The cast has radius 0.1 and length 100; when it hits nothing, the flags and lastTarget
		// keep their previous values.
		if (Physics.SphereCast (weapons [currentWeapon].transform.position, 0.1f, weapons [currentWeapon].transform.forward, out hit,100)) {
		
			if (captiveTags.Contains (hit.collider.tag)) {// Below code is executes if it a captive/hostage/npc
				if (lookingAtEnemy) 
				{
					lastTarget = null;
				}
				lookingAtEnemy = false;
				if(hit.transform.GetComponent<NPCScript>().canBeTargeted) 
				{
					if (!lookingAtCaptive) 
					{
						// Started only on the step that aim moves onto a captive, and stopped by
						// name once aim leaves, so leaving and coming back restarts the two-second
						// wait.
						StartCoroutine ("StillLookingAtCaptive", hit);
					}
					lastTarget = hit.collider.gameObject;
					lookingAtCaptive = true;
					hit.transform.GetComponent<NPCScript>().StartPanicAfraid();
				}
			}
			else if(enemyTags.Contains(hit.collider.tag))
			{
				StopCoroutine ("StillLookingAtCaptive");
				if(lookingAtCaptive)
				{
					// lastTarget still holds the captive here, because it is reassigned to the
					// enemy only afterwards.
					lastTarget.transform.GetComponent<NPCScript>().OutOfAim();
					lastTarget = null;
				}
				lookingAtCaptive = false;
				lastTarget = hit.collider.gameObject;
				lookingAtEnemy = true;
			}
			else
			{
				if(lookingAtEnemy)
				{
					lastTarget = null;
				}
				lookingAtEnemy = false;
				StopCoroutine ("StillLookingAtCaptive");
				if(lookingAtCaptive)
				{
					lastTarget.transform.GetComponent<NPCScript>().OutOfAim();
					lastTarget = null;
				}
				lookingAtCaptive = false;
			}
		}
	}

	IEnumerator StillLookingAtCaptive(RaycastHit hit)
	{
		yield return new WaitForSeconds (2f);
		if(lookingAtCaptive)
		{
			// The flag is checked again after the wait because aim may have moved away; the hit
			// used is the one captured when aiming began.
			LookingAtCaptiveAction(hit);
		}
	}

	public void LookingAtCaptiveAction(RaycastHit hit)
	{
		NPCScript npcScript = hit.transform.GetComponent<NPCScript>();
		npcScript.RunToSafePoint();
	}

	public void FireButton()
	{
		GetComponent<Animator>().SetTrigger("Fire");
	}


	public void Fire()
	{
		weapons [currentWeapon].Fire ();
		if(lastTarget)
		{
			if(lastTarget.CompareTag("Enemy"))
			{
				EnemyAI ai = lastTarget.GetComponent<EnemyAI>();
				ai.GetHit(weapons[currentWeapon].damage, true);
			}
			else if(lastTarget.CompareTag("NPC"))
			{
				NPCScript npc = lastTarget.GetComponent<NPCScript>();
				npc.GetHit(weapons[currentWeapon].damage, true);
			}
			else if(lastTarget.CompareTag("Player"))
			{
				PlayerScript playerScript = lastTarget.GetComponent<PlayerScript>();
				playerScript.vtdc.CustomDamage(weapons[currentWeapon].damage);
			}
			else if(lastTarget.CompareTag("OtherPlayer"))
			{
				PlayerScript playerScript = lastTarget.GetComponent<PlayerScript>();
				playerScript.vtdc.CustomDamage(weapons[currentWeapon].damage);
			}
		}
	}


	public void SetAnimatorFireBoolFalse()
	{
	}
}

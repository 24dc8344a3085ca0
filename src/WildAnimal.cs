/*
 * Drives an animal or enemy that chases and attacks the player, takes damage and runs its death
 * effects. Start caches components and can lock onto the player at once, and FixedUpdate compares
 * the navmesh remaining distance with the stopping distance to run either a repeating punch loop
 * or, when a WeaponManagerScript is present, aiming and burst fire. GetHit takes damage off the
 * HealthManager, may alert partner NPCs and animals, and on a killing blow updates GameManager,
 * spawns, enables or disables the configured objects and shuts down movement, colliders and this
 * script. Coroutines time the hit cooldown and the forearm's attack window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;

public class WildAnimal : MonoBehaviour 
{
	public bool isFood;
	public GameManager gameManager;
	public bool playerDetected;
	public bool autoTargetPlayer;
	public bool detectedByPublic;
	private NavMeshAgent nma;
	private Animator animator;
	public bool hitting;
	public GameObject bloodParticle;
	public GameObject forearm;
	private HealthManager hm;
	private WeaponManagerScript wms;
	public bool isDead;

	public float reHitTime = 3f;
	/// <summary>
	/// SetCanBeHit clears this and CanBeHit sets it back 0.4 seconds later.
	/// </summary>
	public bool canBeHit = true;					//Determines whether this animal can be hit.
													//Each time character is hit, this bool switches to false and then back to true after sometime

	[Header("Instantiate Prefab")]
	public GameObject[] instantiateObject;
	/// <summary>
	/// GetHit reads this by index for each instantiateObject entry, so it needs an entry per
	/// object; numberOfEnemies1[i] is read only for entries set to NumberOfEnemies, and the enable
	/// and disable groups work the same way.
	/// </summary>
	public EnableAfter[] instantiateAfter;
	public int[] numberOfEnemies1;
	public GameObject[] enableObject;
	public EnableAfter[] enableAfter;
	public int[] numberOfEnemies2;
	[Header("Update Navigation Arrow Target")]
	public bool updateArrow;
	public EnableAfter updateAfter;
	public int numberOfEnemies3;
	public GameObject[] disableobject;
	public DisableAfter[] disableAfter;
	public int[] numberOfEnemies4;

	/// <summary>
	/// The -1, 0 and 1 values serve only as labels, since GetHit compares members rather than
	/// numbers.
	/// </summary>
	public enum EnableAfter{AllEnemiesKilled = -1, ThisEnemyKilled = 0, NumberOfEnemies = 1}
	public enum DisableAfter{AllEnemiesKilledDisableAfter = -1, ThisEnemyKilledDisableAfter = 0, NumberOfEnemiesDisableAfter = 1}

	private bool inFightingStance;
	/// <summary>
	/// Shots left in the current burst, starting at 3; ResetBurstLimit sets it to 1 five seconds
	/// after the last shot of a burst.
	/// </summary>
	private int bulletsPerBurst = 3;
	public string startAnim = string.Empty;
	public AudioClip[] getHitAudio;
	public GameObject[] partners;
	public bool partnersAlerted;
	/// <summary>
	/// None leaves partners alone; Killed acts in GetHit, PlayerDetected in AlertPartners and Both
	/// in each.
	/// </summary>
	public AlertPartnersAfter alertPartnersAfter = AlertPartnersAfter.None;
	public enum AlertPartnersAfter{Killed, PlayerDetected, Both, None}
	SpriteRenderer[] childSprites;
	public bool incrementEnemiesKilled = true;

	void Start () 
	{
		nma = GetComponent<NavMeshAgent> ();
		animator = GetComponent<Animator> ();
		hm = GetComponent<HealthManager> ();
		if (GetComponent<WeaponManagerScript> ()) 
		{
			wms = GetComponent<WeaponManagerScript> ();
		}
		if (autoTargetPlayer) 
		{
			playerDetected = true;
			// Requires gameManager to be assigned and an AICharacterControl on this object.
			GetComponent<AICharacterControl>().target  = gameManager.player.transform;
		}

		// An empty startAnim plays no intro; otherwise the StartAnim bool stays true until GetHit
		// or a partner alert clears it.
		if(startAnim != string.Empty)
		{
			animator.SetBool ("StartAnim", true);
			animator.Play(startAnim);
		}
	}

	IEnumerator ResetBurstLimit()
	{
		yield return new WaitForSeconds (5);
		bulletsPerBurst = 1;
	
	}

	void FixedUpdate () 
	{
		// Check if Navigation Agent destination is reached
		if (nma.remainingDistance <= nma.stoppingDistance && playerDetected) 						//Close to target (Player Character)
		{
			if (!wms) 																				// If this animal does not have a weapon, throw punches, otherwise use weapon
			{
				animator.SetBool ("FightStance", true);
				if (!inFightingStance) 
				{
					// The flag keeps this loop from starting again every physics frame. It is
					// cleared when the loop is stopped.
					StartCoroutine ("StartPunching");
					inFightingStance = true;
				}
			} 
			else 
			{
				animator.SetBool ("Aim", true);
				// Looks at the player's position lifted to this object's own height, so it turns
				// only around the vertical axis.
				transform.LookAt (new Vector3 (gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));
				// This flag comes from the weapon manager's sphere cast hitting a tag in its
				// enemyTags list.
				if (wms.lookingAtEnemy) 
				{
					if (bulletsPerBurst > 0) 
					{
						// Example: the counter fires at 3 and 2 freely; at 1 the refill is
						// scheduled, the shot fires and the counter sits at 0 until it becomes 1
						// five seconds later, so after the first three shots it fires one shot
						// every five seconds.
						if (bulletsPerBurst == 1) 
						{
							StartCoroutine (ResetBurstLimit());
						}
						bulletsPerBurst--;
						wms.FireButton ();
					}
				} 
				else 
				{
					

				}
				
			}
		} 
		else if(nma.remainingDistance > nma.stoppingDistance && playerDetected)										// Far from target (Player Character)
		{
			if (!wms) 
			{
				animator.SetBool ("FightStance", false);
				// The loop is started and stopped by name, which stops the running one.
				StopCoroutine ("StartPunching");
				inFightingStance = false;
			} 
			else 
			{
				animator.SetBool ("Aim", false);
			}
		}
	}

	/// <summary>
	/// Clears canBeHit for 0.4 seconds; callers that check canBeHit before hitting skip this animal
	/// during that time.
	/// </summary>
	public void SetCanBeHit()
	{
		canBeHit = false;
		StartCoroutine ("CanBeHit");
	}
	
	IEnumerator CanBeHit()
	{
		yield return new WaitForSeconds (0.4f);
		canBeHit = true;
	}

	/// <summary>
	/// Each pass waits reHitTime, triggers Punch, waits again, triggers HitStick and starts a fresh
	/// copy by name, so with reHitTime 3 there is one punch every six seconds; a pass that begins
	/// after death ends without restarting.
	/// </summary>
	IEnumerator StartPunching()
	{
		if (!isDead) 
		{
			yield return new WaitForSeconds (reHitTime);
			animator.SetTrigger ("Punch");
			yield return new WaitForSeconds (reHitTime);
			animator.SetTrigger ("HitStick");
			StartCoroutine ("StartPunching");
		}
	}

	/// <summary>
	/// Every four seconds triggers GetHit and subtracts 50 while health is above zero, so 30
	/// becomes -20 and then Dead is set; it then restarts itself.
	/// </summary>
	IEnumerator StartGettingHit()
	{
		yield return new WaitForSeconds (4);
		animator.SetTrigger ("GetHit");
		if(GetComponent<HealthManager> ().health > 0)
		GetComponent<HealthManager> ().health -= 50;
		if(GetComponent<HealthManager> ().health <= 0)
		{
			animator.SetBool ("Dead", true);
		}
		StartCoroutine(StartGettingHit());
	}

	/// <summary>
	/// Turns on the hitting flag and the forearm collider, and SetHittingFalse turns both off 1.5
	/// seconds later; each call schedules its own shutoff.
	/// </summary>
	public void SetHittingTrue()
	{
		hitting = true;
		forearm.GetComponent<BoxCollider>().enabled = true;
		StartCoroutine (SetHittingFalse ());
	}

	IEnumerator SetHittingFalse()
	{
		yield return new WaitForSeconds (1.5f);
		hitting = false;
		forearm.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Acts only for PlayerDetected or Both. A partner with NPCScript is handled as an NPC and
	/// otherwise as a WildAnimal; living NPCs start runToSafe and panic, living animals target the
	/// player. partnersAlerted is not set here, so every call repeats the alert.
	/// </summary>
	public void AlertPartners()
	{
		if (alertPartnersAfter == AlertPartnersAfter.Both|| alertPartnersAfter == AlertPartnersAfter.PlayerDetected) 
		{
			for (int i = 0; i < partners.Length; i++) 
			{
				if (partners [i].GetComponent<NPCScript> () != null) 
				{
					if (!partners [i].GetComponent<NPCScript> ().isDead) 
					{
						partners [i].GetComponent<NPCScript> ().StartCoroutine ("runToSafe");
						partners [i].GetComponent<NPCScript> ().animator.SetBool ("StartAnim", false);
						partners [i].GetComponent<NPCScript> ().animator.SetBool ("PanicStand", true);
					}

				} 
				else if (partners [i].GetComponent<WildAnimal> () != null) 
				{
					if (!partners [i].GetComponent<WildAnimal> ().isDead ) 
					{
						if (partners [i].GetComponent<AICharacterControl> ()) 
						{
							partners [i].GetComponent<AICharacterControl> ().target = gameManager.player.transform;
						}
						partners [i].GetComponent<WildAnimal> ().playerDetected = true;
						partners [i].GetComponent<WildAnimal> ().animator.SetBool ("StartAnim", false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Every hit interrupts the animal: StartAnim and hitting are cleared, GetHit is triggered and
	/// it targets the player, even at zero damage.
	/// </summary>
	public void GetHit(int damage, bool showBlood = true)
	{
		animator.SetBool ("StartAnim", false);
		// The Killed option fires on the hit that kills. partnersAlerted makes sure it runs just
		// once.
		if(alertPartnersAfter == AlertPartnersAfter.Killed || alertPartnersAfter == AlertPartnersAfter.Both)
		{
			// The test is made before damage is applied: with 40 health a 50 damage hit alerts the
			// partners, with 60 it does not.
			if (!partnersAlerted && hm.health <= damage) 
			{
				for (int i = 0; i < partners.Length; i++) 
				{
					if (partners [i].GetComponent<NPCScript> () != null) 
					{
						if (!partners [i].GetComponent<NPCScript> ().isDead) 
						{
							partners [i].GetComponent<NPCScript> ().StartCoroutine ("runToSafe");
							partners [i].GetComponent<NPCScript> ().animator.SetBool ("StartAnim", false);
							partners [i].GetComponent<NPCScript> ().animator.SetBool ("PanicStand", true);
						}

					} 
					else if (partners [i].GetComponent<WildAnimal> () != null) 
					{
						if (!partners [i].GetComponent<WildAnimal> ().isDead) 
						{
							if (partners [i].GetComponent<AICharacterControl> ()) 
							{
								partners [i].GetComponent<AICharacterControl> ().target = gameManager.player.transform;
							}
							partners [i].GetComponent<WildAnimal> ().playerDetected = true;
							partners [i].GetComponent<WildAnimal> ().animator.SetBool ("StartAnim", false);
						}
					}
				}
				partnersAlerted = true;
			}
		}
		hitting = false;
		animator.SetTrigger ("GetHit");
		if (GetComponent<AICharacterControl> ()) 
		{
			GetComponent<AICharacterControl> ().target = gameManager.player.gameObject.transform;
		}
		playerDetected = true;
		// Blood, damage and sound are applied only while health is positive; getHitAudio needs at
		// least one clip, since Random.Range(0, 0) returns index 0.
		if (hm.health > 0) 
		{
			if(showBlood)
			Instantiate (bloodParticle, new Vector3 (transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity);
			hm.health -= damage;
			GetComponent<AudioSource> ().PlayOneShot (getHitAudio [Random.Range (0, getHitAudio.Length)]);
		}
		// Subtraction can take health below zero, and it is set back to 0 here; this block runs on
		// every hit at zero health, but the isDead guard below lets its inner part run once.
		if (hm.health <= 0) 
		{
			StopCoroutine ("StartPunching");
			hitting = false;
			hm.health = 0;
			if (!isDead) 
			{				//To call the following functions just once
				isDead = true;
				if (isFood) 
				{
					gameManager.AddFood (1);
				}
				// Clearing the tag takes the body out of tag-based checks such as targetTags in
				// PlayerAttackCheck and the tag branches in WeaponManagerScript.Fire.
				gameObject.tag = "Untagged";
				if (incrementEnemiesKilled) 
				{
					// EnemyKilled is called before the spawn checks below read enemiesDefeated.
					gameManager.EnemyKilled ();
				}
				// Only objects named exactly STAG or BOAR are deactivated three seconds after
				// death; others stay active.
				if (gameObject.name == "STAG" || gameObject.name == "BOAR") 
				{
					Invoke ("DisableGO", 3);
				}
				// Each copy spawns 0.1 above this position: ThisEnemyKilled always,
				// AllEnemiesKilled when enemiesDefeated equals levelEnemies, NumberOfEnemies when
				// it equals numberOfEnemies1[i]. The tests are equality, so a target of 5 fires
				// only on the kill that makes the count 5.
				for (int i = 0; i < instantiateObject.Length; i++) 
				{
					if (instantiateAfter[i] == EnableAfter.AllEnemiesKilled) 
					{
						if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
						{
							GameObject g = Instantiate(instantiateObject[i].gameObject);
							g.transform.position =  new Vector3 (transform.position.x, transform.position.y+0.1f, transform.position.z);
							g.SetActive(true);
						}
					}
					else if (instantiateAfter [i] == EnableAfter.NumberOfEnemies)
					{
						if(gameManager.enemiesDefeated == numberOfEnemies1[i]) 
						{
							GameObject g = Instantiate(instantiateObject[i].gameObject);
							g.transform.position =  new Vector3 (transform.position.x, transform.position.y+0.1f, transform.position.z);
							g.SetActive(true);
						}
					}
					else if (instantiateAfter [i] == EnableAfter.ThisEnemyKilled) 
					{ 
						GameObject g = Instantiate(instantiateObject[i].gameObject);
						g.transform.position =  new Vector3 (transform.position.x, transform.position.y+0.1f, transform.position.z);
						g.SetActive(true);
					}
				}

				// Applies the same three rules to activating existing objects, using
				// numberOfEnemies2.
				for (int i = 0; i < enableObject.Length; i++) 
				{
					if (enableAfter[i] == EnableAfter.AllEnemiesKilled) 
					{
						if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
						{
							enableObject[i].SetActive(true);
						}
					}
					else if (enableAfter [i] == EnableAfter.NumberOfEnemies) 
					{
						if(gameManager.enemiesDefeated == numberOfEnemies2[i]) 
						{
							enableObject[i].SetActive(true);
						}
					}
					else if (enableAfter [i] == EnableAfter.ThisEnemyKilled) 
					{ 
						enableObject[i].SetActive(true);
					}
				}
				if (updateArrow) 
				{
				}
			}
			// This loop sits outside the isDead guard, so it runs again on each later hit while
			// health is zero.
			for (int i = 0; i < disableobject.Length; i++) 
			{
				if (disableAfter[i] == DisableAfter.AllEnemiesKilledDisableAfter) 
				{
					if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
					{
						disableobject[i].SetActive(false);
					}
				}
				else if (disableAfter [i] == DisableAfter.NumberOfEnemiesDisableAfter) 
				{
					if(gameManager.enemiesDefeated == numberOfEnemies4[i]) 
					{
						disableobject[i].SetActive(false);
					}
				}
				else if (disableAfter [i] == DisableAfter.ThisEnemyKilledDisableAfter) 
				{ 
					disableobject[i].SetActive(false);
				}
			}
			// forearm must carry both a BoxCollider and an AnimalAttack component here.
			forearm.GetComponent<BoxCollider>().enabled = false;
			forearm.GetComponent<AnimalAttack> ().enabled = false;
			// Animation
			animator.SetBool ("Dead", true);
			if (GetComponent<RunCirclesNavMesh> ()) 
			{
				GetComponent<RunCirclesNavMesh> ().enabled = false;
			}
			if (GetComponent<AICharacterControl> ()) 
			{
				GetComponent<AICharacterControl> ().enabled = false;
			}
			if (GetComponent<NavMeshAgent> ()) 
			{
				GetComponent<NavMeshAgent> ().speed =  0;
			}
			if (GetComponent<CapsuleCollider> ()) 
			{
				GetComponent<CapsuleCollider> ().enabled = false;
			}
			// Disabling this script stops FixedUpdate, but public methods such as GetHit can still
			// be called on it.
			if (GetComponent<WildAnimal> ()) 
			{
				GetComponent<WildAnimal> ().enabled = false;
			}			
			if (GetComponent<Rigidbody> ()) 
			{
				GetComponent<Rigidbody> ().isKinematic = true;
			}			
			if (GetComponent<NavMeshAgent> ()) 
			{
				GetComponent<NavMeshAgent> ().enabled = false;
			}
			// Of all child sprites, only those named radarSprite are hidden.
			childSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer rend in childSprites)
			{
				if(rend.transform.name == "radarSprite")
				{
					rend.transform.gameObject.SetActive(false);
				}
			}
		}
	}

	public void CallGetHitFromAnimator()
	{
		// 1000 damage with no blood, which kills any animal whose health is 1000 or less.
		GetHit (1000, false);
	}

	void OnMouseDown()
	{
		// OnMouseDown fires only when this object has a collider under the mouse.
		gameManager.player.transform.LookAt (transform);
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.CompareTag ("PlayerCar")) 
		{
			// A collision with a PlayerCar deals the same 1000 damage without blood.
			GetHit (1000, false);
		}
	}

	public void DisableGO()
	{
		gameObject.SetActive(false);
	}
}

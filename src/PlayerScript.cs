/*
 * Runs the player's combat on a character driven by vTopDownController. It swaps the on-screen
 * button sets between unarmed, melee and gun modes, aims at the nearest live enemy while firing,
 * and runs timed knockout, counter-knockout and melee attacks. Each attack start locks left-stick
 * movement, starts a controller animation and uses Invoke to schedule its matching End method,
 * which gives input back. Knockout targets come from the shared SpecialAttackZoneScript's
 * currentTarget, and each knockout End method clears it. Firing and StopFiring form a pair: while
 * isFiring is set, FixedUpdate retargets through CheckDistance on every physics step.
 */
using UnityEngine;

using UnityEngine.AI;

using System.Collections;

using System.Collections.Generic;

using Invector;

using Invector.CharacterController;

using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    public vTopDownController vtdc;
    public PlayerWeaponScript player_weapon;
    public GameObject explosionPrefab;
    public GameObject explosionWarning;
    public GameObject minePrefab;
    public SpecialAttackZoneScript saz;
    public bool isGunEquipped = false;
    public bool isFiring = false;
    public bool meleeHitting = false;
    public bool isAttacking = false;
    public GameObject Attack_Button;
    public GameObject SpecialAttack_Button;
    public GameObject CrouchButton;
    public GameObject FireButton;
    public GameObject MeleeButton1;
    public GameObject MeleeButton2;
    public GameObject MeleeButton3;
    public GameObject GunMesh;
    public GameObject MeleeWeaponMesh;
    public AudioClip[] meleeAttackAudios;
    /// <summary>
    /// CheckDistance reads this list and removes entries from it, so every entry must carry an
    /// EnemyAI component.
    /// </summary>
    public List<GameObject> enemiesInSight;
    public List<GameObject> mines_Near;
    /// <summary>
    /// The nearest live enemy found by CheckDistance. Only StopFiring clears it, so it can still be
    /// set after that enemy has left the list.
    /// </summary>
    public GameObject currentFireTarget;
    /// <summary>
    /// Changed only by SelectNextWeapon. The gun is tracked on its own through isGunEquipped, so
    /// the two can disagree.
    /// </summary>
    public WeaponState weaponState = WeaponState.None;
    private AudioSource audioSource;
    private Animator animator;
    /// <summary>
    /// Search radius and running minimum for CheckDistance. It is put back to 100 after each
    /// search, so each search starts fresh, and an enemy 100 units or more away is never picked.
    /// </summary>
    public float closestDistance = 100f;
    /// <summary>
    /// None is 0 and Melee is 1, so the increment in SelectNextWeapon moves None to Melee.
    /// </summary>
    public enum WeaponState
    {
        None,
        Melee
    }
    void Start()
    {
        vtdc = GetComponent<vTopDownController>();
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }
    void FixedUpdate()
    {
        // While the player is dead and the special-attack target is still alive, the target is
        // crossfaded to its Alert state on every physics step. The target needs HealthManager and
        // Animator components.
        if (saz.currentTarget && vtdc.currentHealth <= 0f && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            saz.currentTarget.GetComponent<Animator>().CrossFade("Alert", 0.07f);
        }
        if (isFiring == true)
        {
            CheckDistance();
        }
    }

    public void StartAirStrike()
    {
        StartCoroutine("AirStrike");
    }

    public void SetInjury(float val)
    {
        GetComponent<Animator>().SetFloat("injured", val);
    }

    /// <summary>
    /// Puts a warning marker at a random offset from the player, waits 1.5 s and spawns the
    /// explosion at the marker. It then starts itself again, so strikes repeat every 1.5 s for as
    /// long as the coroutine keeps running.
    /// </summary>
    public IEnumerator AirStrike()
    {
        // Integer Random.Range leaves out its maximum, so x runs from -2 to 1 and z from 0 to 9.
        int x = Random.Range(-2, 2);
        int z = Random.Range(0, 10);
        GameObject exp_warning = Instantiate(explosionWarning, transform.position, transform.rotation);
        // Translate works in the marker's own space, and the marker copies the player's rotation.
        // For example, x -2 and z 9 places it 2 units to the player's left, 9 ahead and 0.2 up.
        exp_warning.transform.Translate(x, 0.2f, z);
        yield return new WaitForSeconds(1.5f);
        Instantiate(explosionPrefab, exp_warning.transform.position, transform.rotation);
        StartCoroutine("AirStrike");
    }


    /// <summary>
    /// With only two states, this branch and the increment make a two-step cycle: None goes to
    /// Melee, and Melee goes back to None.
    /// </summary>
    public void SelectNextWeapon()
    {
        if (weaponState == WeaponState.Melee)
        {
            weaponState = WeaponState.None;
        }
        else
        {
            weaponState++;
        }
        // Both modes hide the fire button and gun mesh but leave isGunEquipped unchanged.
        if (weaponState == WeaponState.None)
        {
            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(true);
            CrouchButton.SetActive(true);
            MeleeButton1.SetActive(false);
            MeleeButton2.SetActive(false);
            MeleeButton3.SetActive(false);
            MeleeWeaponMesh.SetActive(false);
            FireButton.SetActive(false);
            GunMesh.SetActive(false);
        }
        else if (weaponState == WeaponState.Melee)
        {
            SpecialAttack_Button.SetActive(false);
            Attack_Button.SetActive(false);
            CrouchButton.SetActive(true);
            MeleeButton1.SetActive(true);
            MeleeButton2.SetActive(true);
            MeleeButton3.SetActive(true);
            MeleeWeaponMesh.SetActive(true);
            FireButton.SetActive(false);
            GunMesh.SetActive(false);
        }
    }
    /// <summary>
    /// Swaps the attack, special and crouch buttons for the fire button and gun mesh, or swaps them
    /// back. It does not touch weaponState or the melee buttons.
    /// </summary>
    public void Equip_Unequip_Gun()
    {
        if (isGunEquipped == false)
        {
            isGunEquipped = true;
            SpecialAttack_Button.SetActive(false);
            Attack_Button.SetActive(false);
            FireButton.SetActive(true);
            CrouchButton.SetActive(false);
            GunMesh.SetActive(true);
        }
        else if (isGunEquipped == true)
        {
            isGunEquipped = false;
            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(true);
            CrouchButton.SetActive(true);
            FireButton.SetActive(false);
            GunMesh.SetActive(false);
        }
    }
    public void DefuseBomb()
    {
        // Deactivates the parent of the detected mine object, so that object must have a parent
        // transform.
        if (saz.currentMine)
        {
            saz.currentMine.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Finds the nearest live enemy and turns the player toward it. For example, live enemies at 12
    /// and 7 units give the one at 7.
    /// </summary>
    public void CheckDistance()
    {
        for (int i = 0; i < enemiesInSight.Count; i++)
        {
            if (!enemiesInSight[i].GetComponent<EnemyAI>().isDead)
            {

                float distance = Vector3.Distance(enemiesInSight[i].transform.position, transform.position);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    currentFireTarget = enemiesInSight[i];
                }
            }
            else
            {
                // After the removal the next entry moves into slot i, so i steps back and that
                // entry is checked rather than skipped.
                enemiesInSight.RemoveAt(enemiesInSight.IndexOf(enemiesInSight[i]));
                i--;
            }
        }
        // If no live enemy was closer than 100 units, the target from an earlier call stays in
        // place and is still faced.
        if (currentFireTarget)
        {
            transform.LookAt(currentFireTarget.transform.position);
        }
        closestDistance = 100f;
    }
    public void Firing()
    {
        isFiring = true;
        vtdc.SetFiringStart();
    }
    public void StopFiring()
    {
        isFiring = false;
        // Clearing the target here means the next round of firing does not start by facing the old
        // enemy.
        closestDistance = 100f;
        currentFireTarget = null;
        vtdc.SetFiringStop();
    }
    public void WeaponFire()
    {
        // Hands the shot to PlayerWeaponScript.Fire, which does the raycast and the damage.
        player_weapon.Fire();
    }
    public void SpecialAttack()
    {
        // Needs a living player and a target in the special-attack zone. The facing test below
        // then picks the knockout or the counter.
        if (vtdc.currentHealth > 0f && saz.currentTarget)
        {
            gameObject.transform.LookAt(saz.currentTarget.transform);
            // This compares the target's yaw with the player's yaw after the player turns to face
            // it. A target within 90 degrees is facing roughly away, so it gets the knockout from
            // behind. For example, player 40 and target 100 gives a knockout, and so do player 350
            // and target 10; otherwise the counter runs.
            if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.y, saz.currentTarget.transform.localEulerAngles.y)) <= 90)
            {
                KnockOutAttackStart();
                return;
            }
            CounterKnockOutAttack();
        }
    }
    /// <summary>
    /// Runs only when the target is alive and the player's base animator layer is in Free Movement
    /// or Free Crouch. The posture decides how far the player steps in below.
    /// </summary>
    public void KnockOutAttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))
        {
            // Movement stays locked until KnockOutAttackEnd runs five seconds later.
            vtdc.receiveLeftStickInput = false;
            // The player must face the target before the Translate below, because that Translate
            // moves along the player's forward axis.
            gameObject.transform.LookAt(saz.currentTarget.transform);
            // The target first looks at the player and is then turned 180 degrees about y, which
            // leaves its back to the player.
            saz.currentTarget.transform.LookAt(gameObject.transform);
            saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180f, saz.currentTarget.transform.localEulerAngles.z);
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
            {
                // Steps the player in until they stand 0.6 units short of the target, or 0.4 when
                // crouching. For example, a gap of 2.0 gives a step of 1.4.
                transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.6f);
            }
            else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.4f);
            }
            // Stops the agent and removes the target's AI, character, collider and rigidbody so it
            // can't move or collide during the animation. Destroy removes these components at the
            // end of the frame.
            saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;
            Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
            Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
            Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
            Destroy(saz.currentTarget.GetComponent<Rigidbody>());
            // The vision child is optional and is switched off only if a child with that exact
            // name exists.
            if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
            {
                saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
            }
            // Root motion is turned off so the animation can't move the target out of the pose set
            // up above.
            saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
            saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutAnim1");
            vtdc.SetKnockoutStart();
            // Invoke finds the method by its string name, so if KnockOutAttackEnd is renamed
            // without changing this string, the end step never runs.
            Invoke("KnockOutAttackEnd", 5f);
        }
    }
    /// <summary>
    /// Gives movement back and clears the shared target, so the next special attack needs a fresh
    /// target from the zone.
    /// </summary>
    public void KnockOutAttackEnd()
    {
        vtdc.SetKnockoutEnd();
        vtdc.receiveLeftStickInput = true;
        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }
    /// <summary>
    /// Always runs the first counter variant.
    /// </summary>
    public void CounterKnockOutAttack()
    {
        CounterKnockOutAttack1Start();
    }
    /// <summary>
    /// Same steps as the knockout, with these differences: the target is turned only 30 degrees
    /// away from facing the player, the player stops 0.5932034 units short (0.3 when crouching),
    /// and the end step runs after 3 s.
    /// </summary>
    public void CounterKnockOutAttack1Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))
        {
            vtdc.receiveLeftStickInput = false;
            gameObject.transform.LookAt(saz.currentTarget.transform);
            saz.currentTarget.transform.LookAt(gameObject.transform);
            saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30f, saz.currentTarget.transform.localEulerAngles.z);
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
            {
                transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.5932034f);
            }
            else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.3f);
            }
            saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;
            Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
            Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
            Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
            Destroy(saz.currentTarget.GetComponent<Rigidbody>());
            if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
            {
                saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
            }
            saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
            saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOutAnim1", 0.3f);
            vtdc.SetCounterKnockoutStart();
            Invoke("CounterKnockOutAttack1End", 3f);
        }
    }
    public void CounterKnockOutAttack1End()
    {
        vtdc.SetCounterKnockoutEnd();
        vtdc.receiveLeftStickInput = true;
        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }
    /// <summary>
    /// Variant that gives the target no extra turn, so the two face each other. The player stops 1
    /// unit short (0.8 when crouching), the crossfade takes no time and the end step runs after 2
    /// s.
    /// </summary>
    public void CounterKnockOutAttack2Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))
        {
            vtdc.receiveLeftStickInput = false;
            gameObject.transform.LookAt(saz.currentTarget.transform);
            saz.currentTarget.transform.LookAt(gameObject.transform);
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
            {
                transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 1f);
            }
            else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.8f);
            }
            saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;
            Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
            Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
            Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
            Destroy(saz.currentTarget.GetComponent<Rigidbody>());
            if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
            {
                saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
            }
            saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
            saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOut2Anim1", 0f);
            vtdc.SetCounterKnockout2Start();
            Invoke("CounterKnockOutAttack2End", 2f);
        }
    }
    public void CounterKnockOutAttack2End()
    {
        vtdc.SetCounterKnockout2End();
        vtdc.receiveLeftStickInput = true;
        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }
    /// <summary>
    /// Integer Random.Range(0, 3) gives 0, 1 or 2, so each melee variant has a one-in-three chance.
    /// The modulo leaves the value as it is.
    /// </summary>
    public void SpecialMeleeAttack()
    {
        if(vtdc.currentHealth > 0f && isAttacking == false)
        {
            int index = Random.Range(0, 3);
            if (index % 3 == 0)
            {
                Melee1Start();
            }
            else if (index % 3 == 1)
            {
                Melee2Start();
            }
            else if(index % 3 == 2)
            {
                Melee3Start();
            }
        }
    }
    /// <summary>
    /// Starts only when no melee is running and the base layer is in Free Movement or Free Crouch.
    /// isAttacking stays true until Melee1End runs 2 s later, and that blocks every other melee
    /// start in the meantime.
    /// </summary>
    public void Melee1Start()
    {
        if (isAttacking == false)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                isAttacking = true;
                vtdc.receiveLeftStickInput = false;
                // A voice clip plays with a one-in-three chance, and only if clips are assigned
                // and the cached AudioSource is silent. The clip index leaves out Length, so it
                // stays in range.
                if (Random.Range(0, 3) % 3 == 0 && meleeAttackAudios.Length > 0 && !audioSource.isPlaying)
                {
                    GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[Random.Range(0, (meleeAttackAudios.Length))]);
                }
                vtdc.SetMelee1Start();
                Invoke("Melee1End", 2f);
            }
        }
    }
    public void Melee1End()
    {
        isAttacking = false;
        vtdc.SetMelee1End();
        vtdc.receiveLeftStickInput = true;
    }
    /// <summary>
    /// Works the same way as Melee1Start, calling the controller's second melee animation.
    /// </summary>
    public void Melee2Start()
    {
        if (isAttacking == false)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")) 
            {
                isAttacking = true;
                vtdc.receiveLeftStickInput = false;
                if (Random.Range(0, 3) % 3 == 0 && meleeAttackAudios.Length > 0 && !audioSource.isPlaying)
                {
                    GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[Random.Range(0, (meleeAttackAudios.Length))]);
                }
                vtdc.SetMelee2Start();
                Invoke("Melee2End", 2f);
            }
        }
    }
    public void Melee2End()
    {
        isAttacking = false;
        vtdc.SetMelee2End();
        vtdc.receiveLeftStickInput = true;
    }
    public void Melee3Start()
    {
        if (isAttacking == false)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                isAttacking = true;
                vtdc.receiveLeftStickInput = false;
                // Here the clip chance is one in two, and the attack holds for 5 s rather than 2.
                if (Random.Range(0, 2) % 2 == 0 && meleeAttackAudios.Length > 0 && !audioSource.isPlaying)
                {
                    GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[Random.Range(0, (meleeAttackAudios.Length))]);
                }
                vtdc.SetMelee3Start();
                Invoke("Melee3End", 5f);
            }
        }
    }
    public void Melee3End()
    {
        isAttacking = false;
        vtdc.SetMelee3End();
        vtdc.receiveLeftStickInput = true;
    }
    /// <summary>
    /// meleeHitting is changed only by these two setters within this class.
    /// </summary>
    public void SetMeleeHittingTrue()
    {
        meleeHitting = true;
    }
    public void SetMeleeHittingFalse()
    {
        meleeHitting = false;
    }
}

/*
 * Fires a hitscan shot each time Fire is called. It plays the fire sound, shows the muzzle flash
 * and casts a ray from fireRaycastOrigin along its forward axis, then applies damage based on the
 * tag of the first collider hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerWeaponScript : MonoBehaviour
{
    public List<string> enemyTags;
    public int damage;
    public AudioClip fireSound;
    public GameObject muzzleFlash;
    public GameObject hitMark;
    public Transform fireRaycastOrigin;
    void Start()
    {
    }
    public void Fire()
    {
        GetComponent<AudioSource>().PlayOneShot(fireSound);
        muzzleFlash.SetActive(true);
        RaycastHit hit;
        // No maximum distance is passed, so the ray reaches any collider along its path.
        if (Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit))
        {
            // Damage needs a tag that is in enemyTags and also matches a branch below. Pedestrian
            // hits are accepted but do nothing.
            if (enemyTags.Contains(hit.collider.tag))
            {
                if (hit.collider.CompareTag("Enemy"))
                {
                    EnemyAI enemyAI = hit.collider.gameObject.GetComponent<EnemyAI>();
                    enemyAI.GetHit(damage, true);
                }
                else if (hit.collider.CompareTag("Pedestrian"))
                {
                }
                else if (hit.collider.CompareTag("NPC"))
                {
                    hit.collider.gameObject.GetComponent<NPCScript>().GetHit(damage, true);
                }
            }
            else if (!hit.collider.isTrigger)
            {
            }
        }
    }
}

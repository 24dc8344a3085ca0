/*
 * Tracks the enemy and the mine currently inside this trigger. An entering enemy makes
 * Special_button clickable, and an entering mine shows DefuseKit_button. Each later entry
 * overwrites the stored object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackZoneScript : MonoBehaviour {

    public List<string> targetTags = new List<string>();
    public Button Special_button;
    public Button DefuseKit_button;
    public GameObject currentTarget;
    public GameObject currentMine;

    void Start () {
		
	}
	
	void OnTriggerEnter(Collider col)
    {
        // Objects whose tag is not in targetTags are ignored.
        if(targetTags.Contains(col.gameObject.tag))
        {
            if(col.gameObject.CompareTag("Mine"))
            {
                DefuseKit_button.gameObject.SetActive(true);
                currentMine = col.gameObject;
            }
            else if(col.gameObject.CompareTag("Enemy"))
            {
                currentTarget = col.gameObject;
                Special_button.interactable = true;
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // The button is cleared only when the leaving object is the stored one, so an older enemy
        // leaving while a newer one stays inside keeps the button on.
        if(col.gameObject.CompareTag("Enemy") && col.gameObject == currentTarget)
        {
            currentTarget = null;
            Special_button.interactable = false;
        }
        if (col.gameObject.CompareTag("Mine") && col.gameObject == currentMine)
        {
            currentMine = null;
            DefuseKit_button.gameObject.SetActive(false);
        }
    }
}

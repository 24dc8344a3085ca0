/*
 * Keeps playerscript.enemiesInSight in step with Enemy-tagged objects inside this trigger and
 * skips any whose EnemyAI is dead.
 */
using UnityEngine;

public class enemyInSight : MonoBehaviour {
    public PlayerScript playerscript;

	// Use this for initialization
	void Start () 
	{
	}

    void OnTriggerEnter(Collider col)
    {
        // The Contains check stops duplicates when several colliders on one enemy enter.
        if(col.gameObject.CompareTag("Enemy") && !playerscript.enemiesInSight.Contains(col.gameObject) && !col.gameObject.GetComponent<EnemyAI>().isDead)
        {
            playerscript.enemiesInSight.Add(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if(col.gameObject.CompareTag("Enemy") && playerscript.enemiesInSight.Contains(col.gameObject))
        {
            playerscript.enemiesInSight.Remove(col.gameObject);
        }
    }
}

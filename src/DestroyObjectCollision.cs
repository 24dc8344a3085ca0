using UnityEngine;

public class DestroyObjectCollision : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
    // colider called when van reaches end point.
	void OnTriggerEnter (Collider col) {
		if(col.gameObject.name=="Van"){
		   Destroy (col.gameObject);
		   // Disabling this trigger lets it remove at most one van.
		   transform.gameObject.GetComponent<Collider>().enabled = false;	
		}
    }
}

using UnityEngine;

/// <summary>
/// A money pickup destroyed when the Player touches it; amount is a per-object value.
/// </summary>
public class MoneyScript : MonoBehaviour {

	public float amount;	//	money object amount
	GameManager gm;

	// Use this for initialization
	void Start () {
		
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag ("Player")) {
			// The pickup sound comes from the player's AudioSource, because this object is
			// destroyed right after.
			col.gameObject.GetComponent<AudioSource> ().Play ();	//	audio for pickup

			Destroy (this.gameObject);	// pickup
		}
	}
}

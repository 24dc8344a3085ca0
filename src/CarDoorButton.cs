/*
 * Forwards the door button's enter or exit choice to the EnterCar on whichever car was last
 * assigned to currentCar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarDoorButton : MonoBehaviour {

	public GameObject currentCar;
	void Start () {
	
	}

	public void enterexit(bool val){
		currentCar.GetComponent<EnterCar>().EnterExitCar(val);
	}
	

}

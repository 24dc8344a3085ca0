/*
 * Switches the player between walking and driving a car. This object's trigger shows the shared
 * car door button and points it at this car. The button calls EnterExitCar, which runs a fade
 * transition: it swaps the configured objects, parents or unparents the player, then calls
 * DriveMode to move the cameras, minimap and physics to the car or back. The root of this object's
 * hierarchy is treated as the car.
 */
using UnityEngine;
using System.Collections;
using EVP;
using UnityEngine.UI;

public class EnterCar : MonoBehaviour {

    public UIController uicontroller;
	public GameManager gm;
    public GameObject[] carControllers; //A team of objects are enabled while driving
    public GameObject[] enabledObjects_Enter; //To be Enabled OnEnter
    public GameObject[] disabledObjects_Enter; //To be Disabled OnEnter

    public GameObject[] enabledObjects_Exit; //To be Enabled OnExit
    public GameObject[] disabledObjects_Exit; //To be Disabled OnExit

	void Start () {
		// Looks up objects named exactly GameManager and UIController, replacing any values set in
		// the inspector.
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
	}
    public void OnTriggerEnter (Collider col) {
        // A PlayerCar-tagged collider also shows the button, but only a Player-tagged collider
        // hides it again on exit.
        if (col.gameObject.CompareTag ("Player")||col.gameObject.CompareTag ("PlayerCar")) {
            uicontroller.EnterCarDoor_UI.SetActive (true);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton> ().currentCar = gameObject;
        }
    }

    public void OnTriggerExit (Collider col) {
        if (col.gameObject.CompareTag ("Player")) {
            uicontroller.EnterCarDoor_UI.SetActive (false);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton> ().currentCar = null;
        }
    }

    public void EnterExitCar (bool enter) { //Begin Effects and Trigger Car for Driving
       
        StartCoroutine ("EnterExit_Car_Transition", enter);
    }

    public void DriveMode (GameObject car, bool enter) {
       
        if (enter) {
            gm.player.SetActive (false);
            gm.player_Cam.GetComponent<Camera> ().enabled = false;
            gm.player_Cam.GetComponent<AudioListener> ().enabled = false;
            // The vehicle camera follows the root of this hierarchy, the same object the
            // transition passes in as car.
            gm.car_Cam.GetComponent<VehicleCameraController> ().target = gameObject.transform.root;
            gm.minimapCam.GetComponent<miniCameraScript> ().MiniMapTarget = car.transform;
            // The minimap camera is re-parented to the car and placed at its origin, pitched 90
            // degrees to look straight down.
            gm.minimapCam.transform.parent = null; //unparent
            gm.minimapCam.transform.parent = car.transform; //attach to car
            gm.minimapCam.transform.localPosition = new Vector3 (0, 0, 0);
            gm.minimapCam.transform.localEulerAngles = new Vector3 (90, 0, 0);
            // This is this component's own carControllers list, separate from the GameManager
            // field of the same name.
            for (int i = 0; i < carControllers.Length; i++) {
                carControllers[i].SetActive (true);
            }
            // Making the body non-kinematic lets physics move the car. Only the MonoBehaviours on
            // the root object itself are enabled, not those on its children.
            car.GetComponent<Rigidbody> ().isKinematic = false;
            MonoBehaviour[] carClasses = car.GetComponents<MonoBehaviour> ();
            foreach (MonoBehaviour item in carClasses) {
                item.enabled = true;
            }
        } else {
            gm.player.SetActive (true);
            gm.minimapCam.transform.parent = null;
            // On foot, the minimap camera rides under the player camera, 15 units ahead locally
            // and pitched 34 degrees.
            gm.minimapCam.transform.parent = gm.player_Cam.transform;
            gm.minimapCam.transform.localPosition = new Vector3 (0, 0, 15);
            gm.minimapCam.transform.localEulerAngles = new Vector3 (34, 0, 0);
            gm.minimapCam.GetComponent<miniCameraScript> ().MiniMapTarget = gm.player.transform;
            
            for (int i = 0; i < carControllers.Length; i++) {
                carControllers[i].SetActive (false);
            }
            // Kinematic again, so physics no longer moves the parked car, and the root's
            // MonoBehaviours are switched off.
            car.GetComponent<Rigidbody> ().isKinematic = true;
            MonoBehaviour[] carClasses = car.GetComponents<MonoBehaviour> ();
            foreach (MonoBehaviour item in carClasses) {
                item.enabled = false;
            }
            gm.player_Cam.GetComponent<Camera> ().enabled = true;
            gm.player_Cam.GetComponent<AudioListener> ().enabled = true;
        }
    }
    //Effects for Leaving/Entering Car
    IEnumerator EnterExit_Car_Transition (bool enter) {
        // The fade is set to 0.7 seconds and played. Waiting the same 0.7 seconds lets the swaps
        // happen while the screen is covered.
        if (enter) { //Driving
            gm.minimapCam.SetActive (false);
            uicontroller.FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration (0.7F);
            uicontroller.FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
            yield return new WaitForSeconds (0.7F);
            gm.minimapCam.SetActive (true);
            // Objects with an EasyTween are animated instead of toggled directly, so the tween
            // controls their visibility.
            foreach (GameObject item in enabledObjects_Enter) {
                if (item.GetComponent<EasyTween> () != null) {
                    item.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
                } else {
                    item.SetActive(true);
                }
            }
            foreach (GameObject item in disabledObjects_Enter) {
                if (item.GetComponent<EasyTween> () != null) {
                    item.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
                } else {
                    item.SetActive(false);
                }
                
            }
            // This second call on the fade panel pairs with the call made before the wait.
            uicontroller.FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
            // This is done before DriveMode deactivates the player, who then stays under the car
            // until the exit branch unparents them.
            gm.player.transform.parent = transform; //enable Player walking with car
            DriveMode (transform.root.gameObject, true);
            yield return new WaitForSeconds (0.7F);
            uicontroller.FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration (3);

        } else {
            // The exit branch mirrors the enter branch using the _Exit lists, and unparents the
            // player before DriveMode restores walking.
            gm.minimapCam.SetActive (false);
            uicontroller.FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration (0.7F);
            uicontroller.FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
            yield return new WaitForSeconds (0.7F);
            gm.minimapCam.SetActive (true);
            foreach (GameObject item in enabledObjects_Exit) {
                if (item.GetComponent<EasyTween> () != null) {// Check for effect first then activate
                    item.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
                } else {
                    item.SetActive(true);
                }
            }
            foreach (GameObject item in disabledObjects_Exit) {
                 if (item.GetComponent<EasyTween> () != null) {
                    item.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
                } else {
                    item.SetActive(false);
                }
            }
            uicontroller.FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
            gm.player.transform.parent = null;//unparent player so he can walk alone
            DriveMode (transform.root.gameObject, false);
            yield return new WaitForSeconds (0.7F);
            uicontroller.FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration (3);

        }

    }
}

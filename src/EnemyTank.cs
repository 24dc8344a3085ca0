/*
 * Patrols an enemy tank around looping waypoints. After the player enters its trigger, it
 * repeatedly drops explosions at a marker that trails the player. FixedUpdate moves the tank and
 * turns the StartAttack loop on or off by distance, with isFire recording whether the loop is
 * running. GetHit shuts everything down when health runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EnemyTank : MonoBehaviour {

    public Transform[] waypoints;
    public GameManager gm;

    public int waypointID;
    public float speed;
    public float sensitivity;
    public float turnSpeed;

    public bool isPlayerDetected;
    public bool isFire;

    public GameObject explosionPrefab;
    public GameObject target;
    public GameObject selfDestruction;

    public int health;
	void Start () {
    
    }

    void FixedUpdate () {

        if (waypointID == waypoints.GetLength (0)) { 
            waypointID = 0;
        }

        // Within 0.5 units the tank moves on to the next waypoint. Otherwise it turns part way
        // toward the waypoint by the sensitivity fraction and drives forward.
        if (Vector3.Distance (waypoints[waypointID].transform.position, transform.position) > 0.5f) {
                Vector3 relativePos = waypoints[waypointID].transform.position - transform.position;
                transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.LookRotation (relativePos), sensitivity);
                gameObject.transform.Translate (0, 0, speed * Time.deltaTime);
            } else {
                waypointID++;
            }

            if (isPlayerDetected) {
                // The marker closes 2% of the gap to a point 0.05 above the player each physics
                // step, so it trails a moving player.
                target.transform.position = Vector3.Lerp (target.transform.position, new Vector3 (gm.player.transform.position.x, gm.player.transform.position.y + 0.05f, gm.player.transform.position.z), 0.02f);
            }

            // The tank attacks only when the player is beyond 8 units. Closer in, the loop stops;
            // farther out, it restarts, and isFire blocks repeated starts.
            if (isPlayerDetected && Vector3.Distance (gm.player.transform.position, transform.position) < 8.0f && isFire) {
                StopCoroutine ("StartAttack");
                target.SetActive (false);
                isFire = false;
                Debug.Log ("Too Close to Tank");
            }

            if (isPlayerDetected && Vector3.Distance (gm.player.transform.position, transform.position) > 8.0f && !isFire) {
                StartCoroutine ("StartAttack");
                isFire = true;
                Debug.Log ("In Tank Range");
            }
        }

        void OnTriggerEnter (Collider col) {

            if (col.gameObject.CompareTag ("Player")) {
                StartCoroutine ("StartAttack");
                isFire = true;
            }
        }

        void OnTriggerExit (Collider col) {

            if (col.gameObject.CompareTag ("Player")) {
                StopCoroutine ("StartAttack");
                isPlayerDetected = false;
                target.SetActive (false);
            }
        }

        /// <summary>
        /// Shows the marker, waits 3 seconds, spawns the explosion at the marker's position and
        /// starts itself again. It repeats until stopped by name.
        /// </summary>
        public IEnumerator StartAttack () {
            isPlayerDetected = true;
            target.SetActive (true);

            yield return new WaitForSeconds (3.0F);
            Instantiate (explosionPrefab, target.transform.position, target.transform.rotation);
            StartCoroutine ("StartAttack");
        }

        public void GetHit () {
            health = health - 100;
            // Each hit costs 100, so a tank with 300 health falls on the third hit (200, 100, 0).
            if (health < 1) { //Tank Destroyed
                StopCoroutine ("StartAttack");
                isPlayerDetected = false;
                target.SetActive (false);
                isFire = false;
                speed = 0;
                transform.gameObject.GetComponent<Collider>().enabled = false;
                selfDestruction.SetActive (true);
            }
        }
    }

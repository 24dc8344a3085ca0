/*
 * Holds the state of one level: player and camera references, item and resource counts, kills, and
 * the UI text that mirrors them. Pickup and use methods change a count and refresh its UI,
 * disabling a button when the count reaches zero. Kills and mine pickups then call
 * CheckObjectives, which starts the delayed LevelComplete coroutine when a goal is met.
 * LevelComplete and LevelFailed freeze play before handing over to UIController.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using Invector;
using UnityEngine.UI;
using Invector.CharacterController;

public class GameManager : MonoBehaviour {

	public GameObject minimapCam;
    public vHUDController hud;
	public GameObject player;
    public GameObject player_Cam;
    public GameObject car_Cam;
    public GameObject[] carControllers;
    public UIController uicontroller;

	public int enemiesDefeated;
	public int levelEnemies;
	public float cashRequired;
	public float cashEarned; 

	public int first_Aid_Count;
	public int mine_Count;
	public int woodCount;
	public int woodRequired;
	public int foodCount;
	public int foodRequired;
	public int stoneCount;
	public int stoneRequired;
	public int resourcesCount; //ammunition and other war stuff
	public int resourcesRequired;
	public bool allKilledComplete;
	public GameObject directional_Light;
	public int graphicsQuality;

	void Start () {
		// Frees unused assets and forces a garbage collection when the level starts.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		// Graphics defaults to 1. Outside build index 10, a value of 0 turns shadows off, 1 makes
		// them soft, and any other value leaves the light unchanged.
		graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);
	
		if(SceneManager.GetActiveScene().buildIndex!=10){ //Device Specific
			if (graphicsQuality == 0) {

			directional_Light.GetComponent<Light> ().shadows = LightShadows.None;
			}else if(graphicsQuality == 1){
				directional_Light.GetComponent<Light> ().shadows = LightShadows.Soft;
			}
		}

	}
    /// <summary>
    /// Repeats until stopped: it waits 5 real-time seconds, flashes the ambient light white and
    /// grey twice in 0.1-second steps, then restarts itself, about 5.3 seconds per cycle.
    /// </summary>
    IEnumerator Thunder () {
        yield return new WaitForSecondsRealtime (5.0f);
        RenderSettings.ambientLight = Color.white;
        yield return new WaitForSecondsRealtime (0.1f);
        RenderSettings.ambientLight = Color.grey;
        yield return new WaitForSecondsRealtime (0.1f);
        RenderSettings.ambientLight = Color.white;
        yield return new WaitForSecondsRealtime (0.1f);
        RenderSettings.ambientLight = Color.grey;
        StartCoroutine ("Thunder");
    }

    #region FirstAidMethods

    public void Pick_FirstAid (int count) {
		first_Aid_Count += count;
		uicontroller.firstAidCount_UI.GetComponent<Text> ().text = first_Aid_Count.ToString ();
		// Any pickup makes the first-aid button usable again.
		uicontroller.firstAid_UI_Btn.GetComponent<Button> ().interactable = true;
	}

	public void Use_FirstAid () {
		if (first_Aid_Count > 0) {
			vCharacter _character = player.GetComponent<vCharacter> ();

			// A kit is used only when health differs from max. It clears the injury and adds 50
			// health, so 30 of 100 becomes 80.
			if (_character.currentHealth != _character.maxHealth) { //Player Damaged
				Debug.Log("HealthUsed");
				first_Aid_Count--;
				uicontroller.firstAidCount_UI.GetComponent<Text> ().text = first_Aid_Count.ToString ();
				SetInjury (false);
				if (_character.currentHealth < _character.maxHealth) {
					_character.currentHealth = _character.currentHealth + 50;
				}
				// The HUD refresh is delayed half a second through Invoke by method name.
				Invoke ("UpdateHealth", 0.5F);
				
				if (first_Aid_Count == 0) {
					uicontroller.firstAid_UI_Btn.GetComponent<Button> ().interactable = false;
				}
			}
		}
	}

	public void SetInjury (bool val) {
		// Normal state: the injured animator float is 0, movement is unrestricted except in build
		// index 1, the damage effect is hidden and combat buttons are shown.
		if (val == false) { //Normal State
			player.GetComponent<Animator> ().SetFloat ("injured", 0.0f);
			if (SceneManager.GetActiveScene ().buildIndex != 1) {
				player.GetComponent<vTopDownController> ().isWalkOnly = false;
			}
			uicontroller.damageEffect.GetComponent<EasyTween> ().enabled = false;
			uicontroller.damageEffect.SetActive (false);
			uicontroller.attackButton.SetActive (true);
			uicontroller.crouchButton.SetActive (true);
			uicontroller.nextWeapon.SetActive (true);
			uicontroller.walkButton.SetActive (true);
			uicontroller.SpecialAttack.SetActive (true);
		}
		// Injured state: the player is walk-only outside build index 1, crouch is cancelled, the
		// damage effect tween plays and combat buttons are hidden.
		if (val == true) { //Injured
			player.GetComponent<Animator> ().SetFloat ("injured", 1.0f);
			if (SceneManager.GetActiveScene ().buildIndex != 1) {
				player.GetComponent<vTopDownController> ().isWalkOnly = true;
			}
			player.GetComponent<vTopDownController> ().crouch = false;
			uicontroller.damageEffect.GetComponent<EasyTween> ().OpenCloseObjectAnimation();
			uicontroller.attackButton.SetActive (false);
			uicontroller.crouchButton.SetActive (false);
			uicontroller.nextWeapon.SetActive (false);
			uicontroller.walkButton.SetActive (false);
			uicontroller.SpecialAttack.SetActive (false);
		}
	}

	#endregion

	#region MinePickUpAndPlacement

	public void Mine_Pick (int count) {
		mine_Count += count;
		uicontroller.mineCount_UI.GetComponent<Text> ().text = mine_Count.ToString ();
		uicontroller.mine_Button.GetComponent<Button> ().interactable = true;
		// Mine pickups can complete the air strike level, so objectives are rechecked.
		CheckObjectives ();
	}

	public void Place_Mine () {
		if (mine_Count > 0) {
			GameObject mine = Instantiate (player.GetComponent<PlayerScript> ().minePrefab, player.transform.position, player.transform.rotation);
			// Mines placed by hand have their explosion damage marked as not an air strike.
			mine.GetComponent<MineExplosion> ().explosion.GetComponent<vObjectDamage> ().isAirstrike = false;
			// Moves the mine 0.2 up and 1.2 forward in its own space, which matches the player's
			// facing since it was spawned with the player's rotation.
			mine.transform.Translate (0, 0.2f, 1.2f);
			mine_Count--;
			uicontroller.mineCount_UI.GetComponent<Text> ().text = mine_Count.ToString ();
			if (mine_Count == 0) {
				uicontroller.mine_Button.GetComponent<Button> ().interactable = false;
			}
		}
	}

	#endregion

	#region Health/ResourceMethods

	public void UpdateHealth () {
		hud.UpdateHealthNew ();
	}

	public void AddWood (int count) {
		woodCount += count;
		uicontroller.woodCount_UI.GetComponent<Text> ().text = woodCount.ToString ();
	}

	public void RemoveWood (int count) {
		woodCount -= count;
		uicontroller.woodCount_UI.GetComponent<Text> ().text = woodCount.ToString ();
	}

	public void AddStone (int count) {
		stoneCount += count;
		uicontroller.stoneCount_UI.GetComponent<Text> ().text = stoneCount.ToString ();
	}

	public void RemoveStone (int count) {
		stoneCount -= count;
		uicontroller.stoneCount_UI.GetComponent<Text> ().text = stoneCount.ToString ();
	}

	public void AddFood (int count) {
		foodCount += count;
		uicontroller.foodCount_UI.GetComponent<Text> ().text = foodCount.ToString ();
	}

	public void AddResource (int count) {
		// Unlike the other counters, this one has no UI text to refresh.
		resourcesCount += count;
	}
	#endregion

	#region KillMethod
	public void EnemyKilled () {
		enemiesDefeated++;
		// Shown as kills over total, for example 3 / 10.
		uicontroller.people_text_UI.GetComponent<Text> ().text = enemiesDefeated + " / " + levelEnemies;
	      
		CheckObjectives ();
	}

	#endregion

	#region Objectives_LevelComplete

	public void CheckObjectives () {
		if (allKilledComplete) { //if true then All Enemies must be killed
			// Completion needs an exact match, such as 10 of 10 kills, and starts after a 2-second
			// delay.
			if (enemiesDefeated == levelEnemies) {
				StartCoroutine ("LevelComplete", 2);
			}
			// Holding exactly 10 mines on build index 5 completes the level after 1 second.
			if (mine_Count == 10 && SceneManager.GetActiveScene ().buildIndex == 5) { //Air Strike Level Check
				StartCoroutine ("LevelComplete", 1);
			}
		}
	}

	public IEnumerator LevelComplete (int delay) {
		// The delay uses scaled time and runs before any timeScale is changed below.
		yield return new WaitForSeconds (delay);

		// Only the player's motor timeScale is zeroed here. When no active Player-tagged object
		// exists, as while driving, global time is stopped and the vehicle controls are hidden.
		if (GameObject.FindGameObjectWithTag ("Player") != null) {
			GameObject.FindGameObjectWithTag ("Player").GetComponent<vThirdPersonMotor> ().timeScale = 0;
		} else {
			Time.timeScale = 0;
			uicontroller.vehicleControls.SetActive (false);
		}
		Debug.Log ("LevelCompleted");
		uicontroller.LevelComplete ();
	}

	/// <summary>
	/// Freezes play the same way as LevelComplete, but ends on the failure screen.
	/// </summary>
	public IEnumerator LevelFailed (int delay) {
		yield return new WaitForSeconds (delay);
		if (GameObject.FindGameObjectWithTag ("Player") != null) {
			GameObject.FindGameObjectWithTag ("Player").GetComponent<vThirdPersonMotor> ().timeScale = 0;
		} 
      else 
      {
         Time.timeScale = 0;
         uicontroller.vehicleControls.SetActive(false);
      }
		Debug.Log ("Level_Failed");
		uicontroller.LevelFailed ();
	}

	/// <summary>
	/// Starts LevelComplete by name, so callers only need a plain method call with a delay in
	/// seconds.
	/// </summary>
	public void LevelComplete_Direct (int delay) { //Level Complete when Destroy Self is Invoked instead of Air Strike
		StartCoroutine ("LevelComplete", delay);
	}



	#endregion


}

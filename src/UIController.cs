/*
 * Drives the level's UI flow. Start freezes time and plays a title and tutorial intro on real-time
 * waits. Pause, resume, completion, failure, restart and loading methods toggle panels through
 * EasyTween and set Time.timeScale. Completion records progress in PlayerPrefs under
 * LevelsUnlocked. The static isSteering flag chooses between steering and button car controls.
 * StoneMine and TreeHealth start and stop the health coroutines by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

    public GameObject controls;
	public GameObject InGameUI;
	
	public GameObject vehicleControls;
	public GameObject steerUI_Car;
	public GameObject buttonUI_Car;
	/// <summary>
	/// It is static, so it keeps its value across scene loads, and Start resets it to true for each
	/// level.
	/// </summary>
	public static bool isSteering= true;

	public GameObject LevelCompletePanel;
	public GameObject LevelFailedPanel;
	public GameObject PausePanel;

	public GameObject levelTitle;
    public GameObject Tutorial_Intro_Panel;
    public GameObject LevelEnd_Panel;

    public GameObject FadePanel;

    public GameObject woodCount_UI;
    public GameObject TreeHealth;
    public GameObject stoneCount_UI;
    public GameObject StoneHealth;
    public GameObject foodCount_UI;
    public GameObject firstAidCount_UI;
    public GameObject firstAid_UI_Btn;
    public GameObject mine_Button;
    public GameObject mineCount_UI;
    public GameObject people_text_UI;

    public GameObject EnterCarDoor_UI;
    public GameObject ExitCarDoor_UI;

    public AudioClip buttonPress;

    public GameObject loading;

    public GameObject damageEffect;

    public GameObject crouchButton;
    public GameObject walkButton;

    public GameObject attackButton;
    public GameObject nextWeapon;
    public GameObject SpecialAttack;

	// Use this for initialization
	void Start () {
        // Time stays frozen after the intro; in this class only ResumeGame sets it back to 1.
        Time.timeScale = 0f;
        isSteering = true;
        StartCoroutine("StartingIntro");
    }

    /// <summary>
    /// The title opens, then closes after 5 seconds. After 5 more, the fade and tutorial panels
    /// toggle. The waits are in real time, so they run while the scene is paused. Each
    /// OpenCloseObjectAnimation call flips the panel's state.
    /// </summary>
    public IEnumerator StartingIntro()
    {
        levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(5f);
        levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(5f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
	
	public void PauseGame()
	{
		controls.SetActive (false);
		Time.timeScale = 0f;

        // The null check keeps pausing working in scenes without a CarCamera.
        if (GameObject.Find("CarCamera") != null)
        {
            GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = false;
        }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation ();
        AlternateAdCall.CallInterstitialAd ("Pause");
	}

	public void ResumeGame()
	{
		controls.SetActive (true);
		Time.timeScale = 1f;

        if (GameObject.Find("CarCamera") != null)
        {
            GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = true;
        }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation ();
	}

	public void LevelComplete()
	{
		InGameUI.SetActive (false);
		LevelCompletePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation ();

		// Unlocks the next level only when the stored value is not already ahead. For example,
		// finishing scene 3 with 3 stored writes 4, while finishing scene 8 writes nothing.
		if(PlayerPrefs.GetInt("LevelsUnlocked")<= Application.loadedLevel) 
		{
			if(Application.loadedLevel < 8)
			{
				PlayerPrefs.SetInt("LevelsUnlocked", Application.loadedLevel+1);
			}
		}

		GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");
	}

	public void LevelFailed()
	{
		InGameUI.SetActive (false);
		LevelFailedPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation ();

        GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");
    }

	public void LoadNextLevel()
	{
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Scene 8 returns to scene 0 through GameFinishLoading after 8 seconds; any other scene
        // loads the next build index after 10 seconds.
        if (Application.loadedLevel == 8)
        {
            StartCoroutine("GameFinishLoading");
        }
        else
        {
            StartCoroutine("Loading");
        }
    }

    public IEnumerator Loading()
    {
        // Unscaled animation is needed because timeScale may be 0 here. The two toggles 1 second
        // apart cover the switch to the loading screen.
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");
        yield return new WaitForSecondsRealtime(10f);
        SceneManager.LoadScene(Application.loadedLevel + 1);
    }

    public IEnumerator GameFinishLoading()
    {
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");
        yield return new WaitForSecondsRealtime(8f);
        SceneManager.LoadScene(0);
    }

    public void Restart()
	{
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Reloads the current build index, so all scene state, including the intro, runs again.
        SceneManager.LoadScene(Application.loadedLevel);
	}

	public void GoToMainMenu()
	{
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        SceneManager.LoadScene(0);
    }

	public void ChangeDriveInput()
	{
		// Each call flips the flag and swaps which of the two car control panels is active.
		if(isSteering)
		{
			isSteering= false;
			steerUI_Car.SetActive (false);
			buttonUI_Car.SetActive (true);
		}else
		{
			isSteering = true;
			steerUI_Car.SetActive (true);
			buttonUI_Car.SetActive (false);
		}
	}

    public IEnumerator ShowTreeHealth(float val)
    {
        TreeHealth.SetActive(true);
        // Divides by 8, so a value of 4 fills half the image.
        TreeHealth.transform.FindChild("treeHealthSlider").GetComponent<Image>().fillAmount = val / 8f;
        // This is a scaled wait, so while paused the panel stays shown. Callers stop it by name
        // before restarting it, which keeps a single timer running.
        yield return new WaitForSeconds(5f);
        TreeHealth.SetActive(false);
    }

    public IEnumerator ShowStoneHealth(float val)
    {
        StoneHealth.SetActive(true);
        // Divides by 10, the value StoneMine resets to, so 5 hits from full leave a fill of 0.5.
        StoneHealth.transform.FindChild("stoneHealthSlider").GetComponent<Image>().fillAmount = val / 10f;
        yield return new WaitForSeconds(5f);
        StoneHealth.SetActive(false);
    }
}

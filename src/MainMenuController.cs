using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the main menu, level selection, settings and level loading; every button handler plays
/// Button_Sound through this object's AudioSource first.
/// </summary>
public class MainMenuController : MonoBehaviour
{

    /// <summary>
    /// Count of playable levels read from PlayerPrefs; must not exceed allLevels.Length or the
    /// unlock loop in Start runs past the array.
    /// </summary>
    public int LevelsUnlocked;
    public AudioClip Button_Sound;            //for button pressing (all buttons in the game)
    public GameObject[] MMItems;            //main menu game objects in an array 
    public GameObject MMPanel;              //main menu panel
    public GameObject[] LSItems;            //level selection gameobjects In an array
    public GameObject LSPanel;              //level selection panel
    public GameObject FadePanel;              //panel responsible for fade in and out effect
    public GameObject[] allLevels;                //all levels gameobjects in an array
    public GameObject loading;  //loading canvas
    public GameObject NG_Splash; //splash screen object
    public GameObject SettingsPanel; //options panel
    public Button lowQ, highQ; //settings buttons to change graphic quality
    public int graphicsQuality; //saved graphics quality
    #region //  Start
    private void OnEnable()
    {
        // Requests an interstitial each time this component is enabled, which happens before Start
        // on the first frame.
        AlternateAdCall.CallInterstitialAd("MainMenu");
    }
    private void Start()
    {
        // A level restarted from a paused state leaves timeScale at zero, and the WaitForSeconds
        // delays below would never finish without this reset.
        Time.timeScale = 1f;//make the timescale normal if levels is restarted, because restart levels freeze the time

        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);   //check number of unlocked levels, by default 1

        // Any stored value other than 0 or 1 matches neither branch, so neither quality button is
        // disabled.
        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);   //saved graphics quality, high by default
        if (graphicsQuality == 1)
        {
            HighQ();
        }
        else if (graphicsQuality == 0)
        {
            LowQ();
        }

        //Fade In - OUT panel
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        //All Main Menu items animations
        for (int i = 0; i < MMItems.Length; i++)
        {
            // Invoke takes the method name as a string, so renaming PlayAnim in PlayUIAnim breaks
            // this silently at runtime.
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }

        //unlock only those levels which are unlocked
        for (int i = 0; i < LevelsUnlocked; i++)
        {
            // Buttons start non-interactable in the scene; with LevelsUnlocked of 3 only
            // allLevels[0] to allLevels[2] are enabled.
            allLevels[i].GetComponent<Button>().interactable = true;
        }

    }
    #endregion

    #region// Buttons
    //When player presses MM Play Button
    public void PlayButton()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);   //play button sound
        // Coroutines started by name can be stopped by name, but the name must match the method
        // exactly.
        StartCoroutine("MMToLS");         //plays fade and all Main Menu buttons play anim then call next animation
        AlternateAdCall.CallInterstitialAd("LevelSelection");

    }

    /// <summary>
    /// Handler for map type buttons; val is passed to the coroutine named MSToLS.
    /// </summary>
    public void MapType(int val)
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);   //play button sound
        // Started by string name, so a method called MSToLS must exist on this component or
        // nothing runs.
        StartCoroutine("MSToLS", val);         //plays fade and all Main Menu buttons play anim then call next animation
    }
    //	Open the crossPromotion URL
    public void More()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);   //play button sound
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void Rate()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);   //play button sound
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.survivalgame");
    }

    public void PrivacyPolicy()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);   //play button sound
        Application.OpenURL("http://studio.example/privacy.html");
    }

    //	crossPromotion button, only plays the button sound
    public void VegasMafia()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);   //play button sound
    }

    //when player select a level, play fade and all level buttons disappear
    public IEnumerator MMToLS()
    {

        //All Main Menu items animations
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }

        //Fade In - OUT panel
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        //Load Level selection
        yield return new WaitForSeconds(1f);
        LSPanel.SetActive(true);
        // Level selection is shown before the main menu is hidden, so there is never a frame with
        // neither panel.
        MMPanel.SetActive(false);
        //Level selection items animations
        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }
        //Fade In - OUT panel
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    //if player press back from level selection
    public void BackToMM()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("MSToMM");
    }
    public void BackToMS()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        // Starts a coroutine named LSToMS, which must exist on this component.
        StartCoroutine("LSToMS");
    }
    /// <summary>
    /// Reverse of MMToLS: hides level selection items, fades, swaps back to the main menu after one
    /// second.
    /// </summary>
    public IEnumerator MSToMM()
    {
        //Level selection items animations
        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }
        //Fade In - OUT panel
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        //Load Main Menu button
        yield return new WaitForSeconds(1f);
        LSPanel.SetActive(false);
        MMPanel.SetActive(true);
        //All Main Menu items animations
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        //Fade In - OUT panel
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }




    //Load any level when player selects
    public void LoadLevel(int levelno)
    {
        StartCoroutine("LoadingLevel", levelno);
    }
    /// <summary>
    /// Fades out and in, shows the loading canvas with hints, then waits a fixed 15 seconds before
    /// loading.
    /// </summary>
    public IEnumerator LoadingLevel(int levelno)
    {
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        // The hints child must be named exactly "hints" and carry hintLoading, or Find returns
        // null and this throws.
        loading.transform.Find("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");

        yield return new WaitForSeconds(15f);
        // levelno is a build index, so the level order in Build Settings must match the level
        // buttons.
        SceneManager.LoadScene(levelno);
    }
    #endregion

    #region // Settings

    public void Settings()
    {
        SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void LowQ()
    {
        // Only the preference and button states change here; the saved value is read again on the
        // next Start.
        PlayerPrefs.SetInt("Graphics", 0); //set graphics to low
        // The active setting's button is disabled so it cannot be pressed twice.
        lowQ.interactable = false;
        highQ.interactable = true;
    }
    public void HighQ()
    {
        PlayerPrefs.SetInt("Graphics", 1);  //set graphics to high
        lowQ.interactable = true;
        highQ.interactable = false;
    }
    #endregion // Settings
}

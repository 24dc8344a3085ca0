/*
 * Plays the startup sequence: the fade runs at start and at 7, 8 and 12 seconds, the disclaimer
 * hides at 8, and at 14 the main menu shows and this object disables itself.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour {

    public GameObject Mainmenu;
    public GameObject fadePanel;
    public GameObject disclaimer;

	// Use this for initialization
	void Start () {
        StartCoroutine(IntroSequence()); 
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        // Set to 1 because the sequence uses scaled waits, which would stall at 0.
        Time.timeScale = 1;
    }

    IEnumerator IntroSequence()
    {
		yield return new WaitForSeconds (7);
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        yield return new WaitForSeconds(1);
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        disclaimer.SetActive(false);

        yield return new WaitForSeconds(4);
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        yield return new WaitForSeconds(2);
        Mainmenu.SetActive(true);
        
        gameObject.SetActive(false);
    }

}

/*
 * Types the story into a Text one character at a time, keeping the sibling Next button disabled
 * and the OK image hidden until it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class AutoType : MonoBehaviour {

	public Text txt;

	public string story;  

	void Start () {
		txt = GetComponent<Text>();
		txt.text = string.Empty;

		StartCoroutine("PlayText", story);

	}


	IEnumerator PlayText (string story) { //display text in a typewriter fashion

		txt.text = null;
		transform.parent.transform.FindChild("Next").GetComponent<Button>().interactable=false;
		transform.parent.transform.FindChild("OK").GetComponent<Image>().enabled = false;
		foreach(char c in story ){

			txt.text += c;

			// This wait uses real time, so typing continues while Time.timeScale is 0. A
			// 100-character story takes about 3 seconds.
			yield return new WaitForSecondsRealtime(0.03f);
		}
		transform.parent.transform.FindChild("Next").GetComponent<Button>().interactable=true;
		transform.parent.transform.FindChild("OK").GetComponent<Image>().enabled = true;
	}
}

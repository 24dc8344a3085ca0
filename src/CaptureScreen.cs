/*
 * Pressing K saves a screenshot at four times screen resolution, numbered by a PlayerPrefs counter
 * that persists across sessions.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour {
	
   private int num;

   void Start () {
      num = PlayerPrefs.GetInt ("Screenshot", 1);
   }

   void Update () {

      if (Input.GetKeyDown (KeyCode.K)) {
         Application.CaptureScreenshot ("Screenshot" + num++ + ".png", 4);
         PlayerPrefs.SetInt ("Screenshot", num);
      }

   }
}

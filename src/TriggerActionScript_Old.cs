/*
 * When an activator-tagged object enters, enableObjects are enabled or tweened and disableObjects
 * are disabled or tweened. On exit, both lists are reversed by plain SetActive. Tweened entries
 * can also zero the entering object's motor timeScale, stop its AirStrike coroutine and lock the
 * player's top-down movement. UpdatePointText moves a typed text sequence forward through
 * AutoType.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TriggerActionScript_Old : MonoBehaviour
{

    public GameObject PointUI;
    public string[] PointText;
    private int text_Index;

    /// <summary>
    /// Both flags are read only for entries that carry an EasyTween. Both act on the entering
    /// collider's object, which therefore needs the matching components.
    /// </summary>
    public bool stopTime;
    public bool stopAirstrike;

    public List<string> activatorTags = new List<string>();

    public GameObject[] enableObjects;
    public GameObject[] disableObjects;

    public UIController uicontroller;
    public GameManager gm;

    // Use this for initialization
    void Start()
    {
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void UpdatePointText()
    {
        uicontroller.GetComponent<AudioSource>().PlayOneShot(uicontroller.buttonPress);
        // Stopping by name first cancels typing in progress, so a press during typing does not
        // leave two typing coroutines running.
        PointUI.transform.FindChild("PointText").GetComponent<AutoType>().StopCoroutine("PlayText");
        if (text_Index < PointText.Length - 1)
        {
            text_Index++;
            PointUI.transform.FindChild("PointText").GetComponent<AutoType>().StartCoroutine("PlayText", PointText[text_Index]);

            if (text_Index == PointText.Length - 1)
            {
                PointUI.transform.FindChild("Next").gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(activatorTags.Contains(col.gameObject.tag))
        {
            foreach(GameObject enableObject in enableObjects)
            {
                if(enableObject.GetComponent<EasyTween>() != null)
                {
                    if (stopTime)
                    {
                        col.gameObject.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0f;
                    }
                    if (stopAirstrike)
                    {
                        col.gameObject.GetComponent<PlayerScript>().StopCoroutine("AirStrike");
                    }
                        enableObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                        gm.player.GetComponent<Invector.CharacterController.vTopDownController>().LockMovement = true;
                }
                else
                {
                    if (col.gameObject.CompareTag("PlayerCar"))
                    {
                        // For a PlayerCar, the exit-car button is pointed at the doorCollider
                        // child under the car's root before the object is shown.
                        uicontroller.ExitCarDoor_UI.GetComponent<CarDoorButton>().currentCar = col.transform.root.FindChild("doorCollider").gameObject;
                    }
                    enableObject.SetActive(true);
                }
            }
        }

        // The same tag check as above, so both lists are processed for exactly the same colliders.
        if(activatorTags.Contains(col.gameObject.tag))
        {
            foreach(GameObject disableObj in disableObjects)
            {
                if (disableObj.GetComponent<EasyTween>() != null)
                {
                    disableObj.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }
                else
                {
                    disableObj.SetActive(false);
                }
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            // Exit does not reverse tweens: it sets every listed object active or inactive
            // directly, whether or not it was tweened on entry.
            foreach (GameObject enableObject in enableObjects)
            {
                enableObject.SetActive(false);
            }

        }

        if (activatorTags.Contains(col.gameObject.tag))
        {
            foreach (GameObject disableObj in disableObjects)
            {
                disableObj.SetActive(true);
            }

        }
    }



}

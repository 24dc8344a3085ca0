/*
 * Runs configured actions when an object whose tag is in activatorTags enters or leaves this
 * trigger. On enter, a listed object with an EasyTween is animated and the player's motor
 * timeScale is set to 0, and its action entry is not read. Other objects are enabled or disabled
 * by the parallel action arrays. UpdatePointText moves a shown text list forward one entry per
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TriggerActionScript : MonoBehaviour
{
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Starts at 0, so the first entry counts as already shown, and the first call displays
    /// PointText[1].
    /// </summary>
    private int text_Index;

    public List<string> activatorTags = new List<string>();

    #region TriggerEnter
    public enum Action
    {
        Enable = 0,
        Disable = 1
    }
    /// <summary>
    /// Each index pairs with the same index in trtriggerEnterActionList, which must be at least as
    /// long unless every object has an EasyTween.
    /// </summary>
    public GameObject[] triggerEnterActionObjects;
    public Action[] trtriggerEnterActionList;
    public bool disableOnTriggerEnter;
    #endregion

    #region TriggerExit
    public GameObject[] triggerExitActionObjects;
    public Action[] trtriggerExitActionList;
    public bool disableOnTriggerExit;
    #endregion


    public GameManager gameManager;

    // Use this for initialization
    void Start()
    {
    }

    public void UpdatePointText()
    {
        gameManager.uicontroller.GetComponent<AudioSource>().PlayOneShot(gameManager.uicontroller.buttonPress);
        // Stops at the last entry. For example, with 3 texts, calls show index 1 and then 2 and
        // hide Next, and any further calls only play the click.
        if (text_Index < PointText.Length - 1)
        {
            text_Index++;
            PointUI.transform.FindChild("PointText").GetComponent<Text>().text = PointText[text_Index];

            if (text_Index == PointText.Length - 1)
            {
                PointUI.transform.FindChild("Next").gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            for (int i = 0; i < triggerEnterActionObjects.Length; i++)
            {
                if (triggerEnterActionObjects[i].GetComponent<EasyTween>() != null)
                {
                    gameManager.player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0f;
                    triggerEnterActionObjects[i].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                    Debug.Log(col.gameObject.name);
                }
                else
                if(trtriggerEnterActionList[i] == Action.Enable)
                {
                    triggerEnterActionObjects[i].SetActive(true);
                }
                else
                if(trtriggerEnterActionList[i] == Action.Disable)
                {
                    triggerEnterActionObjects[i].SetActive(false);
                }
            }

            // Deactivation comes after the loop, so every listed action still runs before the
            // trigger switches itself off.
            if(disableOnTriggerEnter)
            {
                gameObject.SetActive(false);
            }

        }

    }

    private void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            for (int i = 0; i < triggerExitActionObjects.Length; i++)
            {
                if (trtriggerExitActionList[i] == Action.Enable)
                {
                    triggerExitActionObjects[i].SetActive(true);
                }
                else
                if (trtriggerExitActionList[i] == Action.Disable)
                {
                    triggerExitActionObjects[i].SetActive(false);
                }
            }

            if (disableOnTriggerExit)
            {
                gameObject.SetActive(false);
            }
        }
    }

}

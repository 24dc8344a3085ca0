/*
 * Triggers this object's EasyTween open/close animation whenever PlayAnim is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUIAnim : MonoBehaviour {

	public float delay;

	void Start ()
	{
	
	}

	public void PlayAnim()
	{
		gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}
}

// Stand-in for the EasyTween UI tween asset, written for this project from the game's calls (not the
// asset's code). There is no renderer, so the tween shows and hides the object it sits on.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each OpenCloseObjectAnimation toggles the object: a hidden or closing object is shown at once, a
/// shown one is hidden when the duration has passed (1 s, scaled time unless set unscaled).
/// </summary>
public class EasyTween : MonoBehaviour
{
	/// <summary>How many times OpenCloseObjectAnimation ran.</summary>
	public int toggleCount;
	float duration = 1;
	bool unscaled;
	bool closing;

	public void SetAnimatioDuration(float duration)
	{
		this.duration = duration;
	}

	public void SetUnscaledTimeAnimation(bool unscaled)
	{
		this.unscaled = unscaled;
	}

	public void OpenCloseObjectAnimation()
	{
		toggleCount++;
		if (!gameObject.activeSelf || closing)
		{
			closing = false;
			StopCoroutine("Close");
			gameObject.SetActive(true);
		}
		else
		{
			closing = true;
			StartCoroutine("Close");
		}
	}

	IEnumerator Close()
	{
		if (unscaled) yield return new WaitForSecondsRealtime(duration);
		else yield return new WaitForSeconds(duration);
		closing = false;
		gameObject.SetActive(false);
	}
}

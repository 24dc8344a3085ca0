// Stand-in for the Invector third-person character controller asset, written for this project from
// the game's calls (not the asset's code): health, the motor's time scale, the top-down controller's
// movement and animation switches, object damage and the health HUD.
using UnityEngine;
using UnityEngine.UI;

/// <summary>The damage type that AnimalAttack declares.</summary>
public class Damage
{
}

namespace Invector
{
	public class vCharacter : MonoBehaviour
	{
		public float currentHealth = 100;
		public float maxHealth = 100;
	}

	public class vThirdPersonMotor : vCharacter
	{
		/// <summary>0 freezes the character.</summary>
		public float timeScale = 1;
	}

	/// <summary>Damages a character that enters its trigger.</summary>
	public class vObjectDamage : MonoBehaviour
	{
		public bool isAirstrike;
		public int damage = 10;

		void OnTriggerEnter(Collider col)
		{
			var character = col.GetComponent<vCharacter>();
			if (character) character.currentHealth -= damage;
		}
	}

	/// <summary>Shows the character's current health.</summary>
	public class vHUDController : MonoBehaviour
	{
		public vCharacter character;
		public Text healthText;

		public void UpdateHealthNew()
		{
			healthText.text = character.currentHealth.ToString();
		}
	}
}

namespace Invector.CharacterController
{
	/// <summary>
	/// The player's controller: moves the player from the host's movement axes, and each Set...Start
	/// and Set...End pair switches the matching Animator parameter on and off.
	/// </summary>
	public class vTopDownController : vThirdPersonMotor
	{
		public bool isWalkOnly;
		public bool crouch;
		public bool receiveLeftStickInput = true;
		public bool LockMovement;
		public float walkSpeed = 2;
		public float runSpeed = 5;

		void Update()
		{
			if (receiveLeftStickInput && !LockMovement && timeScale > 0 && currentHealth > 0)
			{
				float speed = isWalkOnly || crouch ? walkSpeed : runSpeed;
				transform.position += new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * (speed * Time.deltaTime);
			}
		}

		public void CustomDamage(int damage)
		{
			currentHealth -= damage;
		}

		void Switch(string parameter, bool on)
		{
			GetComponent<Animator>().SetBool(parameter, on);
		}

		public void SetFiringStart() { Switch("Firing", true); }
		public void SetFiringStop() { Switch("Firing", false); }
		public void SetKnockoutStart() { Switch("Knockout", true); }
		public void SetKnockoutEnd() { Switch("Knockout", false); }
		public void SetCounterKnockoutStart() { Switch("CounterKnockout", true); }
		public void SetCounterKnockoutEnd() { Switch("CounterKnockout", false); }
		public void SetCounterKnockout2Start() { Switch("CounterKnockout2", true); }
		public void SetCounterKnockout2End() { Switch("CounterKnockout2", false); }
		public void SetMelee1Start() { Switch("Melee1", true); }
		public void SetMelee1End() { Switch("Melee1", false); }
		public void SetMelee2Start() { Switch("Melee2", true); }
		public void SetMelee2End() { Switch("Melee2", false); }
		public void SetMelee3Start() { Switch("Melee3", true); }
		public void SetMelee3End() { Switch("Melee3", false); }
	}
}

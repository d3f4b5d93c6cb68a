using UnityEngine;

/// <summary>
/// The fighter car of one side, on the spinner's "Character" child beside its CarScript. It shows
/// the selected car, gives its punch and kick damage, and plays each attack: the car's animation
/// state with its item, the effects, and the damage to the other side's HP bar.
/// </summary>
public class CharacterHandler : MonoBehaviour
{
	/// <summary>
	/// The child car shown, such as "Character_01"; it holds the car sprite and its "Blast".
	/// </summary>
	public string SelectedCharacter;

	public string CharacterId
	{
		get { return SelectedCharacter; }
	}

	public float PunchDamage
	{
		get { return GPC.getPunchValue (SelectedCharacter); }
	}

	public float KickDamage
	{
		get { return GPC.getKickValue (SelectedCharacter); }
	}

	private SpinnerScript spinner
	{
		get { return transform.parent.GetComponent<SpinnerScript> (); }
	}

	/// <summary>
	/// Shows the car child with this id and hides the other "Character_" children.
	/// </summary>
	public void setCharacter (string characterId)
	{
		SelectedCharacter = characterId;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild (i);
			if (child.name.StartsWith ("Character_"))
				child.gameObject.SetActive (child.name == characterId);
		}
	}

	/// <summary>
	/// The attack's name (a GPC.CAnim member) is also the name of its item under the car's HitItem
	/// or ThrowItem, or on the drop item ("oil" picks one of the oil items there).
	/// </summary>
	public void playAnimation (GPC.CAnim anim, float damage)
	{
		CarScript car = GetComponent<CarScript> ();
		SpinnerScript target = spinner.opponentSpinner;
		string item = anim.ToString ();
		int dmg = (int)damage;
		Debug.Log (spinner.currentUser + " attacks: " + item + " " + damage);

		switch (anim)
		{
		case GPC.CAnim.FrontHit:
			car.playAnimation (CarScript.CarState.Hit, string.Empty, string.Empty, string.Empty, dmg);
			EyeCandyManager.Instance.playPowAnimation (1, Color.yellow, target);
			break;
		case GPC.CAnim.SideHit:
			car.playAnimation (CarScript.CarState.SideHit, string.Empty, string.Empty, string.Empty, dmg);
			EyeCandyManager.Instance.playPowAnimation (1, Color.yellow, target);
			break;
		case GPC.CAnim.Pistol:
			car.playAnimation (CarScript.CarState.FirePistol, string.Empty, string.Empty, string.Empty, dmg);
			break;
		case GPC.CAnim.Rifile:
			car.playAnimation (CarScript.CarState.FireMg, string.Empty, string.Empty, string.Empty, dmg);
			break;
		case GPC.CAnim.ShotGun:
			car.playAnimation (CarScript.CarState.FireShotGun, string.Empty, string.Empty, string.Empty, dmg);
			break;
		case GPC.CAnim.Rocket:
			car.playAnimation (CarScript.CarState.Rocket, string.Empty, string.Empty, string.Empty, dmg);
			break;
		case GPC.CAnim.Oil:
		case GPC.CAnim.Spikes:
			car.playAnimation (CarScript.CarState.DropItem, anim == GPC.CAnim.Oil ? "oil" : item, string.Empty, string.Empty, dmg);
			break;
		case GPC.CAnim.SlingShot:
		case GPC.CAnim.Stones:
			car.playAnimation (CarScript.CarState.Throw, string.Empty, string.Empty, item, dmg);
			EyeCandyManager.Instance.throwItem (item, spinner);
			break;
		default:
			// Hand items: stick, pliers, wrench, baseball bat, spray paint, knuckle, hammer, chain.
			car.playAnimation (CarScript.CarState.ItemHit, string.Empty, item, string.Empty, dmg);
			EyeCandyManager.Instance.playPowAnimation (2, Color.red, target);
			break;
		}
		target.hpBar.deductHp (damage);
	}
}

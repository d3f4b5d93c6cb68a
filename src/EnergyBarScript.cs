/*
 * Holds one fighter's energy, starting at zero out of the maximum passed to setEnergyBar.
 * fillEnergy caps the total at that maximum, while deductEnergy subtracts the amount as given.
 * After each change the bar's x scale tweens to current/max and the label is rewritten as
 * "current/max".
 */
using UnityEngine;

public class EnergyBarScript : MonoBehaviour {

	private const float BAR_TWEEN_TIME = 0.15f;
	public GameObject bar;
	public TextMesh txtVal;
	private float maxEnergy;
	private float currentEnergy;

	private bool isTweening;

	void Awake()
	{
	}

	public void setEnergyBar(float pMaxEnergy)
	{
		currentEnergy = 0;
		maxEnergy = pMaxEnergy;

		updateUI ();
	}

	public void fillEnergy(float pEnergy)
	{
		currentEnergy += pEnergy;

		//If overflow
		if(currentEnergy > maxEnergy)
		{
			// For example, max 100, current 90 and a fill of 20 end at 100.
			currentEnergy = maxEnergy;
		}

		updateUI ();
	}

	public void deductEnergy(float pEnergy)
	{
		currentEnergy -= pEnergy;

		updateUI ();
	}

	private void updateUI()
	{
		float progress = currentEnergy/maxEnergy;

		LeanTween.scaleX(bar, progress, BAR_TWEEN_TIME);

		txtVal.text = currentEnergy + "/" + maxEnergy;

	}

	public float Energy
	{
		get{ return currentEnergy;}
	}

	private void OnScaleFinished()
	{
		isTweening = false;
	}
}

using UnityEngine;

/// <summary>
/// Plays the fight's sound effects. One instance lives across scenes; a second one destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	void Awake ()
	{
		if (Instance != null && Instance != this)
		{
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// The clip is named by its sound, such as "Revolver" or "Brick"; there is no audio here, so it
	/// is logged.
	/// </summary>
	public void playattackSound (string clip)
	{
		Debug.Log ("Sound: " + clip);
	}
}

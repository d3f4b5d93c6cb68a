using UnityEngine;

/// <summary>
/// Pulses the uniform scale between 1 - limit and 1 + limit at intensity units per second.
/// </summary>
public class ScaleAnimation : MonoBehaviour 
{
	// Value to be altered
	private float sc = 0;
    /// <summary>
    /// The pulse starts by shrinking.
    /// </summary>
    private float offset = -1;

    // How fast the text gets animated
	public float intensity = 1;

    // How big a zoom effect is
	public float limit = 1;

	#region Unity native functions
	void Start () 
	{
		// Get current scale of the object, the object must be scaled
		// uniformly on both axes for this script to work properly
		sc = transform.localScale.x;
	}

	void Update () 
	{
		// Update the scale value
        sc = sc + offset * intensity * Time.deltaTime;

        // Clamp the limit
        if (sc > 1 + limit)
		{
			sc = 1 + limit;
            offset = -1;
        }
        else if (sc < 1 - limit)
		{
            sc = 1 - limit;
            offset = 1;
        }

        // Transform the scale of the label
        transform.localScale = new Vector3(sc, sc, 1);
	}

	/// <summary>
	/// Resets the scale to 1, not to the scale read in Start.
	/// </summary>
	void OnDisable()
	{
		// Stick to original scale
		transform.localScale = new Vector3(1, 1, 1);
	}
	#endregion
}

using UnityEngine;

/// <summary>
/// A pooled bullet flying along x. Its 2D trigger, tagged "Fire", makes the car it reaches play its
/// bullet hit and recycle it; a bullet that hits nothing recycles itself off screen.
/// </summary>
public class BulletScript : MonoBehaviour
{
	const float SPEED = 1200f;
	const float OUT_X = 1000f;

	private float dir;

	/// <summary>
	/// dir is 1 for the opponent's bullets and -1 for the player's.
	/// </summary>
	public void fire (float pDir)
	{
		dir = pDir;
	}

	void Update ()
	{
		transform.Translate (dir * SPEED * Time.deltaTime, 0, 0);
		if (Mathf.Abs (transform.position.x) > OUT_X)
			this.Recycle ();
	}
}

// Stands in for 2D Toolkit's sprites (tk2dSprite, tk2dSpriteAnimator, tk2dSpriteFromTexture): they keep names and values, nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	// The sprite's name in its collection (the art itself is a blank placeholder).
	[SerializeField] string spriteName = "";

	public Color color = Color.white;

	public void SetSprite (string spriteName)
	{
		this.spriteName = spriteName;
	}

	public override string HostInfo => "sprite " + spriteName;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	bool playing;

	// Plays the default clip.
	public void Play ()
	{
		playing = true;
	}

	public override string HostInfo => playing ? "animation playing" : null;
}

// Shows a texture through the Renderer on its object (its material's mainTexture).
public class tk2dSpriteFromTexture : MonoBehaviour
{
}

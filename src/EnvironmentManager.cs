using UnityEngine;
using System.Collections;

public class EnvironmentManager : MonoBehaviour
{

    // Array of environments
    public GameObject[] environments;

    // Reference for the finish line object
    public GameObject FinishLine;

    // Parallax scroll speed
    public float scrollSpeed;
    private float acceleration = 0.25f;

    // Current environment instance
    private GameObject currentEnvironment = null;

    // Initialize
    void Awake()
    {
        setEnvironment(GPC.Environment.Streets);
    }

    // Set environemnt
    private void setEnvironment(GPC.Environment env)
    {
        // The GPC.Environment value is used as an array index, so environments must be ordered to
        // match that enum.
        currentEnvironment = environments[(int)env];
        currentEnvironment.SetActive(true);
    }

    // Start parallax scrolling
    public void startParallax()
    {
        StartCoroutine("parallaxRoutine");
    }

    // Stop scrolling
    public void stopParallax()
    {
        StopCoroutine("parallaxRoutine");
    }

    // Parallaxing scroll
    private IEnumerator parallaxRoutine()
    {
        // Writing to sharedMaterial changes the asset used by every renderer that shares it, and
        // the offset stays after stopping.
        Renderer currentRenderer = currentEnvironment.renderer;
		
		Vector2 savedOffset = currentRenderer.sharedMaterial.GetTextureOffset("_MainTex");
		float x = 0;
		Vector2 offset = Vector2.zero;
		
		float currentScrollSpeed = 0;

        while (true)
		{
            // Speed rises by 0.25 per second up to scrollSpeed. The offset moves by the speed of
            // each frame, so the texture eases in.
            currentScrollSpeed += acceleration * Time.deltaTime;
            currentScrollSpeed = Mathf.Clamp(currentScrollSpeed, 0, scrollSpeed);

            // Repeat keeps the x offset in [0, 1). For example, 0.9 moved by 0.2 gives 0.1.
            x = Mathf.Repeat(x + currentScrollSpeed * Time.deltaTime, 1);
            offset = new Vector2(x, savedOffset.y);
            currentRenderer.sharedMaterial.SetTextureOffset("_MainTex", offset);

			// Return till next frame
			yield return null;
		}
	}
}

/*
 * Plays the match's visual effects from pooled prefabs. Awake publishes this component through the
 * static Instance property and creates the pools, and each play method spawns a prefab and starts
 * it. Pow and text bursts run in coroutines that spawn one effect per position index, pausing
 * between them. Effects for the opponent are mirrored across x = 0.
 */
using UnityEngine;
using System.Collections;

public class EyeCandyManager : MonoBehaviour {

    /// <summary>
    /// POW animation
    /// </summary>
    public PowAnimScript powPrefab;
    public Transform[] powTransforms;
    public int powPoolSize;
    public float powDelay;

    /// <summary>
    /// Text animation
    /// </summary>
    public TextEffectScript txtPrefab;
    public Transform[] txtTransforms;
    public int txtPoolSize;
    public float txtDelay;


    public ThrowItemScript throwItemPrefab;
	public Transform start,end;
	public int tiPoolSize;

	public DropItemScript dropItemPrefab;

	public BulletScript bulletPrefab;

	public HitEffectScript hitPrefab;

    /// <summary>
    /// Set in Awake, so callers must not read it before this component has woken.
    /// </summary>
    public static EyeCandyManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
		//Use pooling
        powPrefab.CreatePool(powPoolSize);
		dropItemPrefab.CreatePool (2);
		bulletPrefab.CreatePool (5);
		hitPrefab.CreatePool (5);
	}

    /// <summary>
    /// quantity bounds the index into powTransforms, so it must not exceed that array's length; the
    /// same holds for txtTransforms in playTextAnimation.
    /// </summary>
    public void playPowAnimation(int quantity, Color pColor, SpinnerScript spinner)
    {
        StartCoroutine(powRoutine(quantity, pColor, spinner));
    }

    IEnumerator powRoutine(int pQuantity, Color pColor, SpinnerScript spinner)
    {
        for (int i = 0; i < pQuantity; i++)
        {
            Vector3 pos = powTransforms[i].position;
            // Multiplying x by -1 puts the opponent's effect at the mirrored position.
            pos.x *= GPC.isOpponent(spinner) ? -1 : 1;

            PowAnimScript pow = powPrefab.Spawn(pos);
            pow.animate(pColor);

            yield return new WaitForSeconds(powDelay);
        }
    }

    public void playTextAnimation(string txt, int quantity, Color pColor, SpinnerScript spinner)
    {
        StartCoroutine(txtRoutine(txt, quantity, pColor, spinner));
    }

    IEnumerator txtRoutine(string txt, int pQuantity, Color pColor, SpinnerScript spinner)
    {
        for (int i = 0; i < pQuantity; i++)
        {
            Vector3 pos = txtTransforms[i].position;
            // The opponent's text is mirrored across x = 0, as the pow effects are.
            pos.x *= GPC.isOpponent(spinner) ? -1 : 1;

            TextEffectScript txtEffect = txtPrefab.Spawn(pos);
            txtEffect.animate(txt, pColor);

            yield return new WaitForSeconds(txtDelay);
        }
    }

	/// <summary>
	/// The item spawns at start either way. The local player's item flies from start to end with
	/// direction -1, and the opponent's flies from end to start with direction 1.
	/// </summary>
	public void throwItem(string itemId, SpinnerScript spinner)
	{
		ThrowItemScript item = throwItemPrefab.Spawn (start.position);

		if (!GPC.isOpponent(spinner)) {
            item.throwItem(itemId, start.position, end.position, -1);
		} else {
            item.throwItem(itemId, end.position, start.position, 1);
        }
	}

	public void dropItem(Vector3 pos, string itemId)
	{
		DropItemScript item = dropItemPrefab.Spawn(pos);

		item.drop (itemId);
	}

	public void fireBullet(Vector3 pos, float pDir)
	{
		BulletScript item = bulletPrefab.Spawn (pos);

		item.fire (pDir);
	}

	public void showBulletEffect(Vector3 pos, HitEffectScript.HitEff effect)
	{
		HitEffectScript item = hitPrefab.Spawn (pos);
	
		item.show (effect);
	}
}

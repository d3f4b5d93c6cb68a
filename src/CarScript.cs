/*
 * Drives one car's animations, effects and state in a race scene. Callers and trigger events pass
 * a CarState to playAnimation, which stores the drop, hit and throw item names and the damage,
 * builds a clip name from the tag prefix and the state, and sets currentState. Coroutines then
 * fire bullets, flash the opponent sprite, show the rocket blast or scroll the tracks, and the
 * complete and end callbacks return currentState to None. OnTriggerEnter2D reads currentState to
 * decide whether a collision starts a wobble or a bullet hit, so a car ignores new drops until its
 * state is back to None.
 */
using UnityEngine;
using System.Collections;

public class CarScript : MonoBehaviour
{
    // Car animation tags
    public enum AnimTag
    {
        User,
        Opponent
    }

    // Car hit animations
    // 4 different animations for variation
    const int TOTAL_HIT_ANIMATIONS = 4;

    // Car wobble animations
    // 3 different animations for variation
    const int TOTAL_WOBBLE_ANIMATIONS = 3;

    // Item infront of opponent
    const int TOTAL_INFRONT_ANIMATIONS = 1;

    //bullet Hit
    const int TOTAL_BULLETHIT_ANIMATIONS = 1;

    // Track object movement speed
    const int TRACK_SPEED = -600;

    // Track end position
    const float OUT_X = -200f;

    // CarState fire
    const float FIRE_RATE = 0.1f;
	
	// Machine Gun Bullets
	const int MG_BULLETS = 10;
	
	// Pistol Bullets
	const int PISTOL_BULLETS = 1;


    public enum CarState
    {
        Throw,
        None,
        SideHit,
        Hit,
        Wobble,
        FirePistol,
        FireMg,
        FireShotGun,
        Rocket,
        DropItem,
        Infront,
        BulletHit,
        RocketHit,
        NearTo,
        ItemHit,
    }

    /// <summary>
    /// Next hit clip number, cycling from 1 to TOTAL_HIT_ANIMATIONS, so consecutive Hit calls play
    /// clips 1, 2, 3, 4, then 1 again.
    /// </summary>
    int hitAnimationNo = 1;

    public ParticleSystem smokeParticle;

    // Reference for road track object
    public GameObject carTracks;

    // Rocket object
    public GameObject Rocket;

    // Machine gun particle prefab
    public ParticleSystem mgParticle;

    // Pistol particle prefab
    public ParticleSystem pistolParticle;

    public ParticleSystem ShotgunParticle;

    // Reference for random hit object
    public GameObject HitItem;
    public GameObject ThrowItem;

    // Reference for blast animation
    public tk2dSpriteAnimator Blast;

	/// <summary>
	/// Filled in Awake, so playAnimation must not run before Awake has cached it.
	/// </summary>
	private Animation animation = null;
    private SpinnerScript spinner = null;

    // Drop item id
    private string dropItemId = string.Empty;

    // Random item hit
    private string hitItem = string.Empty;

    //Random Item Throw
    private string throwItem = string.Empty;

    // damgae amount
    private int damageAmount = 0;


    // Reference for opponent
    public GameObject opponent = null;

    // Car state
    private CarState currentState = CarState.None;

    // Animation tag
    public AnimTag tag;
    #region Unity native functions
    void Awake()
    {
		animation = gameObject.GetComponent<Animation>();
    }
	#endregion
    //Animation tags
    #region
    public void OnStartCarAnim()
    {
        StartCoroutine("smokeRoutine");
    }

    /// <summary>
    /// Eases the smoke from start speed 100 down to 50, one unit every 0.05 s, so the 50 steps take
    /// about 2.5 s.
    /// </summary>
    IEnumerator smokeRoutine()
    {
        smokeParticle.startSpeed = 100;
        while (smokeParticle.startSpeed != 50)
        {
            yield return new WaitForSeconds(0.05f);
            smokeParticle.startSpeed--;
        }
    }

    void dummy()
    {
        playAnimation(CarState.Wobble, string.Empty, string.Empty, string.Empty, 0);
    }

    /// <summary>
    /// The coroutine is started by its name so that stopCartrack can end it with StopCoroutine and
    /// the same string.
    /// </summary>
    public void cartrack()
    {
        carTracks.SetActive(true);
        StartCoroutine("moveTracks");
    }

    public void stopCartrack()
    {
        carTracks.SetActive(false);
        StopCoroutine("moveTracks");
    }

    void dodgeCar()
    {
        playAnimation(CarState.FireMg, string.Empty, string.Empty, string.Empty, 0);
    }

    //Play all animations
    public void playAnimation(CarState anim, string pDropId, string pItemHit, string pThrowItem, int pDamage)
    {
        // Set drop ID
        dropItemId = pDropId;

        damageAmount = pDamage;

        // Set hit item
        hitItem = pItemHit;

        //Item to be throw
        throwItem = pThrowItem;

        bool emptyThrowItem = pThrowItem.Equals(string.Empty);

        // animState stays empty for the fire and Throw states, so the check after the switch plays
        // no clip for them.
        string animState = string.Empty;
        switch (anim)
        {
            case CarState.Hit:
                // Example: with tag Opponent and hitAnimationNo 3 the clip is OpponentHit3 and the
                // counter moves to 4; after 4 it wraps back to 1.
                animState = tag.ToString() + CarState.Hit.ToString() + hitAnimationNo;
                currentState = CarState.Hit;

                if (hitAnimationNo < TOTAL_HIT_ANIMATIONS)
                {
                    hitAnimationNo++;
                }
                else
                {
                    hitAnimationNo = 1;
                }
                break;

            case CarState.SideHit:
                // A side hit always plays hit clip 1 and leaves the cycle counter unchanged, but
                // it records Hit, so touching another car still makes that car wobble.
                animState = tag.ToString() + CarState.Hit.ToString() + "1";
                currentState = CarState.Hit;
                break;

            case CarState.Wobble:

                // Random.Range with int arguments excludes the upper bound, so 1 is added to pick
                // any of the 3 clips.
                animState = tag.ToString() + CarState.Wobble.ToString() + Random.Range(1, TOTAL_WOBBLE_ANIMATIONS + 1);
                currentState = CarState.Wobble;
                break;

            case CarState.FirePistol:
                // Play pistol particle
                pistolParticle.Play();
                SoundManager.Instance.playattackSound("Revolver");
                // The fire states build no clip name. The bullet coroutine returns the state to
                // None once all its shots are spawned, unless a newer state has begun.
                StartCoroutine(bulletRoutine(PISTOL_BULLETS));
                currentState = CarState.FirePistol;
                break;

            case CarState.FireMg:
                // Play MG particle
                mgParticle.Play();
                SoundManager.Instance.playattackSound("M4");

                StartCoroutine(bulletRoutine(MG_BULLETS));
                currentState = CarState.FireMg;
                break;

            case CarState.FireShotGun:
                // Play ShotGun particle
                ShotgunParticle.Play();
                SoundManager.Instance.playattackSound("ShotGun");
				
                // The shotgun fires MG_BULLETS shots and records FireMg, so the closing check in
                // bulletRoutine resets it to None just as it does after a machine gun burst.
                StartCoroutine(bulletRoutine(MG_BULLETS));
                currentState = CarState.FireMg;
                break;

            case CarState.DropItem:

                // Random.Range(1, 1) with equal int bounds returns 1, so the clip name always ends
                // in 1, as in UserInfront1.
                animState = tag.ToString() + CarState.Infront.ToString() + Random.Range(1, TOTAL_INFRONT_ANIMATIONS);
                currentState = CarState.DropItem;
                break;

            case CarState.BulletHit:

                // With TOTAL_BULLETHIT_ANIMATIONS at 1 this is always clip 1, as in
                // OpponentBulletHit1.
                animState = tag.ToString() + CarState.BulletHit.ToString() + Random.Range(1, TOTAL_BULLETHIT_ANIMATIONS);
                currentState = CarState.BulletHit;
                break;

            case CarState.ItemHit:

                // Recording NearTo means Drop and Fire triggers are ignored until a callback sets
                // the state back to None.
                animState = tag.ToString() + CarState.NearTo.ToString();
                currentState = CarState.NearTo;
                break;
            case CarState.Rocket:
                // Plays the tag-prefixed clip, such as UserRocket, and also records NearTo.
                animState = tag.ToString() + "Rocket";
                currentState = CarState.NearTo;
                break;

            case CarState.Throw:
                // Throw sets no clip name and leaves currentState as it was; the ThrowItem object
                // plays its own animation instead.
                ThrowItemAnimation();
                break;
        }
        // Fire states are left out by name because their effect is the particle and the bullets;
        // any state with an empty animState is skipped too.
        if (!anim.ToString().Contains("Fire") && !animState.Equals(string.Empty))
		{
            animation.Play(animState);
		}
    }
    #endregion
    //**************************  UI animations   ************************//

    #region
    
    void ThrowItemAnimation()
    {
        Animation AnimObj = ThrowItem.GetComponent<Animation>();
        // throwItem must name a child of ThrowItem, and that child is the one shown during the
        // throw.
        ThrowItem.transform.Find(throwItem).gameObject.SetActive(true);
        AnimObj.Play();
		// removeThrowItem runs for about 1.5 s: a 0.5 s wait, then five 0.2 s steps that flash the
		// opponent sprite red three times.
		StartCoroutine("removeThrowItem");
    }
	
	IEnumerator removeThrowItem()
	{
		string item = throwItem;
		yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.playattackSound("Brick");
        CharacterHandler opponentCharacter = opponent.GetComponent<CharacterHandler>();
        // The flashed sprite is the opponent child named by its CharacterHandler's
        // SelectedCharacter, so opponent must be set and must carry that component.
        tk2dSprite sprite = opponent.transform.Find(opponentCharacter.SelectedCharacter).gameObject.GetComponent<tk2dSprite>();
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
		// The item shown at the start is hidden, even if playAnimation changed throwItem meanwhile.
		ThrowItem.transform.Find(item).gameObject.SetActive(false);
	}
	
    /// <summary>
    /// Plays the tag-specific RocketFire clip, such as OpponentRocketFire; hideRocket hides the
    /// rocket again after about 0.6 s.
    /// </summary>
    void FireRocket()
    {
        Rocket.SetActive(true);
        SoundManager.Instance.playattackSound("RocketLaunch");
        Animation AnimObj = Rocket.GetComponent<Animation>();
        AnimObj.Play(tag.ToString() + "RocketFire");
        StartCoroutine("hideRocket");
    }
	
	IEnumerator hideRocket()
	{
        CharacterHandler opponentCharacter = opponent.GetComponent<CharacterHandler>();
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.playattackSound("Dynamite");
        // The blast is the Blast child under the opponent's selected character; the local declared
        // below shadows the Blast field of the same name.
        GameObject BlastObj = opponent.transform.Find(opponentCharacter.SelectedCharacter).transform.Find("Blast").gameObject;

        BlastObj.SetActive(true);


        tk2dSpriteAnimator Blast = BlastObj.GetComponent<tk2dSpriteAnimator>();
        Blast.Play();

        // The blast stays visible for FIRE_RATE, 0.1 s, before both it and the rocket are hidden.
        yield return new WaitForSeconds(FIRE_RATE);
        BlastObj.SetActive(false);
        Rocket.SetActive(false);
    }
    
    #endregion
    //**************************  Animation states End   ********************//

    #region
    // Hit complete callback
    public void OnHitComplete()
    {
        // Returning to None lets Drop and Fire triggers act on this car again and ends its power
        // to make touched cars wobble.
        currentState = CarState.None;
    }

    // Wobble complete callback
    public void OnWobbleComplete()
    {
        // Also stops the track scroll that cartrack started.
        stopCartrack();
        currentState = CarState.None;
    }

    // Infornt opponent complete callback
    public void OnInfrontOfOpponentComplete()
    {
        // Drop item
        EyeCandyManager.Instance.dropItem(new Vector3(transform.position.x, transform.position.y, -3), dropItemId);
    }

    // Car drop end callback
    public void OnDropEnd()
    {
        currentState = CarState.None;
    }

    // Bullet hit end callback
    public void OnBulletHitEnd()
    {
        currentState = CarState.None;
    }

    public void OnHandItemHit()
    {
        // ItemHit blocks Drop and Fire triggers until OnHandItemEnd sets None, and hitItem must
        // name a child of HitItem for the item to be shown.
        currentState = CarState.ItemHit;
        Animation AnimObj = HitItem.GetComponent<Animation>();
        HitItem.transform.Find(hitItem).gameObject.SetActive(true);
        AnimObj.Play();
        StartCoroutine("removeHitItem");

    }

    IEnumerator removeHitItem()
    {
        // The local copy keeps the child to hide, even if a later playAnimation replaces hitItem
        // during the waits; unlike the throw, the sound plays before the first wait.
        string item = hitItem;
        SoundManager.Instance.playattackSound("Brick");
        yield return new WaitForSeconds(0.5f);

        CharacterHandler opponentCharacter = opponent.GetComponent<CharacterHandler>();
        tk2dSprite sprite = opponent.transform.Find(opponentCharacter.SelectedCharacter).gameObject.GetComponent<tk2dSprite>();
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
        HitItem.transform.Find(item).gameObject.SetActive(false);
    }

    public void OnHandItemEnd()
    {
        currentState = CarState.None;
    }

    #endregion

    #region Unity native functions

    // Trigger event
    void OnTriggerEnter2D(Collider2D other)
    {
		// Another car collided while hitting, make it wobble
        if (other.tag.Equals(GPC.TriggerItems.Character.ToString()))
        {
            // Only a car in its Hit state pushes the other car into a wobble, and the other car
            // plays it whatever its own state is.
            if (currentState == CarState.Hit)
            {
                CarScript carController = other.GetComponent<CarScript>();
                carController.playAnimation(CarState.Wobble, string.Empty, string.Empty, string.Empty, 0);
                SoundManager.Instance.playattackSound("Brick");
                SoundManager.Instance.playattackSound("Skid");
            }
        }

        // Throw a drop item, Show wobble
        else if (other.tag.Equals(GPC.TriggerItems.Drop.ToString()))
        {
            // A drop wobbles only an idle car, so a car that is already wobbling or hit ignores
            // further drops.
            if (currentState == CarState.None)
            {
                playAnimation(CarState.Wobble, string.Empty, string.Empty, string.Empty, 0);
            }
        }
        // Fire bullet, Show hit
        else if (other.tag.Equals(GPC.TriggerItems.Fire.ToString()))
        {
            // BulletHit is accepted as well, so each new bullet restarts the bullet hit clip; a
            // bullet is recycled only when it is handled here.
            if (currentState == CarState.None || currentState == CarState.BulletHit)
            {
                playAnimation(CarState.BulletHit, string.Empty, string.Empty, string.Empty, 0);
                 
                EyeCandyManager.Instance.showBulletEffect(new Vector3(other.transform.position.x, other.transform.position.y, -10), HitEffectScript.HitEff.PistolMg);
                other.Recycle();
            }
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Scrolls the tracks left at 600 units per second and snaps them back to 0 once x reaches
    /// -200, looping until stopCartrack ends it. At 60 frames per second that is 10 units a frame
    /// and a reset every 20 frames.
    /// </summary>
    private IEnumerator moveTracks()
    {
        Transform tracksTransform = carTracks.transform;
        tracksTransform.gameObject.SetActive(true);

        while (true)
        {
            tracksTransform.Translate(TRACK_SPEED * Time.deltaTime, 0, 0);

            if (tracksTransform.localPosition.x <= OUT_X)
            {
                tracksTransform.localPosition = Vector3.zero;
            }

            yield return null;
        }
    }

    // Instantiate bullets in ascending order of time
    private IEnumerator bulletRoutine(int fireCount)
    {
        // Each shot is spawned before its 0.1 s wait, so a 10-shot burst spawns its last bullet at
        // about 0.9 s and resets the state at about 1 s.
        int counter = 0;
        while (counter < fireCount)
        {
            counter++;

            // The sign passed to fireBullet is 1 for the Opponent tag and -1 for the User tag.
            EyeCandyManager.Instance.fireBullet(new Vector3(transform.position.x, transform.position.y, -3), (tag == AnimTag.Opponent ? 1 : -1));
            yield return new WaitForSeconds(FIRE_RATE);
        }

        if (currentState == CarState.FirePistol || currentState == CarState.FireMg)
        {
            currentState = CarState.None;
        }
    }
    #endregion
}

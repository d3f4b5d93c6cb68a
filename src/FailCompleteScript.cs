/*
 * Shows the end-of-match dialog. showFailComplete counts the play, pops the panel in with a tween,
 * picks the win or lose dialog, sound and analytics events, requests an interstitial ad and fills
 * the wins and coins text. When the tween ends, OnTweenComplete may open a one-time weapon offer
 * or, failing that, a pending level-up screen. It also marks the gameplay tutorial done and
 * refreshes the level bar. Continue resets the match state and loads the main menu.
 */
using UnityEngine;


public class FailCompleteScript : MonoBehaviour {

	private const float ANIM_TIME = 0.5f;

	public tk2dUIItem btnContinue,btnShare;
	public GameObject components;
	public GameObject winDialog, loseDialog;
	public AudioSource winSound,failSound;

	public TextMesh txtWin, txtPos, txtCoins;
    public OneTimeOfferScript oneTimeOffer;
    public GenericMenus.GM_UILevelUpScreenController levelUpScreen;
    public GenericMenus.GM_UITopBarController topBar;

	private bool tweenComplete;

	/// <summary>
	/// userLost names the losing side, so a Local value shows the lose dialog and logs a failure
	/// for the current XP level.
	/// </summary>
	public void showFailComplete(GPC.User userLost)
	{
		//Reset scale first
		components.transform.localScale = Vector3.zero;

		gameObject.SetActive (true);

        GPC.PlayCount++;

        Debug.Log("********* PLAYCOUNT ***********\t" + GPC.PlayCount);
        topBar.UpdateCash();

		// Scaling from zero to one with easeOutBack gives the pop-in; the follow-up screens wait
		// for OnTweenComplete.
		LeanTween.scale (components, Vector3.one, ANIM_TIME).setEase (LeanTweenType.easeOutBack).setOnComplete (OnTweenComplete);
			
		if (userLost == GPC.User.Local)
		{
			loseDialog.SetActive(true);
			Methods.playSound (failSound);
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "YouLose","EquipWeaponsDialogue");
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "YouLose");

			GAEventLogger.LogDesignEvent("Level"+PreferenceManager.getXP_LEVEL()+":Fail");
		}
		else
		{
			winDialog.SetActive(true);
			Methods.playSound (winSound);
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "YouWin","EquipWeaponsDialogue");
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "YouWin");

			GAEventLogger.LogDesignEvent("Level"+PreferenceManager.getXP_LEVEL()+":Success");
		}

        AdManager.ShowAdmonInterstitial();

		// The position field is always shown as N/A.
		setValues (Constants.CachedServerData_GangBO.warwons.ToString (), "N/A", Constants.getPlayerCoins ().ToString ());
	}

	private void OnTweenComplete()
	{
        tweenComplete = true;

        GenericMenus.GM_UIConstants.UserLevelInfo levelInfo = GenericMenus.GM_UIConstants.getUserLevelInfo();
        bool bought = false;
        if (Constants.discountedWeaponInfo != null)
        {
            bought = Constants.getIsItemUnLocked(Constants.discountedWeaponInfo.name);
        }

        Debug.Log("***OneTimeOffer***");
        Debug.Log("bought " + bought);
        Debug.Log("PreferenceManager.getIsPromoShown() " + PreferenceManager.getIsPromoShown());
        Debug.Log("PreferenceManager.getGameTutorialShowin () " + PreferenceManager.getGameTutorialShowin());
        Debug.Log("Constants.shouldShowPromoWeapon " + Constants.shouldShowPromoWeapon);
        Debug.Log(" GPC.PlayCount " + GPC.PlayCount);
        Debug.Log("Constants.PROMO_OFFER_SHOW_LEVEL " + Constants.PROMO_OFFER_SHOW_LEVEL);
        Debug.Log("GPC.PlayCount >= Constants.PROMO_OFFER_SHOW_LEVEL " + (GPC.PlayCount >= Constants.PROMO_OFFER_SHOW_LEVEL));
        Debug.Log("!bought && !PreferenceManager.getIsPromoShown() && PreferenceManager.getGameTutorialShowin ()  && Constants.shouldShowPromoWeapon && GPC.PlayCount >= Constants.PROMO_OFFER_SHOW_LEVEL " + (!bought && !PreferenceManager.getIsPromoShown() && PreferenceManager.getGameTutorialShowin () && Constants.shouldShowPromoWeapon && GPC.PlayCount >= Constants.PROMO_OFFER_SHOW_LEVEL));
        // The offer needs all five: weapon not bought, offer not yet shown, tutorial done, the
        // offer flag set, and at least PROMO_OFFER_SHOW_LEVEL plays. It then clears its own flags
        // so it appears only once. A level-up screen is shown only when the offer is not.
        if (!bought && !PreferenceManager.getIsPromoShown() && PreferenceManager.getGameTutorialShowin () && Constants.shouldShowPromoWeapon && GPC.PlayCount >= Constants.PROMO_OFFER_SHOW_LEVEL)
        {
            Constants.isAtOneTimeOffer = true;
            PreferenceManager.setIsPromoShown();
            Constants.shouldShowPromoWeapon = false;
            oneTimeOffer.showOneTimeOffer();
            
        }
        else if (Constants.ShouldShowLevelUp)
        {
            Constants.ShouldShowLevelUp = false;
            levelUpScreen.Show(levelInfo.USER_LEVEL, 2);

            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "level" + levelInfo.USER_LEVEL + "Success", "EquipWeaponsDialogue");
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "level" + levelInfo.USER_LEVEL + "Success");
        }
		
		// The first match to end before the tutorial is marked shown logs the tutorial win and
		// marks it shown, whatever the result; after that, is2ndWin is set once.
		if(!PreferenceManager.getGameTutorialShowin ())
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow,"Youwin");
			PreferenceManager.setGameTutorialShown();
		}
        else if (!PreferenceManager.is2ndWin)
        {
            PreferenceManager.is2ndWin = true;
        }

        // The fill is the XP progress within the current level: with min 100, max 300 and current
        // 150 it is 50/200 = 0.25. The float cast keeps the division fractional for whole-number
        // XP values.
        topBar.UpdateLevelUI(levelInfo.USER_LEVEL, (float)(levelInfo.USER_LEVEL_CURRENT_XP - levelInfo.USER_LEVEL_MIN_XP)/(levelInfo.USER_LEVEL_MAX_XP - levelInfo.USER_LEVEL_MIN_XP));

        AdManager.ShowPHContent("level_complete");

	}

	void OnEnable()
	{
		btnContinue.OnClick += OnContinueClicked;
	}

	void OnDisable()
	{
		btnContinue.OnClick -= OnContinueClicked;
	}

	private void OnContinueClicked()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow,"Continue","EquipWeaponsDialogue");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Continue");
		
		// Clears the match state and flags the return from gameplay before the main menu scene
		// loads.
		GPC.reset ();
		Constants.isComingFromGameplay = true;
        Application.LoadLevel(GPC.SceneName.MainMenu.ToString());
	}

	private void setValues(string pWins, string pPos, string pCoins)
	{
		txtWin.text = pWins;		
		
		txtPos.text = pPos;
		txtCoins.text = pCoins;
	}


	void Update()
	{

	}

}

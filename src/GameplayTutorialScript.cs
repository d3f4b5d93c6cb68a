/*
 * Runs a scripted gameplay tutorial as a chain of pop-ups. showTutorial grows the intro screen in,
 * and introContinue starts the finish-line animation, parallax and both characters, then prompts a
 * spin. The punch, kick, baseball and complete screens pop up with a pulsing button and arrow.
 * Click handlers, wired in OnEnable, hide their screen and, for punch and kick, re-show the spin
 * prompt after 1.5 seconds with new text. Most steps append an event to
 * GAEventLogger.GameplayTutorialFlow.
 */
using UnityEngine;
using System;
using GameEnums;
public class GameplayTutorialScript : MonoBehaviour
{
    public EnvironmentManager environment;
    public SlotsGameplayScript gameplayScript;
	public tk2dUIItem btnSpin;
    public tk2dUIItem btnPunch;
    public tk2dUIItem btnKick;
    public tk2dUIItem btnBaseball;
	public GameObject introScreen,spinArrow,punchScreen,punchArrow,kickScreen,kickArrow, bballScreen,bballArrow;
	public GameObject spinDialog;
	public TextMesh txtSpinHeading,txtSpinMessage;
	public GameObject completeScreen;
    public GameObject user, opponent;
    private Animation animation;
    private Animation userAnim, opponentAnim;



    // Use this for initialization
	void Start ()
	{
        // Both animations are stopped here so the characters stay still until introContinue plays
        // them.
        userAnim = user.GetComponent<Animation>();
        opponentAnim = opponent.GetComponent<Animation>();

        userAnim.Stop();
        opponentAnim.Stop();

  
    }
    void OnEnable()
	{
        // Handlers are added here and removed in OnDisable, so disabling and re-enabling never
        // subscribes a handler twice.
        btnSpin.OnClick += OnSpinClicked;
        btnPunch.OnClick += OnPunchClicked;
        btnKick.OnClick += OnKickClicked;
        btnBaseball.OnClick += OnAttackItemBballClicked;
	}
	
	void OnDisable() 
	{
        btnSpin.OnClick -= OnSpinClicked;
        btnPunch.OnClick -= OnPunchClicked;
        btnKick.OnClick -= OnKickClicked;
        btnBaseball.OnClick -= OnAttackItemBballClicked;
	}
	
    public void showTutorial()
	{
        GAEventLogger.ResetEventFlow(ref GAEventLogger.GameplayTutorialFlow);

        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "TutorialStart");
        
		// Starting from zero scale lets the tween grow the intro to full size after a 0.5 s delay,
		// with an ease-out-back overshoot.
		introScreen.transform.localScale = Vector3.zero;
		introScreen.SetActive(true);
		LeanTween.scale( introScreen,Vector3.one,0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);

    }
    public void introContinue()
    {

        // The child is looked up by the name finishLine; if no such child exists, Find returns
        // null and this line throws.
        Animation anim = environment.transform.Find("finishLine").gameObject.GetComponent<Animation>();
        anim.Play("FinishLine");

        environment.startParallax();
        introScreen.SetActive(false);

        userAnim.Play();
        opponentAnim.Play();

        setSpinDetail("Spin","Let the spinning begin!");
		showSpinArrow();
    }
    public void showPunchScreen()
	{
		// Zeroing the scale first lets scalePopUp grow the screen in; the button pulses to 1.75
		// until cancelAnimAndResetScale stops it on click.
		punchScreen.transform.localScale = Vector3.zero;
		punchScreen.SetActive(true);
		punchArrow.SetActive(true);
		
		Methods.scalePopUp(punchScreen, 1, 0.25f, null);
		Methods.scaleUpDownContinuous(btnPunch.gameObject,1.75f,0.25f,null);
		Methods.scaleUpDownContinuous(punchArrow,1.2f,0.25f,null);  
	}
	public void showKickScreen()
	{
		kickScreen.transform.localScale = Vector3.zero;
		kickScreen.SetActive(true);
		kickArrow.SetActive(true);
		
		Methods.scalePopUp(kickScreen, 1, 0.25f, null);
		Methods.scaleUpDownContinuous(btnKick.gameObject,1.75f,0.25f,null);
		Methods.scaleUpDownContinuous(kickArrow,1.2f,0.25f,null);
		
	}
    public void showBaseballScreen()
    {
        // The Contains check logs FinishHim only once, however often this screen is shown.
        if (GAEventLogger.GameplayTutorialFlow.Contains("FinishHim") == false)
        {
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "FinishHim");
        }

        bballScreen.transform.localScale = Vector3.zero;
        bballScreen.SetActive(true);
        bballArrow.SetActive(true);

        Methods.scalePopUp(bballScreen, 1, 0.25f, null);
        Methods.scaleUpDownContinuous(btnBaseball.gameObject, 1.75f, 0.25f, null);
        Methods.scaleUpDownContinuous(bballArrow, 1.2f, 0.25f, null);
    }


    public void OnSpinClicked()
	{
        // The counter is bumped before logging, so a counter of 2 logs Spin3.
        GPC.TUTORIAL_STEP_NUMBER++;
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "Spin" + GPC.TUTORIAL_STEP_NUMBER);
        // Cancelling the pulse before resetting the scale to one means the arrow is not left
        // mid-size the next time it is activated.
        LeanTween.cancel(spinArrow);
		spinArrow.transform.localScale = Vector3.one;
		spinArrow.SetActive(false);
		
        spinDialog.SetActive(false);
    }
    public void OnPunchClicked()
	{
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "PunchAttack");
        punchScreen.SetActive(false);
		punchArrow.SetActive(false);
		cancelAnimAndResetScale(btnPunch.gameObject);
		
		setSpinDetail("Spin","Let's spin it again!!");
        // Invoke finds showSpinArrow by its name string, so renaming that method would stop this
        // prompt from appearing.
        Invoke("showSpinArrow", 1.5f);
	}
	public void OnKickClicked()
	{
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "KickAttack");
        kickScreen.SetActive(false);
		kickArrow.SetActive(false);
		cancelAnimAndResetScale(btnKick.gameObject);
		
		setSpinDetail("Spin","One more time!");
        Invoke("showSpinArrow", 1.5f);
	}
    /// <summary>
    /// Unlike punch and kick, this handler logs nothing and schedules no new spin prompt.
    /// </summary>
    public void OnAttackItemBballClicked()
    {
        bballScreen.SetActive(false);
        bballArrow.SetActive(false);
        cancelAnimAndResetScale(btnBaseball.gameObject);
    }
	public void showSpinArrow()
	{
		gameplayScript.tutorialSpinEnable();
		
		spinDialog.transform.localScale = Vector3.zero;
		// spinPopUpComplete is given as the callback, so the arrow is shown and pulsed only after
		// the dialog pop-up.
		Methods.scalePopUp(spinDialog, 1, 0.25f, spinPopUpComplete);
		spinDialog.SetActive(true);
	}
	void spinPopUpComplete()
	{
		spinArrow.SetActive(true);
		Methods.scaleUpDownContinuous(spinArrow,1.2f,0.25f,null);  
	}
	
	void setSpinDetail(string pHeading, string pMsg)
	{
		txtSpinHeading.text = pHeading;
		txtSpinMessage.text = pMsg;
	}
	
	void cancelAnimAndResetScale(GameObject go)
	{
		LeanTween.cancel(go);
		go.transform.localScale = Vector3.one;
	}


	public void showTutorialComplete()
	{
        completeScreen.transform.localScale = Vector3.zero;
		completeScreen.SetActive(true);

        spinArrow.SetActive(false);
	
		Methods.scalePopUp(completeScreen, 1, 0.25f, null);
	}
	
	void OnTutorialCompleteContinue()
	{
		completeScreen.SetActive(false);
		gameplayScript.showNextScreen();
	}
    
}

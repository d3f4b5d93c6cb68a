/*
 * Tracks one spinner's hit points and defense. Damage is absorbed by defense first, the rest comes
 * off health, and a death is reported through a static event. For the local player outside debug
 * mode, each hit also pushes the health fraction to HealthManager. Every change calls updateUI,
 * which starts a coroutine that waits two seconds before reading the current values. Because of
 * that wait, the bar, text and car damage sprite show the state as it is after the delay, not at
 * the moment of the call.
 */
using UnityEngine;
using System.Collections;
using System;

public class HPBarScript : MonoBehaviour 
{
    /// <summary>
    /// Static, so one subscription hears deaths from every HP bar; the argument is the dying
    /// spinner's user.
    /// </summary>
    public static event Action<GPC.User> OnKilled;

    public SpinnerScript parentSpinner;

    public GameObject hpBar;
    public TextMesh txtHpVal;
    public TextMesh txtDefenseVal;
    public GameObject defenseShield;

    float maxHp;
    float currentHp;
    float defense;

    /// <summary>
    /// When the spinner is an opponent or debug mode is on, and the tutorial preference returns
    /// false, health starts at 15 out of the full value, e.g. Character_02 starts at 15/50; in
    /// every other case it starts full.
    /// </summary>
    public void setHealth()
    {
        float hpVal = GPC.getCharacterHealth(parentSpinner.Character.CharacterId);
        
        if(GPC.isDebugMode || GPC.isOpponent(parentSpinner))
        {
          if(! PreferenceManager.getGameTutorialShowin())
            setHpBar(15,hpVal);
          else
            setHpBar(hpVal,hpVal);
        }else
        {
            setHpBar(hpVal,hpVal);
        }
    }
	
    /// <summary>
    /// Plain ratio, e.g. 20 of 50 gives 0.4; it is used to scale the bar and the value sent to
    /// HealthManager.
    /// </summary>
    public float HealthPercentage
    {
        get{return currentHp/maxHp;}
    }

    public void setHpBar(float pCurrentHp, float pMaxHp)
    {   
        currentHp = pCurrentHp;
        maxHp = pMaxHp;

        updateUI();
    }

    /// <summary>
    /// Clamps only at the top: 45 plus 10 with a max of 50 gives 50. There is no lower bound.
    /// </summary>
    public void fillHp(float pHp)
    {
        currentHp += pHp;
        if(currentHp > maxHp)
            currentHp = maxHp;
        updateUI();        
    }

    public void deductHp(float pHp)
    {
        Debug.Log("Start attack value : " + pHp);
        Debug.Log("Defense : " + defense);

        // Trace: with defense 4 and a hit of 10, defense becomes -6, so 6 passes through to health
        // and the shield hides. With defense 10 and a hit of 4, defense becomes 6 and nothing
        // reaches health.
        if (defense > 0)
        {
            defense -= pHp;

            if (defense <= 0)
            {
                pHp = Mathf.Abs(defense);
                defense = 0;
                setDefenseText(false);
            }
            else
            {
                pHp = 0;
                setDefenseText(true);
            }
        }

        Debug.Log("Final attack value : " + pHp);

        currentHp = Mathf.Max(currentHp - pHp, 0);
        // The minus sign appears only when damage got through, so a fully absorbed hit shows "0".
        string hpSign = pHp > 0 ? "-" : string.Empty;
        EyeCandyManager.Instance.playTextAnimation(hpSign + pHp, 1, Color.red, parentSpinner);

        if (!GPC.isDebugMode && !GPC.isOpponent(parentSpinner))
        {
            // Converts the fraction to HealthManager's scale, e.g. 0.4 with a HealthValueMax of
            // 100 sends 40.
            float playerHP = (HealthPercentage * HealthManager.HealthValueMax);
            HealthManager.SetHealthValues(playerHP);
        }

        // Fires on every deduction that leaves health at 0, including hits on a spinner already at
        // 0.
        if (currentHp <= 0)
        {
            updateUI();
            if (OnKilled != null)
                OnKilled(parentSpinner.currentUser);
        }
        updateUI();
    }

    /// <summary>
    /// Defense stacks with any amount still left from earlier additions.
    /// </summary>
    public void addDefenseValue(float pDef)
    {
        defense+=pDef;
        setDefenseText(true);
    }

    /// <summary>
    /// The text is updated even when flag hides the shield.
    /// </summary>
    public void setDefenseText(bool flag)
    {
        txtDefenseVal.text = "+" + defense.ToString();
        defenseShield.SetActive(flag);
    }
    
    IEnumerator updateUIRoutine()
    {
        yield return new WaitForSeconds(2);

        Vector3 bScale = hpBar.transform.localScale;
        float percent = currentHp / maxHp;
        // The bar is split into six equal segments. With maxHp 60 (segment 10): 60 gives
        // Damage_01, 55 gives _02, 45 gives _03, 35 gives _04 with smoke, 25 gives _05, and
        // exactly 0 gives the blast and _06. A value above 0 but at most 20 matches no branch, so
        // the sprite and smoke stay as they were.
        float hpSegment = maxHp / 6;

        // Each lookup depends on child names ("Character", the character id, "EngineSmoke"); a
        // missing child makes .gameObject throw.
        GameObject Character = parentSpinner.transform.Find("Character").gameObject;
        GameObject currentCharacter = Character.transform.Find(parentSpinner.Character.CharacterId).gameObject;
        GameObject EngineSmoke = currentCharacter.transform.Find("EngineSmoke").gameObject;
        tk2dSprite sprite = currentCharacter.GetComponent<tk2dSprite>();
        if (currentHp == maxHp)
        {
            EngineSmoke.SetActive(false);
            sprite.SetSprite("Car-Damage_01");
        }
        else if (currentHp > hpSegment * 5)
        {
            EngineSmoke.SetActive(false);
            sprite.SetSprite("Car-Damage_02");
        }
        else if (currentHp > hpSegment * 4)
        {
            EngineSmoke.SetActive(false);
            sprite.SetSprite("Car-Damage_03");
        }
        else if (currentHp > hpSegment * 3)
        {
            EngineSmoke.SetActive(true);
            sprite.SetSprite("Car-Damage_04");
        }
        else if (currentHp > hpSegment * 2)
        {
            EngineSmoke.SetActive(true);
            sprite.SetSprite("Car-Damage_05");
        }
        else if (currentHp == 0)
        {
            GameObject BlastObj = currentCharacter.transform.Find("Blast").gameObject;
            BlastObj.SetActive(true);
            tk2dSpriteAnimator Blast = BlastObj.GetComponent<tk2dSpriteAnimator>();
            Blast.Play();
            sprite.SetSprite("Car-Damage_06");
        }
        LeanTween.scaleX(hpBar, percent, .5f);        
        txtHpVal.text = currentHp + "/" + maxHp;
    }

    void updateUI()
    {
        // Starts the coroutine by its string name, so every call queues another delayed refresh.
        StartCoroutine("updateUIRoutine");
    }
}

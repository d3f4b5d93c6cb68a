/*
 * Tracks health as a fraction that refills linearly with play time: Update adds elapsed seconds,
 * and healthValue is secondsPlayed over maxSecToRefillHealth. Static members all go through the
 * single instance set in Start, so they need it to exist. SetHealthValues loads server values and
 * marks the manager ready; after that, reaching full health sends one sync call, re-armed only
 * once health falls below full.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    /// <summary>
    /// Fraction of full health, 0 to 1; e.g. 3000 of 6000 seconds gives 0.5, so HealthValue is 50
    /// with maxHealth 100 and RemainingSeconds is 3000.
    /// </summary>
    private static float healthValue;
    private static float healthValuePreviousSession;

    public float maxSecToRefillHealth = 6000f;
    public float maxHealth = 100f;

    private float secondsPlayed;
    private bool waitingForSync = true;
    private bool isReady;

    private static HealthManager instance = null;

    public static float HealthValue
    {
        get { return healthValue * instance.maxHealth; }
    }

    public static float HealthValueMax
    {
        get { return instance.maxHealth; }
    }

    public static float HealthPercentage
    {
        get { return healthValue; }
    }

    public static float RemainingSeconds
    {
        get { return (1-healthValue) * instance.maxSecToRefillHealth; }
    }

    void Awake ()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            print("Hook for android");
        }
    }

    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update ()
    {
        secondsPlayed += Time.deltaTime;
        // At the cap secondsPlayed is clamped, and the sync is sent once per fill because
        // waitingForSync is set true again only in the else branch, while health is below full.
        if (secondsPlayed >= maxSecToRefillHealth)
        {
            secondsPlayed = maxSecToRefillHealth;
            // Full now, so the sync below sends the full value.
            healthValue = 1f;
            if (waitingForSync)
            {
                if (isReady)
                {
                    waitingForSync = false;

                    ServerCallHandler.SyncEnergyHealthStamina(this, 10f, HealthValue, StaminaManager.StaminaValue);
                }
            }
        }
        else
        {
            waitingForSync = true;
        }

        healthValue = secondsPlayed / maxSecToRefillHealth;
    }

    void FillHealthLocal()
    {
        secondsPlayed = maxSecToRefillHealth;

        healthValue = secondsPlayed / maxSecToRefillHealth;
    }

    void SetHealthLocal(float curH, float maxH, float timeToFillOne)
    {
        // curH is in health units and timeToFillOne in seconds per unit; e.g. 40, 100 and 60 give
        // secondsPlayed 2400, a cap of 6000 and healthValue 0.4.
        secondsPlayed = curH * timeToFillOne;
        maxHealth = maxH;
        maxSecToRefillHealth = maxH * timeToFillOne;

        healthValue = secondsPlayed / maxSecToRefillHealth;
        isReady = true;
        // At 0.99 or more the pending sync is cleared, so reaching the cap from here sends nothing
        // until health first drops below full.
        if (healthValue >= 0.99f)
        {
            waitingForSync = false;
        }
    }

    void SetHealthLocal(float curH)
    {
        // Keeps the current cap and converts with seconds per unit; with 6000 and 100, curH 40
        // becomes 2400 seconds.
        secondsPlayed = curH * (maxSecToRefillHealth/maxHealth);

        healthValue = secondsPlayed / maxSecToRefillHealth;
        isReady = true;
        if (healthValue >= 0.99f)
        {
            waitingForSync = false;
        }
    }

    public static void FillHealth()
    {
        instance.FillHealthLocal();
    }

    public static void SetHealthValues(float curH, float maxH, float timeToFillOne)
    {
        instance.SetHealthLocal(curH, maxH, timeToFillOne);
    }

    public static void SetHealthValues(float curH)
    {
        instance.SetHealthLocal(curH);
    }

    bool DeductHealthLocal(float val)
    {
        // val is in health units; e.g. 25 taken from 0.5 with maxHealth 100 leaves 0.25 and 1500
        // seconds. Returns true only when the result goes below zero, after clamping to empty;
        // landing exactly on 0 returns false.
        healthValue = healthValue - (val/maxHealth);
        if (healthValue < 0)
        {
            healthValue = 0;
            secondsPlayed = 0;
            return true;
        }
        else
        {
            secondsPlayed = maxSecToRefillHealth * healthValue;
            return false;
        }
    }

    public static bool DeductHealth(float val)
    {
        return instance.DeductHealthLocal(val);
    }
}

using UnityEngine;

/// <summary>
/// Stamina, the twin of HealthManager: kept as a 0..1 fraction of maxStamina, derived from seconds of
/// refill time. Example: 3000 s to fill 100 stamina means 1500 s elapsed gives 0.5, which is 50 stamina.
/// </summary>
public class StaminaManager : MonoBehaviour
{
    private static float staminaValue;

    public float maxSecToRefillStamina = 3000f;
    public float maxStamina = 100f;

    private float secondsPlayed;
    private bool waitingForSync = true;
    private bool isReady;

    /// <summary>
    /// First instance wins; the static accessors throw until Start has set it.
    /// </summary>
    private static StaminaManager instance = null;

    public static float StaminaValue
    {
        get { return staminaValue * instance.maxStamina; }
    }

    public static float StaminaPercentage
    {
        get { return staminaValue; }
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
        // When the bar is full it is clamped and sent to the server once; waitingForSync re-arms
        // only after stamina drops below full again.
        if (secondsPlayed >= maxSecToRefillStamina)
        {
            secondsPlayed = maxSecToRefillStamina;
            // Full now, so the sync below sends the full value.
            staminaValue = 1f;
            if (waitingForSync)
            {
                // Nothing is synced before server values arrive through SetStaminaValues.
                if (isReady)
                {
                    waitingForSync = false;

                    ServerCallHandler.SyncEnergyHealthStamina(this, 10f, HealthManager.HealthValue, StaminaValue);
                }
            }
        }
        else
        {
            waitingForSync = true;
        }

        staminaValue = secondsPlayed / maxSecToRefillStamina;
    }

    void SetStaminaLocal(float curS, float maxS, float timeToFillOne)
    {
        // timeToFillOne is seconds per stamina point.
        secondsPlayed = curS * timeToFillOne;
        maxStamina = maxS;
        maxSecToRefillStamina = maxS * timeToFillOne;

        staminaValue = secondsPlayed / maxSecToRefillStamina;
        isReady = true;
        // Stamina at 99% or more counts as full, so loading server values does not sync them back.
        if (staminaValue >= 0.99f)
        {
            waitingForSync = false;
        }
    }

    void SetStaminaLocal(float curS)
    {
        secondsPlayed = curS * (maxSecToRefillStamina/maxStamina);

        staminaValue = secondsPlayed / maxSecToRefillStamina;
        isReady = true;
        if (staminaValue >= 0.99f)
        {
            waitingForSync = false;
        }
    }

    public static void SetStaminaValues(float curS, float maxS, float timeToFillOne)
    {
        instance.SetStaminaLocal(curS, maxS, timeToFillOne);
    }

    public static void SetStaminaValues(float curS)
    {
        instance.SetStaminaLocal(curS);
    }

    bool DeductStaminaLocal(float val)
    {
        // val is in stamina points; below zero clamps to empty and restarts the refill timer.
        staminaValue = staminaValue - (val/maxStamina);
        if (staminaValue < 0)
        {
            staminaValue = 0;
            secondsPlayed = 0;
            return true;
        }
        else
        {
            secondsPlayed = maxSecToRefillStamina * staminaValue;
            return false;
        }
    }

    public static bool DeductStamina(float val)
    {
        return instance.DeductStaminaLocal(val);
    }
}

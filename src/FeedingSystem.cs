/*
 * Tracks a hunger value that rises by one every HungerInterval seconds while the game is unpaused,
 * stopping at MaxHunger, and mirrors it on a slider. Feed spends one fruit from FruitsCounter to
 * lower hunger by 10, floored at 0. IsHungry reports whether hunger has reached MaxHunger, and
 * FoxAI reads it to choose between waiting and attacking. With the defaults of 100 and 1 second,
 * hunger goes from 0 to full in about 100 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedingSystem : MonoBehaviour
{
    public int Hunger;
    [SerializeField]
    private int MaxHunger = 100;
    [SerializeField]
    private Slider HungerBar;
    [SerializeField]
    private float HungerInterval = 1f;
    private float Timer;

    private FruitsCounter fruitsCounter;
    private MenuPlay menuPlay;

    void Start()
    {
        HungerBar.maxValue = MaxHunger;
        // Hunger's starting value comes from the serialized field, so the bar starts wherever the
        // inspector sets it.
        HungerBar.value = Hunger;
        fruitsCounter = FindObjectOfType<FruitsCounter>();
        menuPlay = FindAnyObjectByType<MenuPlay>();
    }

    void Update()
    {
        if (menuPlay.IsPaused)
        {
            return;
        }

        if (Hunger >= MaxHunger)
        {
            return;
        }

        Timer += Time.deltaTime;

        if (Timer >= HungerInterval)
        {
            Hunger++;
            HungerBar.value = Hunger;
            // Resetting to zero drops any overshoot, so each step takes at least one full
            // interval.
            Timer = 0f;
        }
    }

    public void Feed()
    {
        if(fruitsCounter.Fruits > 0)
        {
            // Hunger of 5 becomes -5 here and is then clamped to 0.
            Hunger -= 10;
            if (Hunger < 0)
            {
                Hunger = 0;
            }

            HungerBar.value = Hunger;

            fruitsCounter.UpdateCounter(-1);
        }
        
    }

    public bool IsHungry()
    {
        if (Hunger >= MaxHunger) 
        {
            return true;
        }
        else 
        {
            return false;
        }
    }
}

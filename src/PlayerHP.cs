/*
 * Keeps the player's health, starting at MaxHp and shown on a slider. TakeDamage removes one
 * point, shows the game-over panel, and plays a hit sound. AddHp spends one fruit to restore 10
 * points, capped at MaxHp.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHP : MonoBehaviour
{
    private int Hp;
    public Slider HpBar;
    public int MaxHp;
    [SerializeField]
    private GameObject GameOverPanel;

    public AudioSource audioSource;

    private FruitsCounter fruitsCounter;

    private void Start()
    {
        Hp = MaxHp;
        HpBar.maxValue = MaxHp;
        HpBar.value = MaxHp;
        fruitsCounter = FindObjectOfType<FruitsCounter>();
    }

    private void Update()
    {

    }

    public void TakeDamage()
    {
        Hp -= 1;
        HpBar.value = Hp;
        // Only the hit that lands exactly on 0 opens the panel; the panel is opened, not the game
        // stopped.
        if (Hp == 0)
        {
            GameOver();
        }

        audioSource.Play();
    }

    public void AddHp()
    {
        if (fruitsCounter.Fruits > 0)
        {
            // With MaxHp 20 and Hp 15, this gives 25, which is clamped to 20.
            Hp += 10;
            if (Hp > MaxHp)
            {
                Hp = MaxHp;
            }
            HpBar.value = Hp;

            fruitsCounter.UpdateCounter(-1);
        }
    }

    private void GameOver()
    {
        GameOverPanel.SetActive(true);
    }
}

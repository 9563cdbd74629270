/*
 * Holds the player's fruit count, updating the on-screen text and playing a sound on every change,
 * both gains and spends. It does not check the result; Feed and AddHp only call it when the count
 * is above zero.
 */
using TMPro;
using UnityEngine;

public class FruitsCounter : MonoBehaviour
{
    public int Fruits;
    public TextMeshProUGUI FruitsText;
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void UpdateCounter(int value)
    {
        Fruits += value;
        FruitsText.text = Fruits.ToString();
        audioSource.Play();
    }
}

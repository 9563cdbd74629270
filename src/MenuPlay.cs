/*
 * Holds the pause flag, which starts true so gameplay scripts stay idle until StartGame clears it
 * and hides the menu.
 */
using UnityEngine;

public class MenuPlay : MonoBehaviour
{
    public GameObject menuPanel;
    public bool IsPaused = true;

    public void StartGame()
    {
        IsPaused = false;
        menuPanel.SetActive(false);
    }
}

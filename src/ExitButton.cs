/*
 * Quits the application and logs a message when Exit is called.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    public void Exit()
    {
        Application.Quit();
        Debug.Log("Вы вышли");
    }
}

/*
 * Passes application lifecycle events to GameManager: quitting exits the game, pausing pauses it,
 * and regaining focus resumes it, while unpausing and losing focus do nothing.
 */
using UnityEngine;
using model;
using COTK;

public class PauseListener : MonoBehaviour {
	void OnApplicationQuit(){
        Debug.Log("quit..");
        GameManager.getInstance().exitGame();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            GameManager.getInstance().pauseGame();
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            GameManager.getInstance().resumeGame();
        }
    }
}

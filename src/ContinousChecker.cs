using UnityEngine;
using model;

/// <summary>
/// Updates the tutorial system with the current scene name every frame.
/// </summary>
public class ContinousChecker : MonoBehaviour
{
    private string sceneName;
    public void Update()
    {
        // sceneName stays null until SetSceneName is called.
        GameManager.getInstance().introductionManager.UpdateIntro(sceneName);
    }

    public void SetSceneName(string sceneName)
    {
        this.sceneName = sceneName;
    }
}

using UnityEngine;
using model;

/// <summary>
/// Ui button script.
/// </summary>
public static class UIButtonTools
{
	/// <summary>
	/// Raises the button event.
	/// </summary>
	public static void onButtonClick()
    {
        AudioManager.getInstance().PlaySound(AudioConstants.SOUND_BUTTONCLICK, false);
    }
    
    /// <summary>
    /// Raises the button cancel event.
    /// </summary>
    public static void onButtonCancel()
    {
        AudioManager.getInstance().PlaySound(AudioConstants.SOUND_BUTTONCANCEL, false);
    }
}

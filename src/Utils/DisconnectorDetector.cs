/*
 * Holds an update method that reads whether the game client connection is closed, and a reconnect
 * handler that plays the button-click sound and ignores its arguments.
 */
using UnityEngine;
using CYMEZO.Client;

namespace utils
{
    public class DisconnectorDetector
    {
        public DisconnectorDetector()
        {
            
        }
        
        public void update()
        {
            if(GameClient.Instance().IsClosed)
            {
                
            }
        }
        
        public void ConnectAgain(object[] args)
        {
            AudioManager.getInstance().PlaySound(model.AudioConstants.SOUND_BUTTONCLICK, false);
        }
    }
}

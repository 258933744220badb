/*
 * Loads a serialized dialog task list from a text asset in the bundle, plays its tasks through the
 * guide manager, and reports the action finished only when playback calls back.
 */
using COTK.Helpers;
using COTK.Models;
using model;
using System;
using UnityEngine;
using OBRONEX.BundleManager;
using OBRONEX.IntroSystem;
using DrasaNia.Framework;

namespace COTK.IntroImpl
{
    public class InsertDialog : IAction
    {
        private AssetBundle bundle;
        private string dialogPath;

        public InsertDialog(AssetBundle bundle, string dialogPath)
        {
            this.bundle = bundle;
            this.dialogPath = dialogPath;
        }

        #region IAction implementation

        public void act()
        {
            Debug.Log(dialogPath);
            // The asset is loaded and deserialized again on each act call; nothing is cached.
            var text = (TextAsset)bundle.Load(dialogPath);
            byte[] bytes = TextAssetHelper.Object2ByteArray(text);

            DialogTaskList list = SerializationHelper.Deserialize<DialogTaskList>(bytes);
            // The finish report sits inside the callback, so the introduction step waits until the
            // dialog ends.
            UIGuideManager.INSTANCE.PlayDialog(list.tasks, new Action(() =>
            {
                GameManager.getInstance().introductionManager.OnActionFinished(this);
            }));
        }
        #endregion
    }
}

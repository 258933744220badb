/*
 * Plays a boss dialog during battle. It pauses the battle if a battle manager exists and loads a
 * serialized DialogTaskList from the asset bundle. It then rewrites each task's character id into
 * a "Mob_" id and plays the dialog through the guide manager. When the dialog ends it restores the
 * battle and reports finished; a dialog that yields no bytes restores the battle and finishes at
 * once.
 */
using System;
using UnityEngine;
using CYMEZO.Game;
using OBRONEX.IntroSystem;
using DrasaNia.Framework;
using CYMEZO.Scene;
using COTK.Controllers;
using COTK.Models;
using COTK.Helpers;
using OBRONEX.Framework;
using CYMEZO.UIData;

/// <summary>
/// 需要确保boss模型加载出来以后才行
/// </summary>
namespace COTK.Controllers.IntroImpl
{
    public class ShowBossHeadAction : IAction
    {
        private AssetBundle bundle;
        private string dialogPath;
        public ShowBossHeadAction(AssetBundle bundle, string dialogPath)
        {
            this.bundle = bundle;
            this.dialogPath = dialogPath;
        }


        public void act()
        {
            // With no final boss there is no dialog to show, so the action finishes at once.
            if (LocalCache.battleData.finalBoss != null)
            {
                // Pause and Restore are paired: each path after this pause restores the battle
                // before OnActionFinished.
                if (model.GameManager.getInstance().battleManager != null)
                {
                    model.GameManager.getInstance().battleManager.battleEnvironment.Pause(false);
                }

                TextAsset ta = (TextAsset)bundle.Load(dialogPath);
                byte[] bytes = TextAssetHelper.Object2ByteArray(ta);

                if (bytes == null)
                {
                    Debug.Log(dialogPath + "is Null");
                    if (model.GameManager.getInstance().battleManager != null)
                    {
                        model.GameManager.getInstance().battleManager.battleEnvironment.Restore();
                    }
                    model.GameManager.getInstance().introductionManager.OnActionFinished(this);
                    return;
                }

                DialogTaskList list = (DialogTaskList)SerializationHelper.Deserialize<DialogTaskList>(bytes);
                // realBossId stays -1 when the attacker wave list is empty, which makes the
                // special boss head "Mob_-1".
                int realBossId = -1;

                UnitData[] aa = LocalCache.battleData.attackerWaveList.GetAllUnitData();

                if (aa != null && aa.Length > 0)
                {
                    // Random.Range(0, 0.99) keeps the product below Length, so truncation gives a
                    // valid index; for example, 4 units and 0.6 give index 2, and the maximum 3.96
                    // gives 3.
                    int index = Mathf.Clamp((int)(aa.Length * UnityEngine.Random.Range(0.0f, 0.99f)), 0, aa.Length - 1);
                    realBossId = aa[index].ID;
                }

                foreach (DialogTask task in list.tasks)
                {
                    if (task.dialogType == DialogType.HEAD_LEFT_CONTENT_TOP ||
                        task.dialogType == DialogType.CHARACTER_LEFT_CONTENT_TOP)
                    {
                        if (task.characterID == "offHead_0")//boss 的特殊头像
                        {
                            task.characterID = "Mob_" + realBossId;
                        }
                        else
                        {
                            // Other heads must be "offHead_" followed by an integer: "offHead_12"
                            // becomes "Mob_12", and any other shape throws.
                            int mobID = int.Parse(task.characterID.Substring("offHead_".Length));
                            task.characterID = "Mob_" + mobID;//普通怪的
                        }
                    }
                    else //weak boss的
                    {
                        MobSource ms = DrasaNia.Framework.SourceCache<MobSource>.GetSource(LocalCache.battleData.finalBoss.ID);
                        // Every other dialog type shows the final boss.
                        task.characterID = "Mob_" + LocalCache.battleData.finalBoss.ID;
                    }

                }

                // The battle stays paused until the dialog's completion callback runs.
                UIGuideManager.INSTANCE.PlayDialog(list.tasks, () =>
                {
                    if (model.GameManager.getInstance().battleManager != null)
                    {
                        model.GameManager.getInstance().battleManager.battleEnvironment.Restore();
                    }
                    model.GameManager.getInstance().introductionManager.OnActionFinished(this);
                });
            }
            else
            {
                model.GameManager.getInstance().introductionManager.OnActionFinished(this);
            }
        }
    }


}

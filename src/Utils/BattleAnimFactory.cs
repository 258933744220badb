/*
 * Builds the IAnim objects for a battle unit from a HeroAnimInfo, attaching FX prefabs to the
 * unit's bones and caching both. IAnimCreate splits animName and fxName on ';' into parallel
 * lists. Each clip becomes a SingleAnim when FX are off or its FX entry is empty. Otherwise it
 * becomes a MultiAnim built from the FX specs parsed out of that entry. FX instances are cached by
 * their spec string and anim arrays by the (animName, fxName) pair, so repeated calls share the
 * same objects unless effects are forced off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using model;
using animation.anims;
using model.hero;
using System.Linq;
using COTK.Helpers;

namespace utils
{
    /**
     * create effect and animation
     * used for battle unit
     */
    public class BattleAnimFactory
    {
        private Transform animOwner;
        private AddFxObj addFX;
        private bool showFx;
        //for reuse
        private Dictionary<string, Transform> existFXs;
        /// <summary>
        /// Keyed by the (animName, fxName) pair, so the same clip with different FX gets its own
        /// entry.
        /// </summary>
        private Dictionary<KeyValuePair<string, string>, IAnim[]> existAnims;

        public BattleAnimFactory(Transform animOwner, AddFxObj addFX = null, bool showFx = true)
        {
            this.animOwner = animOwner;
            this.addFX = addFX;
            this.showFx = showFx;
            existFXs = new Dictionary<string, Transform>();
            existAnims = new Dictionary<KeyValuePair<string, string>, IAnim[]>();
        }


        /**
         * create IAnim objects and corresponding FX
         * 
         */
        public IAnim[] IAnimCreate(HeroAnimInfo animInfo, bool forceWithOutEfx = false)
        {
            var anim = new KeyValuePair<string, string>(animInfo.animName, animInfo.fxName);
            // forceWithOutEfx bypasses the cache in both directions: it never returns a cached
            // array and never stores its own FX-less result.
            if (existAnims.ContainsKey(anim) && !forceWithOutEfx)
            {
                return existAnims[anim];
            }
            var animNames = animInfo.animName.Split(new char[] { ';' });
            var fxNames = animInfo.fxName.Split(new char[] { ';' });
            // An empty fxName means no FX for any clip and is exempt from this count check. A
            // mismatch is only logged, and the loop still runs over animNames.
            if (!animInfo.fxName.Equals(string.Empty) && animNames.Length != fxNames.Length)
            {
                Debug.LogError(animInfo.animName + " " + animInfo.fxName + "anim fx not match");
            }
            var anims = new List<IAnim>();
            for (int i = 0; i < animNames.Length; i++)
            {
                IAnim finalAnim;
                if (!showFx || forceWithOutEfx || animInfo.fxName.Equals(string.Empty) || fxNames[i].Equals(string.Empty))
                {
                    finalAnim = new SingleAnim(animOwner, animNames[i]);
                }
                else
                {
                    string[] goNames = fxNames[i].Split(new char[] { '|' });
                    //meshes
                    var objs = new Dictionary<Transform, string>();
                    //mutparticles to enable/disable
                    var parts = new Dictionary<Transform, KeyValuePair<float, float>>();
                    for (int j = 0; j < goNames.Length; j++)
                    {
                        var aAndP = goNames[j].Split(new char[] { '@' });
                        Transform cur;
                        // The cache key is the whole part before '@', bone prefix included. So the
                        // same FX under two bones gives two instances, and a spec reused by
                        // another clip reuses its instance.
                        if (existFXs.ContainsKey(aAndP[0]))
                        {
                            cur = existFXs[aAndP[0]];
                        }
                        else
                        {
                            Transform owner;
                            string fxName;
                            var parentAndName = aAndP[0].Split(new char[] { ':' });
                            if (parentAndName.Length == 1)
                            {
                                fxName = parentAndName[0];
                                owner = animOwner;
                            }
                            else
                            {
                                fxName = parentAndName[1];
                                // If the bone isn't found, the failure is logged and owner stays
                                // null, so the FX is parented at the scene root.
                                owner = FindTransformByName.findChild(animOwner, parentAndName[0]);
                                if (owner == null)
                                {
                                    Debug.LogError("can't find bone " + parentAndName[0]);
                                }
                            }
                            var go = UnityEngine.Object.Instantiate(GameManager.getInstance().getHeroFXManager().getFxObj(fxName)) as GameObject;

                            // Resetting to the owner's origin and unit scale keeps the prefab's
                            // own transform from offsetting it relative to the bone.
                            go.transform.parent = owner;
                            go.transform.localPosition = Vector3.zero;
                            go.transform.localRotation = Quaternion.identity;
                            go.transform.localScale = Vector3.one;

                            cur = go.transform;
                            existFXs.Add(aAndP[0], cur);

                            // addFX lets the owner track each newly instantiated FX object; it is
                            // not called for cached ones.
                            if (addFX != null)
                            {
                                addFX(go);
                            }
                        }
                        //no enable/disable
                        if (aAndP.Length == 1)
                        {
                            // Without '@', the FX goes into parts with start 0 and disable time 1.
                            float sp = 0f;
                            float disableTime = 1;
                            parts.Add(cur, new KeyValuePair<float, float>(sp, disableTime));
                        }
                        else
                        {
                            // "@a~b" sets start a and disable time b, parsed with float.Parse
                            // under the invariant culture. A bare "@name" instead plays clip name on
                            // the FX child "plane", with its autoplay turned off.
                            var sp_dur_array = aAndP[1].Split(new char[] { '~' });
                            if (sp_dur_array.Length == 1)
                            {
                                var plane = cur.FindChild("plane");
                                objs.Add(plane, aAndP[1]);
                                plane.animation.playAutomatically = false;
                            }
                            else
                            {
                                var sTime = float.Parse(sp_dur_array[0], CultureInfo.InvariantCulture);
                                var disableTime = float.Parse(sp_dur_array[1], CultureInfo.InvariantCulture);
                                parts.Add(cur, new KeyValuePair<float, float>(sTime, disableTime));
                            }
                        }
                    }
                    // objs maps each 'plane' child to its clip name, and parts maps FX transforms
                    // to their (start, disable) pairs.
                    finalAnim = new MultiAnim(animOwner, animNames[i], objs, parts);
                }
                if (finalAnim != null)
                {
                    anims.Add(finalAnim);
                }
            }
            if (!forceWithOutEfx)
            {
                existAnims.Add(anim, anims.ToArray());
            }
            return anims.ToArray();
        }
    }
}

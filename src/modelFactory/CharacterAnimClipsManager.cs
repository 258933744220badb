/*
 * Keeps reference-counted animation clips for each character, read from that character's asset
 * bundle. ClipAssetReady registers a character and fetches the bundle wrapper that GetClip relies
 * on, so it must run first. GetClip then creates one lazily loading MAnimClip per animation name.
 * minusRef only counts down with the handle addRef returned, so references taken before a Clear
 * are ignored. A clip whose count is set to zero or below is unloaded and loads again on its next
 * access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace modelFactory
{
    public class CharacterAnimClipsManager
    {
        private Dictionary<String, CharacterAnimClip> characterAnimClips;

        /// <summary>
        /// Generation bumped by Clear and kept in 0..1023; after 1023 the next Clear gives 0, so a
        /// handle matches again after 1024 Clears.
        /// </summary>
        private int handle;

        public CharacterAnimClipsManager()
        {
            characterAnimClips = new Dictionary<string, CharacterAnimClip>();
        }

        public void Clear()
        {
            handle++;
            handle %= 1024;

            foreach (var c in characterAnimClips.Values)
            {
                c.Clear();
            }
            characterAnimClips.Clear();
        }

        /**
        * 获取角色动作引用
        */
        public bool ClipAssetReady(String currentCharacter)
        {
            // Registers the character on first query under bundle name character + "_animClips"
            // and returns whether the bundle asset has loaded, so callers can poll it.
            if (!characterAnimClips.ContainsKey(currentCharacter))
            {
                characterAnimClips.Add(currentCharacter, new CharacterAnimClip(currentCharacter + "_animClips"));
            }
            return characterAnimClips[currentCharacter].getBundleAssetWraper().getAsset() != null;
        }

        /// <summary>
        /// Adds one reference per name and returns the handle for minusRef, or -1 for an
        /// unregistered character; names that GetClip has not yet created only log an error.
        /// </summary>
        public int addRef(String currentCharacter, List<String> animNames)
        {
            if (characterAnimClips.ContainsKey(currentCharacter))
            {
                var c = characterAnimClips[currentCharacter];
                foreach (var animName in animNames)
                {
                    c.AddRef(animName);
                }
                return handle;
            }
            else
            {
                return -1;
            }
        }

        public void minusRef(string currentCharacter, List<String> animNames,int handle)
        {
            if (handle == this.handle)
            {
                if (characterAnimClips.ContainsKey(currentCharacter))
                {
                    var c = characterAnimClips[currentCharacter];
                    foreach (var animName in animNames)
                    {
                        c.MinusRef(animName);
                    }
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a character that ClipAssetReady never registered.
        /// </summary>
        public AnimationClip GetClip(String currentCharacter, String animName)
        {
            return characterAnimClips[currentCharacter].GetClip(animName);
        }
    }

    public class CharacterAnimClip
    {

        public CharacterAnimClip(String bundleName)
        {
            this.bundleName = bundleName;
            animClips = new Dictionary<string, MAnimClip>();
        }

        private String bundleName;

        public void Clear()
        {
            foreach (var clip in animClips.Values)
            {
                clip.Clear();
            }
            animClips.Clear();
        }

        private BundleAssetWraper wraper;

        /**
        * 获取包资源
        */
        public BundleAssetWraper getBundleAssetWraper()
        {
            if (wraper == null)
            {
                wraper = WraperManager.getWraper(bundleName);
            }
            return wraper;
        }

        /**
        * 获取动画类容器
        */
        private Dictionary<String, MAnimClip> animClips;

        /// <summary>
        /// Reads the wraper field, which only getBundleAssetWraper fills; creating the entry loads
        /// nothing, and the Clip getter does the loading.
        /// </summary>
        public AnimationClip GetClip(String animName)
        {
            if (!animClips.ContainsKey(animName))
            {
                animClips.Add(animName, new MAnimClip(animName,wraper.getAsset()));
            }
            return animClips[animName].Clip;
        }

        public void AddRef(String animName)
        {
            if (animClips.ContainsKey(animName))
            {
                animClips[animName].refCount += 1;
            }else
            {
                Debug.LogError("========>");
            }
        }

        public void MinusRef(string animName)
        {
            if (animClips.ContainsKey(animName))
            {
                animClips[animName].refCount -= 1;
            }else
            {
                Debug.LogError("========>");
            }
        }

        public class MAnimClip
        {

            AssetBundle asset;

            string animName;

            public MAnimClip(string animName, AssetBundle asset)
            {
                this.asset = asset;
                this.animName = animName;
                // Starts as not loaded, so the first Clip access loads from the bundle.
                unLoad = true;
            }

            /// <summary>
            /// Unloads only a clip that is currently loaded.
            /// </summary>
            public void Clear()
            {
                if (!unLoad)
                    Resources.UnloadAsset(_Clip);
            }

            AnimationClip _Clip;

            bool unLoad;

            public AnimationClip Clip
            {
                get
                {
                    if (unLoad)
                    {
                        // Looks for the asset named animName plus "S" ("run" looks for "runS") and
                        // expects an AnimClipHolder; any other result only logs.
                        UnityEngine.Object o = asset.Load(animName + "S");
                        if (o != null)
                        {
                            if (o is AnimClipHolder)
                            {
                                AnimClipHolder clipHoder = (AnimClipHolder) o;
                                if (clipHoder != null)
                                {
                                    _Clip = clipHoder.clip;
                                }
                                else
                                {
                                    Debug.LogError("no holder:" + animName);
                                }
                            }
                            else
                            {
                                Debug.LogError(o.GetType());
                                Debug.LogError("can't cast anim:" + animName);
                            }
                        }
                        else
                        {
                            Debug.LogError("no anim:" + animName);
                        }
                        // Marked loaded even when loading failed, so a missing clip is not looked
                        // up again; the count restarts at 0 on every load.
                        unLoad = false;
                        _refCount = 0;
                    }

                    return _Clip;
                }
            }

            int _refCount;

            public int refCount
            {
                get
                {
                    return _refCount;
                }
                set
                {
                    _refCount = value;
                    // A count of 1 lowered by MinusRef reaches 0, which unloads the clip and marks
                    // it not loaded, so the next Clip access reloads it.
                    if (_refCount <= 0)
                    {
                        Debug.Log(animName + " is unloaded...");
                        Resources.UnloadAsset(_Clip);
                        unLoad = true;
                    }
                }
            }
        }
    }

}

/*
 * Loads a hero's 3D model under a given transform for display. Attach looks up the hero's mob
 * record, then the model's HeroConfig, and passes a HeroModelWraper callback to the model factory.
 * When the model is ready, OnHeroCreated moves it and all its children to layer 10, loops the
 * first clip of the config's anim entry 2, zeroes its local position, turns it 180 degrees about
 * its own up axis, and hands it to the caller's onDone. Attach also sets the global quality blend
 * weights to four bones.
 */
using UnityEngine;
using System;
using CYMEZO.Game;
using DrasaNia.Framework;
using model.hero;
using model;

public class AttachHeroModelUtil
{
    /// <summary>
    /// Layer given to the created model and to every child transform under it.
    /// </summary>
    private const int MODEL_LAYER = 10;
    private const int SHOW_ANIM = 12;
    private const string UI_CAMERA = "UICamera";

    /// <summary>
    /// Carries the per-request state into the factory callback, because that callback only receives
    /// the created GameObject.
    /// </summary>
    public class HeroModelWraper
    {
        Transform root;
        HeroConfig heroC;
        float size;
        Vector3 rotation;
        Vector3 rootPos;
        modelFactory.HeroModelCreateDone onDone;

        public HeroModelWraper(Transform root, HeroConfig heroC, float size, Vector3 rotation, modelFactory.HeroModelCreateDone onDone = null)
        {
            this.root = root;
            this.heroC = heroC;
            this.size = size;
            this.rotation = rotation;
            this.rootPos = root.position;
            this.onDone = onDone;
        }

        public void OnHeroCreated(GameObject heroModel3D)
        {
            heroModel3D.layer = MODEL_LAYER;
            // Anim entry 2 may list several clip names separated by ';', and only the first is
            // played, e.g. "idle;idle2" plays "idle".
            string anim = heroC.getAnim(2).animName;
            string[] animNames = anim.Split(new char[] { ';' });
            string animName = animNames[0];

            heroModel3D.animation[animName].wrapMode = WrapMode.Loop;
            heroModel3D.animation.Play(animName);
            foreach (Transform child in heroModel3D.GetComponentsInChildren<Transform>())
            {
                child.gameObject.layer = MODEL_LAYER;
            }

            heroModel3D.transform.localPosition = Vector3.zero;
            heroModel3D.transform.RotateAround(heroModel3D.transform.position, heroModel3D.transform.up, 180);
            if (onDone != null)
            {
                onDone(heroModel3D);
            }
        }
    }

    public static void Attach(int heroID, Transform root, float size, Vector3 rotation, modelFactory.HeroModelCreateDone onDone = null)
    {
        QualitySettings.blendWeights = BlendWeights.FourBones;
        if (root == null)
        {
            Debug.LogError("root null");
        }
        CYMEZO.Game.HeroSource heroSource = SourceCache<CYMEZO.Game.HeroSource>.GetSource(heroID);
        CYMEZO.Game.MobSource mobSource = DrasaNia.Framework.SourceCache<CYMEZO.Game.MobSource>.GetSource(heroSource.MobID);
        // When the hero's mob ID has no cached record, no model is created and onDone is never
        // called.
        if (mobSource != null)
        {
            HeroConfig heroC = GameManager.getInstance().getConfig().getHeroConfig(mobSource.ModelID);
            HeroModelWraper wraper = new HeroModelWraper(root, heroC, size, rotation, onDone);
            modelFactory.GeneralModelFactory.getInstance().create3DModel(root, heroC, size, wraper.OnHeroCreated, 3000);
        }
    }

    public static void dettach(int heroID)
    {

    }

}

/*
 * Builds hero 3D models asynchronously from a singleton MonoBehaviour. create3DModel scales the
 * configured size and starts CreateHero1. CreateHero1 waits for CharacterGenerator.ReadyToUse,
 * builds a config string from the model name and non-empty material names, and hands a generator
 * to CreateHero2. CreateHero2 waits for that config, generates and parents the model, attaches
 * bone particle effects loaded from Resources, scales the model and calls onDone. Between
 * StartBatch and EndBatch, generators are kept per hero ID instead of being unloaded after each
 * build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using model.hero;

namespace modelFactory
{

    public class GeneralModelFactory : MonoBehaviour
    {

        /// <summary>
        /// Arguments of one queued request, where scale is already the final size rather than the
        /// caller's factor.
        /// </summary>
        private class GenerateTask
        {

            public Transform root;
            public HeroConfig config;
            public float scale;
            public int heroID;
            public HeroModelCreateDone onDone;
        }

        /// <summary>
        /// Instances come only from AddComponent in getInstance.
        /// </summary>
        private GeneralModelFactory()
        {
        }

        private const string PARTICLE_EFX = "hero/bonefx/prefab/";
        private static GameObject modeFactory = null;

        /// <summary>
        /// During a batch, a later build for the same hero ID replaces the cached generator without
        /// unloading the earlier one.
        /// </summary>
        private Dictionary<int, CharacterGenerator> configCache = new Dictionary<int, CharacterGenerator>();
        private static bool isBatching;
        private LinkedList<GenerateTask> tasks = new LinkedList<GenerateTask>();

        public void StartBatch()
        {
            GeneralModelFactory.isBatching = true;
        }

        /// <summary>
        /// Unloads every cached generator, then clears the cache and leaves batch mode.
        /// </summary>
        public void EndBatch()
        {
            foreach (int k in configCache.Keys)
            {
                configCache[k].unloadAll();
            }
            configCache.Clear();
            GeneralModelFactory.isBatching = false;
        }

        /// <summary>
        /// Creates the host GameObject on the first call and again if it was destroyed, since a
        /// destroyed Unity object compares equal to null.
        /// </summary>
        public static GeneralModelFactory getInstance()
        {
            if (modeFactory == null)
            {
                modeFactory = new GameObject();
                modeFactory.AddComponent<GeneralModelFactory>();
            }
            return modeFactory.GetComponent<GeneralModelFactory>();
        }

        public void create3DModel(Transform root, HeroConfig heroconfig, float scele = 1.0f, HeroModelCreateDone onDone = null, int renderQueue = 3000)
        {
            GenerateTask task = new GenerateTask();

            // For example, a configured size of 1.2 with scele 0.5 gives 0.6, which is used for
            // both the model and its effects.
            float size = heroconfig.getSize() * scele;

            task.root = root;
            task.config = heroconfig;
            task.scale = size;
            task.onDone = onDone;
            task.heroID = heroconfig.getID();
            tasks.AddLast(task);

            StartCoroutine(CreateHero1(task.root, task.config, task.scale, task.onDone, renderQueue));
        }

        /// <summary>
        /// Runs queued tasks one at a time: the first task's completion callback calls its onDone,
        /// removes it and recurses to start the next one, always with render queue 3000.
        /// </summary>
        private void DealWithGenerateTask()
        {
            if (tasks.Count > 0)
            {
                GenerateTask task = tasks.First.Value;


                StartCoroutine(
                    CreateHero1(task.root,
                                 task.config,
                                 task.scale,
                                 (x) =>
                                 {
                                     task.onDone(x);
                                     tasks.RemoveFirst();
                                     DealWithGenerateTask();
                                 },
                                 3000
                                 )
                    );
            }
        }

        private IEnumerator CreateHero1(Transform root, HeroConfig heroconfig, float size, HeroModelCreateDone onDone, int renderQueue = 3000)
        {
            // Yielding 0 rechecks once per frame.
            while (!CharacterGenerator.ReadyToUse)
            {
                yield return 0;
            }

            string modelName = heroconfig.getModelName();
            string[] texNames = heroconfig.getMats();
            // For example, a model "m" with materials {"a", "", "b"} gives "m|a|b".
            string longConfig = modelName;
            foreach (string texName in texNames)
            {
                if (!texName.Equals(string.Empty))
                    longConfig += "|" + texName;
            }
            CharacterGenerator generator = CharacterGenerator.CreateWithConfig(heroconfig.getID(), longConfig);

            generator.SetRequiredAnims(heroconfig.RequiredAnims);

            // CreateHero1 ends once this is started, so onDone is called from CreateHero2.
            StartCoroutine(CreateHero2(generator, root, heroconfig, size, onDone, renderQueue));
        }

        private IEnumerator CreateHero2(CharacterGenerator generator, Transform root, HeroConfig heroconfig, float size, HeroModelCreateDone onDone, int renderQueue = 3000)
        {
            while (!generator.ConfigReady)
            {
                yield return 0;
            }


            // Caching keeps the generator's loaded assets alive until EndBatch instead of
            // unloading them below.
            if (GeneralModelFactory.isBatching)
            {
                if (configCache.ContainsKey(heroconfig.getID()))
                {
                    configCache[heroconfig.getID()] = generator;
                }
                else
                {
                    configCache.Add(heroconfig.getID(), generator);
                }
            }

            GameObject targetObj = generator.Generate();
            targetObj.animation.playAutomatically = false;
            Transform target = targetObj.transform;
            targetObj.SetActive(true);
            target.parent = root;
            target.localPosition = Vector3.zero;

            List<BoneEFX> efxBones = heroconfig.getBones();


            foreach (BoneEFX efxBone in efxBones)
            {
                Transform part = null;
                // An empty bone name attaches the effect to the model root.
                if (efxBone.boneName.Equals(string.Empty))
                {
                    part = targetObj.transform;
                }
                else
                {
                    part = utils.FindTransformByName.findChild(targetObj.transform, efxBone.boneName);
                }
                if (part != null)
                {
                    Transform efx = loadEfx(efxBone.boneEfx);

                    // Runs before the null check, but setEfxLayer ignores a null root itself.
                    setEfxLayer(efx, LayerMask.NameToLayer("Default"));
                    if (efx != null)
                    {
                        // Reading renderer.material gives each renderer its own material instance,
                        // so changing the render queue does not touch the shared asset.
                        SetParticlesLayer(efx, renderQueue);
                        efx.parent = part;
                        efx.localPosition = new Vector3(0, 0, 0);
                        efx.localRotation = Quaternion.identity;
                        efx.localScale = Vector3.one;
                        // The effect is scaled by model size times the per-bone factor, for
                        // example 0.6 × 2 = 1.2.
                        utils.ParticleUtils.scaleRootTransform(efx, size * efxBone.scale);
                    }
                }


            }

            target.localScale = new Vector3(size, size, size);
            targetObj.name = "hero3dModelRoot";

            // Outside a batch, the generator's assets are unloaded as soon as the model exists.
            if (generator != null&&!GeneralModelFactory.isBatching)
            {
                generator.unloadAll();
            }
            
            if(onDone!=null)
                onDone(targetObj);
        }

        /// <summary>
        /// Sets the layer recursively on the whole hierarchy below root.
        /// </summary>
        private void setEfxLayer(Transform root, int layer)
        {
            if (root != null)
            {
                root.gameObject.layer = layer;

                int childCount = root.GetChildCount();

                for (int i = 0; i < childCount; ++i)
                    setEfxLayer(root.GetChild(i), layer);

            }
        }

        private void SetParticlesLayer(Transform particleRoot, int renderQueue)
        {
            if (particleRoot != null)
            {
                if (particleRoot.particleSystem != null && particleRoot.particleSystem.renderer != null)
                    particleRoot.particleSystem.renderer.material.renderQueue = renderQueue;


                for (int i = 0; i < particleRoot.childCount; ++i)
                    SetParticlesLayer(particleRoot.GetChild(i), renderQueue);
            }
        }


        /// <summary>
        /// The path is relative to PARTICLE_EFX under Resources, and a missing prefab yields null.
        /// </summary>
        public Transform loadEfx(string path)
        {
            Object efxPrefab = Resources.Load(GeneralModelFactory.PARTICLE_EFX + path);
            if (efxPrefab == null)
                return null;
            GameObject efxObject = Instantiate(efxPrefab) as GameObject;
            return efxObject.transform;

        }
    }



}

using UnityEngine;
using System.Collections.Generic;
using model;

namespace modelFactory
{
    /// <summary>
    /// Builds one hero model from a config "model|part1|part2...": the model's skeleton from the
    /// bundle model + "_characterbase", each part's mesh, texture and bones from the element
    /// database, merged into one skinned mesh with one packed material, and the required clips
    /// from the model's clip bundle.
    /// </summary>
    public class CharacterGenerator
    {
        private const string ELEMENT_DATABASE = "CharacterElementDatabase";
        private const string BASE_SUFFIX = "_characterbase";

        public static CharacterAnimClipsManager characterAnimClipsManager = new CharacterAnimClipsManager();

        private static Dictionary<string, CharacterElement> elements;

        private int heroID;
        private string currentCharacter;
        private BundleAssetWraper baseWraper;
        private List<CharacterElement> parts = new List<CharacterElement>();
        private List<string> requiredAnims;

        private CharacterGenerator()
        {
        }

        /// <summary>
        /// True once the element database is loaded; reading it starts the load.
        /// </summary>
        public static bool ReadyToUse
        {
            get
            {
                if (elements == null)
                {
                    AssetBundle asset = WraperManager.getWraper(ELEMENT_DATABASE).getAsset();
                    if (asset != null)
                    {
                        // A database holding no element list gives no parts.
                        elements = new Dictionary<string, CharacterElement>();
                        CharacterElementHolder holder = asset.mainAsset as CharacterElementHolder;
                        if (holder != null && holder.content != null)
                        {
                            foreach (CharacterElement element in holder.content)
                            {
                                elements[element.name] = element;
                            }
                        }
                    }
                }
                return elements != null;
            }
        }

        /// <summary>
        /// Drops the clips and the element database, so the next scene loads them again. Clip
        /// references taken before are ignored from then on.
        /// </summary>
        public static void ClearStaticAssets()
        {
            characterAnimClipsManager.Clear();
            elements = null;
        }

        /// <summary>
        /// Needs ReadyToUse. Part names the database does not hold are skipped.
        /// </summary>
        public static CharacterGenerator CreateWithConfig(int heroID, string config)
        {
            CharacterGenerator generator = new CharacterGenerator();
            generator.heroID = heroID;
            string[] names = config.Split('|');
            generator.currentCharacter = names[0];
            generator.baseWraper = WraperManager.getWraper(names[0] + BASE_SUFFIX);
            for (int i = 1; i < names.Length; i++)
            {
                if (elements.ContainsKey(names[i]))
                {
                    generator.parts.Add(elements[names[i]]);
                }
                else
                {
                    Debug.LogError("no character element: " + names[i]);
                }
            }
            return generator;
        }

        public void SetRequiredAnims(List<string> anims)
        {
            requiredAnims = anims;
        }

        /// <summary>
        /// True once the skeleton, every part and the clips are loaded.
        /// </summary>
        public bool ConfigReady
        {
            get
            {
                bool ready = baseWraper.getAsset() != null;
                foreach (CharacterElement part in parts)
                {
                    ready = part.getBundleAssetWraper().getAsset() != null && ready;
                }
                if (requiredAnims != null && requiredAnims.Count > 0)
                {
                    ready = characterAnimClipsManager.ClipAssetReady(currentCharacter) && ready;
                }
                return ready;
            }
        }

        /// <summary>
        /// Needs ConfigReady. The model comes inactive; its HeroModelHolder gives back the material
        /// and clip references when it is destroyed.
        /// </summary>
        public GameObject Generate()
        {
            GameObject root = (GameObject)Object.Instantiate(baseWraper.getAsset().mainAsset);
            root.SetActive(false);
            Transform[] bones = root.GetComponentsInChildren<Transform>(true);

            HeroMaterialManager matManager = GameManager.getInstance().getHeroMaterialManager();
            // A model with no parts is its bare skeleton, with an empty mesh and no material.
            Material mat = null;
            Rect[] rects = null;
            if (parts.Count > 0)
            {
                if (matManager.isHit(heroID))
                {
                    mat = matManager.getShareMat(heroID);
                }
                else
                {
                    List<Texture2D> texes = new List<Texture2D>();
                    foreach (CharacterElement part in parts)
                    {
                        part.Load();
                        texes.Add(part.GetTex());
                    }
                    mat = matManager.createShareMat(heroID, texes.ToArray());
                }
                rects = matManager.getRects(heroID);
            }

            List<CombineInstance> combineInstances = new List<CombineInstance>();
            List<Transform> blendBones = new List<Transform>();
            List<Mesh> tempMeshes = new List<Mesh>();
            for (int index = 0; index < parts.Count; ++index)
            {
                SkinnedMeshRenderer smr = parts[index].GetSkinnedMeshRenderer();

                // The part's mesh is copied before its UVs are moved into the part's rect of the
                // packed texture, so the mesh asset itself is left as it was.
                Mesh mesh = (Mesh)Object.Instantiate(smr.sharedMesh);
                Vector2[] uvs = mesh.uv;
                for (int i = 0; i < uvs.Length; i++)
                {
                    uvs[i] = new Vector2(uvs[i].x * rects[index].width + rects[index].x, uvs[i].y * rects[index].height + rects[index].y);
                }
                mesh.uv = uvs;
                tempMeshes.Add(mesh);

                CombineInstance ci = new CombineInstance();
                ci.mesh = mesh;
                combineInstances.Add(ci);

                foreach (string boneName in parts[index].GetBoneNames())
                {
                    foreach (Transform bone in bones)
                    {
                        if (bone.name == boneName)
                        {
                            blendBones.Add(bone);
                            break;
                        }
                    }
                }
                Object.Destroy(smr.gameObject);
            }

            SkinnedMeshRenderer skin = root.AddComponent<SkinnedMeshRenderer>();
            skin.receiveShadows = false;
            skin.castShadows = false;
            skin.sharedMesh = new Mesh();
            skin.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, false);
            skin.bones = blendBones.ToArray();
            skin.materials = (mat != null) ? new Material[] { mat } : new Material[0];
            foreach (Mesh mesh in tempMeshes)
            {
                Object.Destroy(mesh);
            }

            HeroModelHolder holder = root.AddComponent<HeroModelHolder>();
            holder.setID(heroID, matManager.addRef(heroID));

            if (requiredAnims != null && requiredAnims.Count > 0)
            {
                Animation anim = root.animation;
                foreach (string animName in requiredAnims)
                {
                    AnimationClip clip = characterAnimClipsManager.GetClip(currentCharacter, animName);
                    if (clip != null)
                    {
                        anim.AddClip(clip, animName);
                    }
                }
                int clipHandle = characterAnimClipsManager.addRef(currentCharacter, requiredAnims);
                holder.setClip(currentCharacter, requiredAnims, clipHandle);
            }
            return root;
        }

        /// <summary>
        /// Unloads the skeleton's and the parts' bundles; models already generated keep their
        /// merged mesh and packed material.
        /// </summary>
        public void unloadAll()
        {
            baseWraper.unLoad(true);
            foreach (CharacterElement part in parts)
            {
                part.Unload();
            }
        }
    }
}

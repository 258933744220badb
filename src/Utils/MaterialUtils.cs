/*
 * Walks transform hierarchies recursively to adjust rendering. It sets one render queue on every
 * particle renderer, unloads the main textures of renderers marked with a TexturePathRecorder, and
 * reloads those renderers' textures from the Resources paths the recorder lists. Release and
 * reload visit children before their parent.
 */
using UnityEngine;

namespace utils
{
    public class MaterialUtils
    {
        public MaterialUtils()
        {
        }

        /// <summary>
        /// Covers the transform and all its descendants. Reading renderer.material gives each
        /// renderer its own material instance, so shared materials elsewhere keep their queue.
        /// </summary>
        public static void SetParticleRenderQueue(Transform particle, int rq)
        {
            if(particle != null)
            {
                if(particle != null && particle.particleSystem != null)
                {
                    particle.particleSystem.renderer.material.renderQueue = rq;
                }

                if(particle.childCount > 0)
                {
                    for (int i = 0; i < particle.childCount; i++)
                    {
                        Transform childObj = particle.GetChild(i);
                        SetParticleRenderQueue(childObj, rq);
                    }
                }
            }
        }

        public static void releaseAllMaterial(Transform root)
        {
            if(root != null)
            {
                int childCount = root.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    releaseAllMaterial(root.GetChild(i));
                }

                if(root.renderer != null)
                {
                    // Only renderers carrying a TexturePathRecorder are unloaded, since those are
                    // the ones reloadAllMaterial restores from recorded paths.
                    TexturePathRecorder recorder = root.GetComponent<TexturePathRecorder>();
                    if(recorder != null)
                    {
                        if(root.renderer.material != null && root.renderer.material != null && root.renderer.material.mainTexture != null)
                        {
                            Texture tex = root.renderer.material.mainTexture;
                            // Only the main texture of the renderer's first material is unloaded.
                            Resources.UnloadAsset(tex);
                        }
                    }
                }
            }
        }

        public static void reloadAllMaterial(Transform root)
        {
            if(root != null)
            {
                int childCount = root.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    reloadAllMaterial(root.GetChild(i));
                }

                if(root.renderer != null && root.renderer.material != null)
                {
                    TexturePathRecorder recorder = root.GetComponent<TexturePathRecorder>();
                    if(recorder != null)
                    {
                        // Recorded path i sets the main texture of material i, so the recorder
                        // must not list more paths than the renderer has materials. A path that
                        // fails to load leaves that texture null.
                        int len = recorder.path.Length;
                        for (int i = 0; i < len; i++)
                        {
                            root.renderer.materials[i].mainTexture = Resources.Load(recorder.path[i]) as Texture;
                        }
                    }
                }
            }
        }
    }
}

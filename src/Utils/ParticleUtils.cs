/*
 * Walks a transform hierarchy depth-first, handling each node before its children, to resume,
 * pause or resize every particle effect under a root. At each node a ParticleSystem takes
 * precedence over a legacy ParticleEmitter, so a node carrying both only has its ParticleSystem
 * touched. The size helpers multiply the current values, so running the resize walk twice with 2
 * leaves particles four times their original size.
 */
using UnityEngine;
using utils;

namespace utils
{
    public class ParticleUtils
    {

        public ParticleUtils()
        {
        }




        /// <summary>
        /// Nodes with neither particle component are skipped but their children are still visited;
        /// a null root ends the walk quietly.
        /// </summary>
        public static void restoreParticleSystem(Transform root)
        {
            if (root != null)
            {

                if (root.particleSystem != null)
                {
                    root.particleSystem.Play();
                }
                else if (root.particleEmitter != null)
                {
                    root.particleEmitter.enabled = true;
                }
                else
                {
                }
                int count = root.GetChildCount();
                for (int i = 0; i < count; i++)
                {
                    if (root.GetChild(i) != null)
                    {
                        restoreParticleSystem(root.GetChild(i));
                    }
                }
            }
        }






        /// <summary>
        /// Mirrors restoreParticleSystem node for node, so a pause followed by a restore on the
        /// same root reverses each component it touched.
        /// </summary>
        public static void pauseParticleSystem(Transform root)
        {
            if (root != null)
            {

                if (root.particleSystem != null)
                {
                    root.particleSystem.Pause();
                }
                else if (root.particleEmitter != null)
                {
                    root.particleEmitter.enabled = false;
                }
                else
                {
                }
                int count = root.GetChildCount();
                for (int i = 0; i < count; i++)
                {
                    if (root.GetChild(i) != null)
                    {
                        pauseParticleSystem(root.GetChild(i));
                    }
                }

            }
        }






        public static void scaleParticleRange(Transform root, float range)
        {
        }

        /// <summary>
        /// 缩放特效大小
        /// </summary>
        /// <param name="root"></param>
        /// <param name="particleSize"></param>
        public static void scaleRootTransform(Transform root, float particleSize)
        {

            if (root != null)
            {

                if (root.particleSystem != null)
                {
                    scaleParticleSystem(root.particleSystem, particleSize);
                }
                else if (root.particleEmitter != null)
                {
                    scaleParticle(root.particleEmitter, particleSize);
                }
                else
                {
                    scaleTransformSize(root, particleSize);
                }
                int count = root.GetChildCount();
                for (int i = 0; i < count; i++)
                {
                    if (root.GetChild(i) != null)
                    {
                        scaleRootTransform(root.GetChild(i), particleSize);
                    }
                }

            }
        }


        /// <summary>
        /// Start speed scales along with start size; for example scale 2 turns a start size of 0.5
        /// and a start speed of 3 into 1 and 6.
        /// </summary>
        private static void scaleParticleSystem(ParticleSystem ps, float scale)
        {

            ps.startSize *= scale;
            ps.startSpeed *= scale;
        }
        private static void scaleTransformSize(Transform trans, float scale)
        {
        }
        /// <summary>
        /// Legacy emitters get the same treatment: both size bounds and the world velocity vector
        /// are multiplied, so scale 0.5 halves a velocity of (0, 4, 0) to (0, 2, 0).
        /// </summary>
        private static void scaleParticle(ParticleEmitter particle, float scale)
        {

            particle.minSize *= scale;
            particle.maxSize *= scale;

            particle.worldVelocity *= scale;

        }
    }
}

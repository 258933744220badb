/*
 * Builds a particle effect that spells out a skill name of up to five characters. The constructor
 * loads the particle prefab under the given parent and hides the five numbered slots under its zi
 * child. For each character it renders a font prefab and copies that material onto the chosen
 * slot's particle renderer; the font objects are then destroyed. Slot choice and any shift come
 * from the two tables, indexed by name length and character position. onEffect and onDestoryed do
 * nothing.
 */
using efx;
using UnityEngine;
using utils;

namespace COTK.Controllers.listeners.skillListener
{
    public class ParticleSkillNameEffect : IGameEfx
    {
        private const int MAX_TEXT_SIZE = 5;
        /// <summary>
        /// Row is the name length minus one, column is the character index, and the value is a
        /// zero-based slot; a three-character name uses slots 1, 2 and 3, which are the children
        /// named 2, 3 and 4.
        /// </summary>
        private static readonly int[,] showState = new int[,]  
        {
                { 2,0,0,0,0 },  
                { 1,3,0,0,0 },  
                { 1,2,3,0,0 },
                { 0,1,3,4,0 },
                { 0,1,2,3,4 }
        };
        /// <summary>
        /// Indexed like showState, giving a world-space offset per character; only four-character
        /// names move, with the first two slots shifted +1 on x and the last two -1.
        /// </summary>
        private static readonly Vector3[,] moveDir = new Vector3[,]
        {
                {new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f)},
                {new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f)},
                {new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f)},
                {new Vector3(1f,0f,0f) ,new Vector3(1f,0f,0f) ,new Vector3(-1f,0f,0f) ,new Vector3(-1f,0f,0f) ,new Vector3(0f,0f,0f)},
                {new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f) ,new Vector3(0f,0f,0f)}
        };
        private ParticleSystem particle;
        public ParticleSkillNameEffect(string particleName,string skillName,string font,Transform parent)
        {
            
            Transform particleTrans = TransformUtil.getInstance().loadTransform(particleName);
            if (particleTrans != null)
            {
                particle = particleTrans.particleSystem;
                particleTrans.parent = parent;
                // Placed 7 units below the parent, then turned half a turn (PI radians) about its
                // local up axis.
                particleTrans.localPosition = new Vector3(0, -7f, 0);
                particleTrans.localRotation = Quaternion.identity;
                particleTrans.localScale = Vector3.one;
                particleTrans.RotateAroundLocal(Vector3.up, Mathf.PI);

                Transform zi = FindTransformByName.findChild(particleTrans, "zi");
                Transform[] emObjs = new Transform[MAX_TEXT_SIZE];
                // Children are named 1 to 5; all start hidden so only the slots in use show.
                for (int i = 1; i <= MAX_TEXT_SIZE; i++)
                {
                    Transform chk = zi.FindChild(i.ToString());
                    chk.renderer.enabled = false;
                    emObjs[i - 1] = chk;
                }

                char[] texts = skillName.ToCharArray();
                // Longer names are logged and abandoned, leaving the particle with all slots
                // hidden.
                if (texts.Length > MAX_TEXT_SIZE) 
                {
                    Debug.LogError("skill name length exceed max length");
                    return;
                }
                Transform[] ttrans = new Transform[texts.Length];
                for (int i = 0; i < texts.Length; i++)
                {
                    
                    Transform text = TransformUtil.getInstance().loadTransform(font);
                    ttrans[i] = text;
                    UILabel label = text.gameObject.GetComponent<UILabel>();
                    label.text = texts[i].ToString();
                    
                    // The slot's particle renderer takes the label's shared material, so the slot
                    // draws with what the label renders.
                    ParticleSystemRenderer mr = ((ParticleSystem)(emObjs[showState[texts.Length - 1, i]].particleSystem)).renderer as ParticleSystemRenderer;
                    MeshFilter mf = text.GetComponent<MeshFilter>();
                    mr.sharedMaterial = text.renderer.sharedMaterial;
                    text.renderer.enabled = true;
                    emObjs[showState[texts.Length - 1, i]].renderer.enabled = true;


                    // Adds the offset to the slot's world position; the offset is zero for every
                    // length except four.
                    emObjs[showState[texts.Length-1,i]].position += moveDir[texts.Length-1,i];


                }
                for (int i = 0; i < texts.Length; i++)
                {

                    // The label objects are destroyed once their materials have been handed to the
                    // slots.
                    GameObject.Destroy(ttrans[i].gameObject);
                }
            }
        }
        public override void onDestoryed()
        {

        }

        public override void onEffect()
        {

        }
    }
}

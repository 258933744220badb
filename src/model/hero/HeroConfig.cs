/*
 * Protobuf-serialized visual setup for one hero: model name, sizes, materials, bone effects and an
 * animation table. animMapping maps a game state to indices into anims, and getAnim and getAnims
 * resolve a state through it. setAnim also derives requiredAnims, the list of distinct clip names.
 * The tags, not the field order, identify fields on the wire, so changing a number breaks reading
 * stored data.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace model.hero
{
	[ProtoContract]
	public class HeroConfig
	{
		public const int MODELPARTSNUM = 8;
        [ProtoMember(1)]
		protected int id;
		[ProtoMember(2)]
		protected string modelName;
        [ProtoMember(7)]
		protected List<BoneEFX> efxBones = new List<BoneEFX>();
		[ProtoMember(3)]
		protected float size;
		[ProtoMember(4)]
		protected float shadowSize;
		[ProtoMember(5)]
		protected List<string> partsIndex;
        [ProtoMember(6)]
		protected List<string> mats;
        [ProtoMember(8)]
		protected Dictionary<int, string> skillActions = new Dictionary<int, string>();
		[ProtoMember(9)]
		protected Dictionary<int, List<int>> animMapping;
		[ProtoMember(10)]
		protected string keyPosName;
		[ProtoMember(11)]
		protected HeroAnimInfo[] anims;
		[ProtoMember(12)]
		protected List<string> requiredAnims;
	
		public HeroConfig()
		{
		}

		public int getID()
		{
			return this.id;
		}

		public void setID(int id)
		{
			this.id = id;
		}

		public void setAnimMapping(Dictionary<int, List<int>> animMapping)
		{
			this.animMapping = animMapping;
		}

		public void setSize(float size)
		{
			this.size = size;
		}

		public float getSize()
		{
			return this.size;
		}

		public void setshadowSize(float shadowSize)
		{
			this.shadowSize = shadowSize;
		}

		public float getshadowSize()
		{
			return this.shadowSize;
		}

		public void addBonesEfx(string boneName, string boneEfx, float scale)
		{
			// BoneEFX is a struct filled field by field, so each added entry is a copy.
			BoneEFX item;
			item.boneName = boneName;
			item.boneEfx = boneEfx;
			item.scale = scale;
			this.efxBones.Add(item);
		}

		public List<BoneEFX> getBones()
		{
			return this.efxBones;
		}

		public string[] getMats()
		{
			// ToArray returns a copy, unlike getBones, which returns the live list.
			return this.mats.ToArray();
		}

		public void setMats(List<string> mats)
		{
			this.mats = mats;
		}
		
		public void setAnim(HeroAnimInfo[] anims)
		{
			this.anims = anims;
			// requiredAnims is rebuilt from scratch, so it always matches the last array passed
			// in.
			this.requiredAnims = new List<string>();
			foreach ( HeroAnimInfo anim in anims )
			{
				if ( anim == null )
					continue;
				// For example, entries "idle;run" and "run" give ["idle", "run"]: split parts keep
				// first-seen order and repeats are dropped.
				string[] anims_in_one = anim.animName.Split(';');
				foreach ( string s in anims_in_one )
				{
					if ( !this.requiredAnims.Contains(s) )
					{
						this.requiredAnims.Add(s);
					}
				}
			}
		}

		public List<string> RequiredAnims 
		{
			get
			{
				return this.requiredAnims;
			}
		}

		public HeroAnimInfo[] getAllAnims(){
			return this.anims;
		}


		public HeroAnimInfo getAnim(int gameState)
		{
			if(this.animMapping == null || !this.animMapping.ContainsKey(gameState))
			{
				Debug.LogError(this.id + " " + gameState);
				return null;
			}
			if (this.animMapping[gameState].Count > 0)
			{
				// Range's upper bound is exclusive, so a list {2, 5} picks position 0 or 1 and
				// returns anims[2] or anims[5].
				int num = UnityEngine.Random.Range(0, this.animMapping[gameState].Count);
				return this.anims[this.animMapping[gameState][num]];
			}
			// A state mapped to an empty list returns null without logging.
			return null;
		}

		public HeroAnimInfo[] getAnims(int gameState)
		{
			List<HeroAnimInfo> list = new List<HeroAnimInfo>();
			if(this.animMapping == null)
			{
				Debug.Log(string.Format("hero {0} anim mapping is null...", id.ToString()));
				return null;
			}
			if (this.animMapping.ContainsKey(gameState))
			{
				foreach ( int num2 in this.animMapping[gameState] )
				{
					list.Add(this.anims[num2]);
				}
				// A state with an empty list yields an empty array rather than null.
				return list.ToArray();
			}
			return null;
		}

		public string getModelName()
		{
			return this.modelName;
		}

		public void setModelName(string name)
		{
			this.modelName = name;
		}

		public string getKeyPosName()
		{
			return this.keyPosName;
		}

		public void setKeyPosName(string name)
		{
			this.keyPosName = name;
		}
	}
}

/*
 * Binds the player's battle resource UI, found by scene object name, into the inherited label,
 * totallabel and mask maps, keyed by resource name. Callers hand in new original and current
 * amounts through updateTarget. onEffect does nothing here.
 */
using UnityEngine;
using System.Collections.Generic;
using model;

namespace efx{
	//资源更新的操作
	public class BattleResourceUpdateEfx : ResourceUpdateEfx
	{
		// Use this for initialization
		public BattleResourceUpdateEfx(float deltaTime) : base(deltaTime){
			// The maps are cleared first so that the Add calls below cannot hit a key that is
			// already present, which Dictionary.Add would reject.
			label.Clear();
			totallabel.Clear();
			mask.Clear();
			
			
			// GameObject.Find returns null for a missing or inactive object, and that null is
			// stored as is.
			GameObject woodlable = GameObject.Find("woodLable");
			GameObject woodLabelGameTotal = GameObject.Find("woodLable2");
			GameObject woodMask = GameObject.Find("WoodJinduCenter");
			label.Add(GameResource.WOOD.ToString(),woodlable);
			totallabel.Add(GameResource.WOOD.ToString(),woodLabelGameTotal);
			mask.Add(GameResource.WOOD.ToString(),woodMask);
			
			
			
			
			
			
			GameObject foodlable = GameObject.Find("foodLable");
			GameObject foodLabelGameTotal = GameObject.Find("foodLable2");
			GameObject foodMask = GameObject.Find("FoodJinduCenter");
			label.Add(GameResource.FOOD.ToString(),foodlable);
			totallabel.Add(GameResource.FOOD.ToString(),foodLabelGameTotal);
			mask.Add(GameResource.FOOD.ToString(),foodMask);
			
			
			GameObject silverlable = GameObject.Find("silverLable");
			GameObject silverLabelGameTotal = GameObject.Find("silverLable2");
			GameObject silverMask = GameObject.Find("SilverJinduCenter");
			// Silver UI objects are stored under the GOLD key.
			label.Add(GameResource.GOLD.ToString(),silverlable);
			totallabel.Add(GameResource.GOLD.ToString(),silverLabelGameTotal);
			mask.Add(GameResource.GOLD.ToString(),silverMask);
		}
		
		
		public void updateTarget(Dictionary<string,int> org,Dictionary<string,int> ex){
			
			if(this.org==null){
				this.org = org;
				current = ex;
			}else{
				this.org = org;
				current = ex;
			}
			
			// Stamps the time of the update into the inherited lastTime.
			lastTime = Time.time;
		}
		
		
		// Update is called once per frame
		public override void onEffect () {
			
			

		}
		
		
		
	}}

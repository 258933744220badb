/*
 * Rebinds the battle resource display to the rival's wood, food and silver labels. The base
 * constructor runs first, and then its label and mask maps are cleared. totallabel keeps the base
 * entries, and silver is stored under the GOLD key.
 */
using UnityEngine;
using model;

namespace efx{
	//资源更新的操作
	public class BattleEnemyResourceUpdateEfx : BattleResourceUpdateEfx
	{
		// Use this for initialization
		public BattleEnemyResourceUpdateEfx(float deltaTime) : base(deltaTime){
			label.Clear();
			mask.Clear();
			
			
			GameObject woodlable = GameObject.Find("WoodRivallable");
			label.Add(GameResource.WOOD.ToString(),woodlable);
			
			
			GameObject foodlable = GameObject.Find("FoodRivallable");
			label.Add(GameResource.FOOD.ToString(),foodlable);
			
			
			GameObject silverlable = GameObject.Find("SilverRivallable");
			label.Add(GameResource.GOLD.ToString(),silverlable);
		}
		
		
		
		
		// Update is called once per frame
		public override void onEffect () {
			
			

		}
		
		
		
	}}

/*
 * Defines a guide entry: a Condition and a Result, each pairing a type array with a value array,
 * plus a description and a weight.
 */
using UnityEngine;
using utils;	
namespace model.guide{
	public struct Condition{
		public guideConditionType[] conditionType;
		public int[] conditionVals;
		public Condition(guideConditionType[] conditionType,int[] conditionVals){
			this.conditionType = conditionType;
			this.conditionVals = conditionVals;
		}
	}

	public struct Result{
		public guideResultType[] resultType;
		public int[] results;
		public Result(guideResultType[] resultType,int[] results){
			this.resultType = resultType;
			this.results = results;
		}
	}

	/// <summary>
	/// The ID is stored but has no getter. getCondition and getResult return struct copies whose
	/// arrays are still the same array objects.
	/// </summary>
	public class guide{
		private int ID;
		private string desc;
		private Condition con;
		private Result ret;
		private int weight;
		public guide(int id, string desc, Condition con, Result ret, int weight){
			this.ID = id;
			this.desc = desc; 
			this.con = con;
			this.ret = ret;
			this.weight = weight;
		}

		public int getWeight(){
			return weight;
		}

		public string getDesc(){
			return desc;
		}

		public Condition getCondition(){
			return con;
		}

		public Result getResult(){
			return ret;
		}
	}
}

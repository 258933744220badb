/*
 * Loads guide entries from the config/guide resource once, in the constructor, and hands them out
 * as a list. Each guide element under the root supplies comma-separated condition and result types
 * and values, a description and a weight. Entries get IDs 0, 1, 2 in document order.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using utils;	

namespace model.guide{
	public class GuidePool {
		private const string PATH = "config/guide";
		private const string ELE_GUIDES = "guides";
		private const string ELE_GUIDE = "guide";

		private const string ELE_CONDITION = "con";
		private const string ELE_CONDITIONDATA = "conData";
		private const string ELE_RESULT = "ret";
		private const string ELE_RESULTDATA = "retData";
		private const string ELE_DESC = "desc";
		private const string ELE_WEIGHT = "weight";
		private const int INTERVAL_TIME= 15;
		private float lastTime;
		private List<guide> guideLst;

		public GuidePool(){
			guideLst = new List<guide> ();
			loadGuide ();
		}

		public List<guide> getGuides(){
			return guideLst;
		}

		private void loadGuide(){
			TextAsset textAsset = (TextAsset)Resources.Load(PATH);
			XmlDocument xmlDoc=new XmlDocument();
			xmlDoc.LoadXml(textAsset.text);

			XmlElement root=xmlDoc.DocumentElement ;
			// Only direct guide children of the root element are read.
			XmlNodeList xmlNodeList = root.SelectNodes(ELE_GUIDE);
			int guideID = 0;
			foreach(XmlNode node in xmlNodeList){

				string conditionTypeStr = node.Attributes[ELE_CONDITION].Value;
				// Types and values are split separately, and nothing checks that their counts
				// agree.
				string[] conditionTypes =  conditionTypeStr.Split(',');

				string conditionDataStr = node.Attributes[ELE_CONDITIONDATA].Value;
				string[] condtionDatas = conditionDataStr.Split(',');

				global::model.guide.guideConditionType[] conTypes = new guideConditionType[conditionTypes.Length];
				for(int i=0;i<conTypes.Length;i++){
					// Enum.Parse accepts either a member name or a numeric string; an unknown name
					// throws.
					conTypes[i] = (guideConditionType)(int)Enum.Parse(typeof(guideConditionType), conditionTypes[i]);
				}
				int[] conVals = new int[condtionDatas.Length];
				for(int i=0;i<conVals.Length;i++){
					// For example, conData="3,10" gives {3, 10}; a blank or non-numeric part
					// throws FormatException.
					conVals[i] = int.Parse(condtionDatas[i]);
				}

				string resultTypeStr = node.Attributes[ELE_RESULT].Value;
				string[] resultTypes =  resultTypeStr.Split(',');

				string resultDataStr = node.Attributes[ELE_RESULTDATA].Value;
				string[] resultDatas = resultDataStr.Split(',');

				global::model.guide.guideResultType[] retTypes = new guideResultType[resultTypes.Length];
				for(int i=0;i<retTypes.Length;i++){
					retTypes[i] = (guideResultType)(int)Enum.Parse(typeof(guideResultType), resultTypes[i]);
				}
				int[] rets = new int[resultDatas.Length];
				for(int i=0;i<rets.Length;i++){
					rets[i] = int.Parse(resultDatas[i]);
				}

				string desc = node.Attributes[ELE_DESC].Value;

				Condition con = new Condition(conTypes,conVals);
				Result ret = new Result(retTypes,rets);
				// A missing attribute makes node.Attributes[...] null, which throws and aborts the
				// constructor.
				int weight = int.Parse(node.Attributes[ELE_WEIGHT].Value);
				global::model.guide.guide _guide = new global::model.guide.guide(guideID, desc, con, ret, weight);
				guideLst.Add(_guide);
				guideID++;
			}
			xmlDoc = null;
		}
	}
}

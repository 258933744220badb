/*
 * Extension returning an attribute's value, else defaultValue.ToString(), else an empty string
 * when missing or empty.
 */
using UnityEngine;
using System.Xml;

namespace model
{
	public static class XmlHelper 
	{
		public static string GetValue(this XmlNode node, string tag, object defaultValue = null)
		{
			if (null != node.Attributes[tag] && !string.IsNullOrEmpty (node.Attributes [tag].Value))
				return node.Attributes [tag].Value;
			return null != defaultValue ? defaultValue.ToString () : string.Empty;
		}
	}
}

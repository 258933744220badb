using System.Collections.Generic;

namespace DrasaNia.Framework
{
	/// <summary>
	/// Language file data interface.
	/// </summary>
	public interface ILanguage
	{
		int SourceID
		{ get; set; }
		
		string Name
		{ get; set; }
		
		/// <summary>
		/// Texts are tag-keyed entries under one SourceID and Name.
		/// </summary>
		List<TagText> TextList
		{ get; set; }
	}
}

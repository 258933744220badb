namespace view.ui
{
	/// <summary>
	/// Indices into the atlas array of the full-screen background menu (UIFullBGMenu.setBGAtlas).
	/// </summary>
	public class BGAtlasTools
	{
		public enum BGEnum
		{
			HERO,
			WELFARE
		}
	}
}

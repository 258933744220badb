namespace model
{
	/// <summary>
	/// Names of the music and sound clips. AudioManager.Play looks music up under audio/music/ and
	/// PlaySound looks sounds up under audio/sound/.
	/// </summary>
	public class AudioConstants
	{
		public const string MUSIC_TOWN = "bgm_town";

		public const string MUSIC_BATTLE = "bgm_battle";

		public const string MUSIC_BATTLEWIN = "bgm_battlewin";

		public const string MUSIC_BATTLELOSE = "bgm_battlelose";

		public const string SOUND_BUTTONCLICK = "ui_buttonclick";

		public const string SOUND_BUTTONCANCEL = "ui_buttoncancel";

		public const string SOUND_ENTERGAME = "ui_entergame";

		public const string SOUND_EXPLEVELUP = "ui_explevelup";

		public const string SOUND_FINISHIQUEST = "ui_finishquest";

		public const string SOUND_GACHAHIGH = "ui_gachahigh";

		public const string SOUND_GAINMONEY = "ui_gainmoney";

		public const string SOUND_GAINRMB = "ui_gainrmb";

		public const string SOUND_HEROEVO = "ui_heroevo";

		public const string SOUND_HEROLEVELUP = "ui_herolevelup";

		public const string SOUND_HEROPROMOTION = "ui_heropromotion";

		public const string SOUND_PLAYERLEVELUP = "ui_playerlevelup";
	}
}

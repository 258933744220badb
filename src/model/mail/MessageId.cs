namespace model.mail
{
	/// <summary>
	/// Mail requests of the mail box, by their request type in CYMEZO.Game.MessageCode.
	/// </summary>
	public enum MessageId
	{
		CS_GETMAIL = CYMEZO.Game.MessageCode.FetchMailList,
		CS_READMAIL = CYMEZO.Game.MessageCode.ReadMail
	}
}

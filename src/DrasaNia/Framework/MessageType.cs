/*
 * Message kinds; Unknown is another name for UnKnown, and both are the zero value.
 */
namespace DrasaNia.Framework
{
	public enum MessageType
	{
		UnKnown,
		Request,
		Response,
		Unknown = UnKnown
	}
}

/*
 * Declares two (sender, args) event delegates, LockContentedEventHandler and
 * TypeFormatEventHandler.
 */
namespace ProtoBuf.Meta
{
	public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);

	public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}

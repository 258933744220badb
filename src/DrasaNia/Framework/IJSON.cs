/*
 * Converts an implementer to a JSON form, returned as a plain object.
 */
namespace DrasaNia.Framework
{
	public interface IJSON
	{
		object ToJSON();
	}
}

/*
 * Serialize turns an entity into a string, and Deserialize takes a string back in.
 */
namespace DrasaNia.Framework
{
	public interface ISourceEntity
	{
		string Serialize();
		
		void Deserialize(string data);
	}
}

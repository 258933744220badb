/*
 * Declares a data faker with parameterless FakeData and RestoreData methods.
 */
namespace OBRONEX.IntroSystem
{
	public interface IDataFaker
	{
		void FakeData();

		void RestoreData();
	}
}

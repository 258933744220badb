/*
 * Declares a payment contract with one pay method that takes an integer amount.
 */
namespace COTK.Controllers
{
	public interface IPayInterface
	{
		void pay(int amount);
	}
}

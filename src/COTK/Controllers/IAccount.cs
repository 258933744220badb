/*
 * Declares an account contract with a single parameterless login method.
 */
namespace COTK.Controllers{
public interface IAccount{
	void login();
}
}

/*
 * Marks an object that the service locator can hold: loaders, event, input and script managers,
 * the running Adventure. It asks for no members.
 */
namespace PelveTec.Services
{
	public interface IService
	{
	}
}

/*
 * Contract to register files with an access code, fetch their headers, and clear.
 */
namespace AlvavioBase
{
	public interface IRegisteredAlvavioManager
	{
		void Clear();
		AlvavioHeader GetHeader(string fileName);
		void RegisterAlvavio(string fileName,string accessCode,bool isAdmin);
	}
}

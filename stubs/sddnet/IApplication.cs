// Stand-in for the DalteRia runtime (sddnet): the application interface the callers hold.
namespace DalteRia
{
	public interface IApplication
	{
		bool IsAtomExist(string name, AtomType type);
		string GetAtomText(string name, AtomType type);
	}
}

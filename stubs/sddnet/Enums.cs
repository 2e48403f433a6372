// Stand-in for the DalteRia runtime (sddnet): the enums, with every spelling the callers use.
// Spellings of one meaning are aliases of one value.
namespace DalteRia
{
	public enum AtomType
	{
		Effective = 0, PAT_TEXT = Effective, Literal = Effective, Text = Effective,
		Description = 1,
		Message = 2, AT_MESSAGE = Message,
		Gui = 3, ATOMTYPE_GUI = Gui,
		Aggregate = 4, PPA_AGGREGATE = Aggregate,
	}

	public enum LanguageCode
	{
		Neutral = 0, English = 1, sdLCenus = English, French = 2, German = 3, Spanish = 4, Italian = 5,
	}
}

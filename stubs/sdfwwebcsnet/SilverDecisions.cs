// Stand-in for the web framework (sdfwwebcsnet): the selection-buffer filter interfaces.
namespace SilverDecisions
{
	using DalteRia;

	/// <summary>A selection-buffer filter.</summary>
	public interface ISBFilter
	{
	}

	/// <summary>Reads the selection buffer's lines into a card instance with a WHERE clause.</summary>
	public interface ISBDataAccess
	{
		void LoadSelectionBufferData(CardInstance cinst, string strWhereClause);
	}
}

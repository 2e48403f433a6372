/*
 * The data helpers and generators (jobs D1-D10), each joined on the sample as an application
 * would and giving text to show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalteRia;
using DalteRia.Toolkit;
using DalteRia.Toolkit.Web;

namespace ToolkitSample
{
	/// <summary>A plain folder as the generators' project folder.</summary>
	public class PlainFolder : TypedInstanceGenBase.IProjectFolder
	{
		readonly string m_dir;

		public PlainFolder(string dir) { m_dir = dir; Directory.CreateDirectory(dir); }

		string Path(string name) { return System.IO.Path.Combine(m_dir, name); }

		public StreamWriter CreateFile(string name) { return new StreamWriter(Path(name), false, Encoding.UTF8); }
		public StreamReader OpenForReading(string name) { return new StreamReader(Path(name), Encoding.UTF8); }
		public StreamWriter OpenForWriting(string name) { return new StreamWriter(Path(name), false, Encoding.UTF8); }
		public void DeleteFile(string name) { File.Delete(Path(name)); }
		public bool IsFileExistInFolder(string name) { return File.Exists(Path(name)); }
		public bool IsFileExistInProject(string name) { return File.Exists(Path(name)); }
		public string[] GetFileList() { return Directory.GetFiles(m_dir).Select(System.IO.Path.GetFileName).ToArray(); }
	}

	/// <summary>The name clashes the generators report, as text.</summary>
	public class TextLog : TypedInstanceGenBase.ILog
	{
		public readonly StringBuilder Text = new StringBuilder();

		public void LogClashBetweenGrpAndCrdName(Card crd, Group grp, string name) { Text.AppendLine("Card " + crd.Name + " and group " + grp.Name + " both give " + name); }

		public void LogClashError(string name, TypedInstanceGenBase.ClashObjectType baseType, TypedInstanceGenBase.ClashObjectType propType)
		{
			Text.AppendLine(name + ": " + propType + " clashes with a base " + baseType);
		}
	}

	/// <summary>The orders' history: who did what and when, in H_ORDERS.</summary>
	public class OrderHistory : HistoricBase
	{
		public OrderHistory(DalteRia.Application app)
			: base(null, "H_", null, LogTypeE.AtAll, app.Cards["CUSTOMERS"].FindCardGroup("ORDERS"), app.Groups["LOGINFO"], null, true) { }

		protected override bool FillLogRecord(LogTypeE eType, GroupInstance ginstSrc, GroupInstance ginstLogRecord)
		{
			ginstLogRecord.Group.Fields["LOGTYPE"].Value = eType.ToString().Substring(2, 1);
			ginstLogRecord.Group.Fields["LOGUSER"].Value = m_app.UserName;
			ginstLogRecord.Group.Fields["LOGDATE"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
			return true;
		}
	}

	/// <summary>A filter on the customers: a range on the number, a pattern on the name, equality elsewhere.</summary>
	public class CustomerFilter : SBFilterBase, SilverDecisions.ISBDataAccess
	{
		public CustomerFilter(DalteRia.Application app) : base(app.Groups["CUSTOMER"]) { WildCharAny = '*'; }

		protected override string BuildWhereClause(AndOrE eType, out string strFilterClause)
		{
			string[] arrOp = m_arrFld.Select(f => f.Name == "CUSTNO" ? Between : "=").ToArray();
			return BuildWhereClause(eType, arrOp, out strFilterClause);
		}

		public void LoadSelectionBufferData(CardInstance cinst, string strWhereClause) { cinst.ReadFromDb(false); }
	}

	public static class DataJobs
	{
		public static readonly Dictionary<string, Func<DalteRia.Application, string>> All = new Dictionary<string, Func<DalteRia.Application, string>>
		{
			{ "D1 Typed instances (C#)", app => TypedInstances(app, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ToolkitSample", "TypedInstances"), false) },
			{ "D1 Typed instances (VB)", app => TypedInstances(app, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ToolkitSample", "TypedInstancesVB"), true) },
			{ "D2 Web-service adapters", app => WebServiceAdapters(app, false) + WebServiceAdapters(app, true) },
			{ "D3 Report", app => File.ReadAllText(Report(app)) },
			{ "D4 Selection-buffer filter", app => Filter(app, "1", "3", "*a*") },
			{ "D5 History of the orders", app => History(app) },
			{ "D6 Changed-row detector", app => ChangedRow(app) },
			{ "D7 Delete customers 1 and 3", app => DeleteCustomer(app, "1") + DeleteCustomer(app, "3") },
			{ "D8 Group instance as a DataTable", app => DataTable(app) },
			{ "D9 Keys and records", app => Keys(app) },
			{ "D10 Keyword search", app => KeywordSearch("SELECT 'end' FROM T <!-- end --> WHERE X = 1 END") },
		};

		/// <summary>A job run from the menu. The instances it makes become their groups' active ones: each group's
		/// active instance is kept around it and made active again after, with a notice, so the forms' boxes,
		/// Save and Delete act on the customers they showed, not on the job's.</summary>
		public static string Run(DalteRia.Application app, string job)
		{
			var groups = new List<Group>();
			foreach (Group grp in app.Groups)
			{
				grp.SaveActiveGroupInstance();
				groups.Add(grp);
			}
			try { return All[job](app); }
			finally
			{
				foreach (Group grp in groups)
					grp.RestoreActiveGroupInstance(true);
			}
		}

		/// <summary>A new instance of the card, read from the database; its root instance, made its group's active
		/// one, is so with a notice: the boxes bound to its fields, in every form, show it.</summary>
		public static CardInstance Read(DalteRia.Application app, string card)
		{
			CardInstance cinst = app.Cards[card].CardInstances.Add();
			cinst.ReadFromDb(false);
			cinst.RootGroupInstance.Select(false, true);
			return cinst;
		}

		/// <summary>D1: TypedConfig.xml written, then every card's and group's typed instances regenerated into the folder.</summary>
		public static string TypedInstances(DalteRia.Application app, string dir, bool vb)
		{
			var folder = new PlainFolder(dir);
			TypedInstanceGenBase.SaveConfigInfo(folder, app.SystemName, app.ProgramName, app.ConnectionName, app.UserName, app.LanguageCode,
				"CC", "GC", "gi", "fld", "Sample", "", "DalteRia.TypedCardInstanceBase", "DalteRia.TypedGroupInstanceBase", false);
			var log = new TextLog();
			TypedInstanceGenBase gen = vb ? (TypedInstanceGenBase)new TypedInstanceGenForVB() : new TypedInstanceGenForCS();
			gen.RegenerateTypedInstance(app, log, folder, true);
			return log.Text + string.Join(Environment.NewLine, folder.GetFileList().OrderBy(f => f));
		}

		/// <summary>D2: the web-service adapter classes and their save/load methods for the CUSTOMERS card.</summary>
		public static string WebServiceAdapters(DalteRia.Application app, bool vb)
		{
			WebServicesGenBase gen = vb ? (WebServicesGenBase)new WebServicesGenForVB() : new WebServicesGenForCS();
			Card card = app.Cards["CUSTOMERS"];
			return gen.GenerateCardClass(card, 4, "", "", "GC") + gen.GenerateCardSerializationFunctions("Sample", card, 4);
		}

		/// <summary>D3: the HTML report of the CUSTOMERS card instance with its child lines; the path of the page.</summary>
		public static string Report(DalteRia.Application app)
		{
			CardInstance cinst = Read(app, "CUSTOMERS");
			const string xsl = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
				+ "<xsl:template match='/'><html><body><h1>Customers</h1><table>"
				+ "<xsl:for-each select='//CUSTOMER/LINES/LINE'><tr><td><xsl:value-of select='NAME'/></td>"
				+ "<td><xsl:value-of select='STATUS/@DESCRIPTION'/></td><td><xsl:value-of select='count(ORDERS/LINES/LINE)'/></td></tr></xsl:for-each>"
				+ "</table></body></html></xsl:template></xsl:stylesheet>";
			return new GenXSLReport().GenerateHTMLReport(cinst, xsl, true);
		}

		/// <summary>D4: customers numbered from..to whose name matches the pattern (an empty value adds no condition).</summary>
		public static string Filter(DalteRia.Application app, string from, string to, string name)
		{
			using (var filter = new CustomerFilter(app))
			{
				GroupInstance param = filter.ParamGroupInstance;
				param.Select(false, false);
				param.AddBlankLine();
				param.Group.Fields["CUSTNO"].Value = from;
				param.Group.Fields["_0"].Value = to;
				param.Group.Fields["NAME"].Value = name;
				filter.SetFilter(SBFilterBase.AndOrE.AND);
				CardInstance cinst = app.Cards["CUSTOMERS"].CardInstances.Add();
				filter.ReadCardUsingFilterV(cinst, null, filter);
				// The filter stays on the card as the selection buffer's; this job shows it once.
				cinst.Card.ChildCardGroups[0].SetSelectSqlWhere("");
				var sb = new StringBuilder(filter.WhereClause + Environment.NewLine + filter.FilterClause + Environment.NewLine);
				for (int i = 0; i < cinst.RootGroupInstance.LineCount; i++)
				{
					cinst.RootGroupInstance.SelectLine(i, false, false);
					sb.AppendLine(app.Field("CUSTOMER", "NAME").Value);
				}
				return sb.ToString();
			}
		}

		/// <summary>D5: an order inserted, updated and deleted under the orders' history; the history table after.</summary>
		public static string History(DalteRia.Application app)
		{
			using (new OrderHistory(app))
			{
				CardInstance cinst = Read(app, "CUSTOMERS");
				GroupInstance orders = cinst.RootGroupInstance.GetChild(0, false, false);
				orders.Select(false, false);
				orders.AddBlankLine();
				app.Field("ORDERS", "CUSTNO").Value = app.Field("CUSTOMER", "CUSTNO").Value;
				app.Field("ORDERS", "ORDERNO").Value = "99";
				app.Field("ORDERS", "AMOUNT").Value = "10.00";
				cinst.UpdateToDb();
				app.Field("ORDERS", "AMOUNT").Value = "12.00";
				cinst.UpdateToDb();
				orders.DeleteLine();
				cinst.UpdateToDb();
			}
			var sb = new StringBuilder();
			SqlCursor cur;
			using (SqlCommand cmd = app.DataConnection.SqlCommands.Open("SELECT LOGTYPE, LOGUSER, CUSTNO, ORDERNO, AMOUNT FROM H_ORDERS", SqlOptimization.None))
				if (cmd.Execute(out cur) == 0)
					while (cur.Next() == 0)
						sb.AppendLine(string.Join("\t", Enumerable.Range(0, 5).Select(i => cur.GetColumnValue(i))));
			return sb.ToString();
		}

		/// <summary>D6: a customer's name saved after another user changed the row's stamp (cancelled), then
		/// saved again after reading the row anew (goes through).</summary>
		public static string ChangedRow(DalteRia.Application app)
		{
			var sb = new StringBuilder();
			CardInstance cinst = app.Cards["CUSTOMERS"].CardInstances.Add();
			using (var detector = new DataChangedDetector(cinst, app.Cards["CUSTOMERS"].FindCardGroup("CUSTOMER"), null))
			{
				detector.DataChanged += delegate { sb.AppendLine("DataChanged: the row changed since it was read"); };
				cinst.ReadFromDb(false);
				app.Field("CUSTOMER", "NAME").Value = "Ada King";
				using (SqlCommand cmd = app.DataConnection.SqlCommands.Open("UPDATE CUSTOMER SET LASTUPD = :STAMP WHERE CUSTNO = :CUSTOMER.CUSTNO", SqlOptimization.None))
				{
					cmd.SetParameterValue("STAMP", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), FieldType.DateTime);
					cmd.Execute();
				}
				sb.AppendLine("Save after another user's change: " + (cinst.UpdateToDb() == 0 ? "saved" : "cancelled"));
				cinst.ReadFromDb(false);
				app.Field("CUSTOMER", "NAME").Value = "Ada King";
				sb.AppendLine("Save after reading anew: " + (cinst.UpdateToDb() == 0 ? "saved" : "cancelled"));
			}
			return sb.ToString();
		}

		/// <summary>D7: a customer deleted unless orders refer to it.</summary>
		public static string DeleteCustomer(DalteRia.Application app, string custNo)
		{
			var del = new DeleteReference("CUSTOMER", new[] { "CUSTNO" }, new[] { custNo });
			del.AddTableReference("ORDERS", "CUSTOMER", "ORDERNO", null);
			if (del.IsAnyReference(app.DataConnection))
				return "Customer " + custNo + " is referenced by the orders:" + del.ApplicationErrorMessage;
			CardInstance cinst = app.Cards["CUSTOMERS"].CardInstances.Add();
			Util.ReadItemUsingPK(cinst, new[] { custNo }, false);
			return del.DeleteTables(cinst) ? "Customer " + custNo + " deleted" + Environment.NewLine : del.ApplicationErrorMessage;
		}

		/// <summary>D8: the customers as a DataTable, one row a line; a cell edited, then its line deleted.</summary>
		public static string DataTable(DalteRia.Application app)
		{
			CardInstance cinst = Read(app, "CUSTOMERS");
			var table = new DataTableGInst(cinst.RootGroupInstance);
			var sb = new StringBuilder();
			sb.AppendLine(string.Join("\t", table.Columns.Cast<System.Data.DataColumn>().Select(c => c.Caption)));
			foreach (System.Data.DataRow row in table.Rows)
				sb.AppendLine(string.Join("\t", row.ItemArray));
			table.Rows[1]["NAME"] = "B. Pascal";
			sb.AppendLine("Row 2's name edited: the field holds " + app.Field("CUSTOMER", "NAME").Value);
			table.DeleteCurrentLine();
			sb.AppendLine("Its line deleted: " + table.LineCount + " lines, " + table.DefaultView.Count + " rows");
			return sb.ToString();
		}

		/// <summary>D9: the keys made unselectable for a while, the key WHERE clause of the order lines, and customer 2 read by its key.</summary>
		public static string Keys(DalteRia.Application app)
		{
			CardInstance cinst = app.Cards["CUSTOMERS"].CardInstances.Add();
			Util.ReadItemUsingPK(cinst, new[] { "2" }, false);
			Group grp = app.Groups["CUSTOMER"];
			string selectable;
			using (var state = new Util.FldSelectableState(grp))
			{
				state.State = Util.FldSelectableState.SelStateE.SS_NoPK;
				selectable = "CUSTNO selectable without keys: " + grp.Fields["CUSTNO"].IsSelectable;
			}
			selectable += ", restored: " + grp.Fields["CUSTNO"].IsSelectable + Environment.NewLine;
			return selectable + Util.BuildPKWhereClause(app.Cards["CUSTOMERS"].FindCardGroup("ORDLINE"), true) + Environment.NewLine
				+ string.Join(",", Util.BuildPrimaryKey(grp, false)) + " " + app.Field("CUSTOMER", "NAME").Value;
		}

		/// <summary>D10: where END stands as a whole word outside single quotes and comments.</summary>
		public static string KeywordSearch(string text)
		{
			int pos;
			StringUtility.StrFindKeyword(text, 0, out pos, "END", StringUtility.SearchTypeE.SK_IGNORE_CASE | StringUtility.SearchTypeE.SK_NOT_IN_SIMPLE_QUOTE
				| StringUtility.SearchTypeE.SK_NOT_IN_COMMENT | StringUtility.SearchTypeE.SK_NON_ALNUM_BEFORE
				| StringUtility.SearchTypeE.SK_NON_ALNUM_AFTER);
			return text + Environment.NewLine + new string(' ', Math.Max(pos, 0)) + "^ END at " + pos;
		}
	}
}

/*
 * Runs the sample program's data jobs and the typed-instance generators, each test on its own
 * fresh copy of the sample repository, and checks the text they return, the files they write or
 * the rows left in the database. Most tests start through Sample.Start, call one DataJobs method
 * or generator, and assert on its output. The class is in the "runtime" collection with the other
 * classes that reset the static Application and set the DALTERIA_REPOSITORY environment variable.
 * That variable is process-wide, so those classes must not run side by side. The startup test is
 * the exception: it runs Program.Main itself and drives its main window through FormDriver steps
 * that run on the message loop.
 */
using System;
using System.IO;
using System.Linq;
using DalteRia.Toolkit;
using ToolkitSample;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The ToolkitSample's start and its data helpers and generators (D1, D3-D10).</summary>
	[Collection("runtime")]
	public class DataJobTests
	{
		/// <summary>
		/// Gives a new folder path under the system temp folder, made unique by a GUID so that
		/// tests never share one; nothing is created here.
		/// </summary>
		static string TempDir() { return Path.Combine(Path.GetTempPath(), "dalteria-" + Guid.NewGuid().ToString("N")); }

		[Fact]
		public void TheStartTitlesItsWindowFromTheAtomAndShowsAJobsResultFromItsMenu()
		{
			// Program.Main does the start here, so only the reset and the repository copy are done
			// by hand instead of through Sample.Start, which would also create and init an
			// Application.
			Application.Reset(null);
			Environment.SetEnvironmentVariable("DALTERIA_REPOSITORY", Sample.Copy());
			string title = null, shown = null;
			var forms = System.Windows.Forms.Application.OpenForms;
			// Both steps run on driver timer ticks while Program.Main's message loop is up, each
			// retried until it returns true: the first reads the main form's title and clicks the
			// first menu's item whose text starts with D3, the second waits for the form that item
			// opens.
			using (var driver = new FormDriver(
				FormDriver.Do(() =>
				{
					var main = forms["frmMain"];
					title = main.Text;
					((System.Windows.Forms.ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems.Cast<System.Windows.Forms.ToolStripItem>()
						.First(i => i.Text.StartsWith("D3")).PerformClick();
					return true;
				}),
				FormDriver.Do(() =>
				{
					// Returning false while the result form is not yet open makes the driver try
					// this step again on its next tick.
					var result = forms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text.StartsWith("D3"));
					if (result == null)
						return false;
					shown = result.Controls[0].Text;
					// Closing the main form lets Program.Main return, so the test can go on past
					// it.
					forms["frmMain"].Close();
					return true;
				})))
			{
				Program.Main();
				// A step's exception, or the driver's 60-second deadline running out, would show
				// up here as Error.
				Assert.Null(driver.Error);
			}
			Assert.Equal("Orders", title);
			// The result is HTML from the D3 job: a Customers heading, Ada's row with her status
			// next to her name, and no XML declaration left in it.
			Assert.Contains("<h1>Customers</h1>", shown);
			Assert.Matches(@"<td>Ada Lovelace</td>\s*<td>Active</td>", shown);
			Assert.DoesNotContain("<?xml", shown);
		}

		[Fact]
		public void TypedInstancesAreWrittenForEveryCardAndGroupWithTheConfigReadBack()
		{
			Application app = Sample.Start();
			string dir = TempDir();
			// The listing names the config file and each card and group that was generated;
			// CUSTOMERS gets a class CCCUSTOMERS in its own .cs file.
			string listing = DataJobs.TypedInstances(app, dir, false);
			Assert.Contains("TypedConfig.xml", listing);
			foreach (string name in new[] { "CUSTOMERS", "PRODUCTS", "CUSTOMER", "ORDERS", "ORDLINE", "PRODUCT" })
				Assert.Contains(name, listing);
			Assert.Contains("class CCCUSTOMERS", File.ReadAllText(Path.Combine(dir, "CCCUSTOMERS.cs")));

			// SaveConfigInfo and ExtractConfigInfo are checked as a round trip: every string, the
			// language and the last flag must come back in the same order they went in.
			var folder = new PlainFolder(dir);
			TypedInstanceGenBase.SaveConfigInfo(folder, "DEMO", "ORDERS", "SAMPLE", "demo", LanguageCode.English, "C", "G", "g", "f", "Ns", "Root", "CB", "GB", false);
			string sys, prog, con, usr, cp, gp, gip, fp, ns, rns, cb, gb;
			LanguageCode lang;
			bool ws;
			TypedInstanceGenBase.ExtractConfigInfo(folder, out sys, out prog, out con, out usr, out lang, out cp, out gp, out gip, out fp, out ns, out rns, out cb, out gb, out ws);
			Assert.Equal(new[] { "DEMO", "ORDERS", "SAMPLE", "demo", "C", "G", "g", "f", "Ns", "Root", "CB", "GB" }, new[] { sys, prog, con, usr, cp, gp, gip, fp, ns, rns, cb, gb });
			Assert.Equal(LanguageCode.English, lang);
			Assert.False(ws);
		}

		[Fact]
		public void GeneratedTypedInstancesCompileAndTheRuntimeMakesAndCopiesThem()
		{
			Application app = Sample.Start();
			string dir = TempDir();
			var folder = new PlainFolder(dir);
			// The prefixes CC, GC, gi and fld and the namespace Sample give the names used below,
			// such as Sample.CCCUSTOMERS, giCUSTOMER and fldNAME; the root namespace is empty and
			// the runtime's own typed base classes are used.
			TypedInstanceGenBase.SaveConfigInfo(folder, "DEMO", "ORDERS", "SAMPLE", "demo", LanguageCode.Neutral, "CC", "GC", "gi", "fld", "Sample", "", "DalteRia.TypedCardInstanceBase", "DalteRia.TypedGroupInstanceBase", true);
			new TypedInstanceGenForCS().RegenerateTypedInstance(app, new TextLog(), folder, true);
			File.WriteAllText(Path.Combine(dir, "AssemblyInfo.cs"), "[assembly: DalteRia.AssemblyIncludeTypes]");
			var options = new System.CodeDom.Compiler.CompilerParameters(new[] { typeof(Application).Assembly.Location }) { GenerateInMemory = true };
			// The generated files and the hand-written AssemblyInfo.cs are compiled in memory
			// against the runtime assembly alone; only errors fail the test, and warnings are
			// ignored.
			var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromFile(options, Directory.GetFiles(dir, "*.cs"));
			Assert.Empty(result.Errors.Cast<System.CodeDom.Compiler.CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));

			// Once the compile is done, reading the card gives an instance of the generated class,
			// so its group and field properties can be reached through dynamic.
			CardInstance cinst = Sample.Customers(app);
			Assert.Equal("Sample.CCCUSTOMERS", cinst.GetType().FullName);
			dynamic typed = cinst;
			Assert.Equal("Ada Lovelace", typed.giCUSTOMER.fldNAME.Value);
			Assert.Equal("10", typed.giORDERS.fldORDERNO.Value);

			// WSSaveToObject gives a plain object tree: a CUSTOMER array, ORDERS under each
			// customer and ORDLINE under each order, with two lines in Ada's first order.
			dynamic ws = typed.WSSaveToObject();
			Assert.Equal("Ada Lovelace", ws.CUSTOMER[0].NAME);
			Assert.Equal(2, ws.CUSTOMER[0].ORDERS[0].ORDLINE.Length);
			// The copy is a new, empty instance of the same card, and the name is changed in the
			// tree before loading, so Ada King in the copy shows that the data came from the tree.
			dynamic copy = app.Cards["CUSTOMERS"].CardInstances.Add();
			ws.CUSTOMER[0].NAME = "Ada King";
			copy.WSLoadFromObject(ws);
			// Three root lines mean every customer was loaded; a line must be selected before its
			// group's fields are read.
			Assert.Equal(3, copy.RootGroupInstance.LineCount);
			copy.RootGroupInstance.SelectLine(0, false, false);
			Assert.Equal("Ada King", copy.giCUSTOMER.fldNAME.Value);
			Assert.Equal(2, copy.giORDERS.LineCount);
		}

		[Fact]
		public void TypedInstancesRefuseAFolderWithoutItsConfig()
		{
			Application app = Sample.Start();
			string dir = TempDir();
			var folder = new PlainFolder(dir);
			// With no config in the folder, the VB generator throws ApplicationException and the
			// folder is left without any file.
			Assert.Throws<ApplicationException>(() => new TypedInstanceGenForVB().RegenerateTypedInstance(app, new TextLog(), folder, true));
			Assert.Empty(Directory.GetFiles(dir));
		}

		/// <summary>Group base classes with a protected read-only and a public member named as the generated fldNAME.</summary>
		public class ProtectedNameBase : TypedGroupInstanceBase
		{
			/// <summary>
			/// Only given to CheckForNameClash as a type; neither class is ever instantiated here.
			/// </summary>
			public ProtectedNameBase(int pobj) : base(pobj, null) { }
			/// <summary>
			/// Protected and read-only, yet it still counts as a clash with the generated fldNAME.
			/// </summary>
			protected string fldNAME { get { return ""; } }
		}

		public class PublicNameBase : TypedGroupInstanceBase
		{
			public PublicNameBase(int pobj) : base(pobj, null) { }
			/// <summary>
			/// Public, and a field rather than a property: the second case that must count as a
			/// clash.
			/// </summary>
			public string fldNAME;
		}

		[Fact]
		public void AFieldPropertyNamedAsABaseClassMemberIsAClash()
		{
			Application app = Sample.Start();
			// With the runtime's own base classes the result is true, so true means no clash; the
			// CUSTOMER group with the fld prefix gives a property fldNAME.
			Assert.True(new TypedInstanceGenForCS().CheckForNameClash(new TextLog(), new Card[0], new[] { app.Groups["CUSTOMER"] }, typeof(TypedCardInstanceBase), typeof(TypedGroupInstanceBase), "CC", "GC", "gi", "fld"));
			foreach (Type baseClass in new[] { typeof(ProtectedNameBase), typeof(PublicNameBase) })
			{
				var log = new TextLog();
				// Each of the two base classes must give false and a log line naming fldNAME as a
				// field clash.
				Assert.False(new TypedInstanceGenForCS().CheckForNameClash(log, new Card[0], new[] { app.Groups["CUSTOMER"] }, typeof(TypedCardInstanceBase), baseClass, "CC", "GC", "gi", "fld"));
				Assert.Contains("fldNAME: Field clashes", log.Text.ToString());
			}
		}

		[Fact]
		public void FilterReadsTheCustomersInTheRangeWhoseNameMatches()
		{
			Application app = Sample.Start();
			// Filter's text is trimmed, CRs are removed and it is split into lines: the condition
			// comes first, one more line follows, and then one customer name per line; the *
			// wildcards become % in a LIKE.
			string[] lines = DataJobs.Filter(app, "1", "2", "*a*").Trim().Replace("\r", "").Split('\n');
			Assert.Equal("(CUSTNO BETWEEN 1 AND 2 AND NAME LIKE '%a%')", lines[0]);
			Assert.Equal(new[] { "Ada Lovelace", "Blaise Pascal" }, lines.Skip(2));
			// With no range and a name without wildcards the condition is an equality, and the
			// second line is that condition without its parentheses.
			lines = DataJobs.Filter(app, "", "", "Carl Gauss").Trim().Replace("\r", "").Split('\n');
			Assert.Equal(new[] { "(NAME='Carl Gauss')", "NAME='Carl Gauss'", "Carl Gauss" }, lines);
		}

		[Fact]
		public void HistoryLogsTheInsertUpdateAndDeleteOfAnOrder()
		{
			Application app = Sample.Start();
			string[] rows = DataJobs.History(app).Trim().Replace("\r", "").Split('\n');
			// One tab-separated row per change: I, U or D, then demo, two numbers and the amount;
			// the update raises 10.00 to 12.00, and the delete logs the last amount.
			Assert.Equal(new[] { "I\tdemo\t1\t99\t10.00", "U\tdemo\t1\t99\t12.00", "D\tdemo\t1\t99\t12.00" }, rows);
		}

		[Fact]
		public void ChangedRowCancelsTheSaveAndASaveAfterReadingAnewGoesThrough()
		{
			Application app = Sample.Start();
			string text = DataJobs.ChangedRow(app);
			Assert.Contains("DataChanged", text);
			Assert.Contains("another user's change: cancelled", text);
			Assert.Contains("reading anew: saved", text);
			// The name is read back through a new card instance, so Ada King shows that the save
			// made after reading anew reached the database.
			Assert.Equal("Ada King", Sample.Customers(app).Application.Field("CUSTOMER", "NAME").Value);
		}

		[Fact]
		public void ACustomerIsDeletedOnlyWithoutOrders()
		{
			Application app = Sample.Start();
			// Customer 1 has orders 10 and 11, so its delete is refused with a message naming
			// both; customer 3 has no orders and is deleted, leaving two root lines.
			string text = DataJobs.DeleteCustomer(app, "1");
			Assert.Contains("referenced", text);
			Assert.Contains("10", text);
			Assert.Contains("11", text);
			Assert.Contains("deleted", DataJobs.DeleteCustomer(app, "3"));
			CardInstance cinst = Sample.Customers(app);
			Assert.Equal(2, cinst.RootGroupInstance.LineCount);

			// A key that is not a number is a value, not SQL text.
			var other = new DeleteReference("CUSTOMER", new[] { "CUSTNO" }, new[] { "X1" });
			other.AddTableReference("ORDERS", "CUSTOMER", "ORDERNO", null);
			Assert.False(other.IsAnyReference(app.DataConnection));
			// Built from the card instance, its key is the current customer's (Ada's) number alone.
			cinst.RootGroupInstance.SelectLine(0, false, false);
			var fromCard = new DeleteReference(cinst);
			fromCard.AddTableReference("ORDERS", "CUSTOMER", "ORDERNO", null);
			Assert.True(fromCard.IsAnyReference(app.DataConnection));
			Assert.Contains("11", fromCard.ApplicationErrorMessage);
		}

		[Fact]
		public void DataTableHasARowPerLineAndKeepsInStepWithTheGroupInstance()
		{
			Application app = Sample.Start();
			DataJobs.Filter(app, "1", "1", "");
			string[] rows = DataJobs.DataTable(app).Trim().Replace("\r", "").Split('\n');
			// The count is one line before the rows, a line for each of the three rows, and then
			// two report lines: one for the edit and one for the delete.
			Assert.Equal(1 + 3 + 2, rows.Length);
			Assert.Contains("Ada Lovelace", rows[1]);
			// Editing row 2's name in the table changes the group instance's field too, and after
			// the line delete the table and the group both hold two.
			Assert.Equal("Row 2's name edited: the field holds B. Pascal", rows[4]);
			Assert.Equal("Its line deleted: 2 lines, 2 rows", rows[5]);
		}

		[Fact]
		public void KeysGiveTheWhereClauseAndReadTheItem()
		{
			Application app = Sample.Start();
			string text = DataJobs.Keys(app);
			// The text begins with whether CUSTNO is selectable without keys and whether it was
			// restored, names ORDLINE, and ends with the name read back by key.
			Assert.StartsWith("CUSTNO selectable without keys: False, restored: True", text);
			Assert.Contains("ORDLINE", text);
			Assert.EndsWith(" Blaise Pascal", text);
		}

		[Fact]
		public void KeywordSearchSkipsQuotesCommentsParenthesesAndWordEnds()
		{
			string text = "SELECT 'end' FROM T <!-- end --> WHERE X = 1 END";
			// Only the last END is a whole word outside quotes and comments, so its position is
			// the string's LastIndexOf("END").
			Assert.EndsWith("END at " + text.LastIndexOf("END"), DataJobs.KeywordSearch(text));
			// In "append", end only occurs inside a word, so nothing is found and the position is
			// -1.
			Assert.EndsWith("END at -1", DataJobs.KeywordSearch("append"));
			// ENDX and ENDING start with END but run on, so they don't match; the final END starts
			// at index 27.
			Assert.EndsWith("END at 27", DataJobs.KeywordSearch("SELECT ENDX, ENDING FROM T END"));

			text = "x = \"end\" <!-- end --> ( end ) END ;";
			int pos;
			// Ignoring case and skipping double quotes, comments and parentheses, the first match
			// is the upper-case END after the parenthesised one; pos is where it starts, and the
			// return value is the index just past it, pos + 3.
			int after = StringUtility.StrFindKeyword(text, 0, out pos, "end", StringUtility.SearchTypeE.SK_IGNORE_CASE
				| StringUtility.SearchTypeE.SK_NOT_IN_DOUBLE_QUOTE | StringUtility.SearchTypeE.SK_NOT_IN_COMMENT | StringUtility.SearchTypeE.SK_NOT_IN_PARENTHESES);
			Assert.Equal(text.IndexOf("END"), pos);
			Assert.Equal(pos + 3, after);
		}
	}
}

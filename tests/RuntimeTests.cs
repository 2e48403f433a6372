using System;
using System.Linq;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The runtime stand-in that every job rests on.</summary>
	[Collection("runtime")]
	public class RuntimeTests
	{
		[Fact]
		public void InitLoadsTheDefinitionAndRefusesAnUnknownProgram()
		{
			Application app = Sample.Start();
			Assert.True(app.IsProgramStarted());
			Assert.Equal("CUSTOMER", app.Cards["customers"].ChildCardGroups[0].Group.Name);
			Assert.Equal("ORDLINE", app.Cards["CUSTOMERS"].FindCardGroup("ORDLINE").Group.Name);
			Field status = app.Field("CUSTOMER", "STATUS");
			Assert.Equal(FieldType.Choice, status.Type);
			Assert.Equal("Suspended", status.ChoiceList.GetDesc(status.ChoiceList.FindValue("S")));
			Assert.True(app.Field("ORDERS", "ORDERNO").IsPrimaryKey);
			Assert.True(app.Field("CUSTOMER", "PASSWORD").IsPassword);

			Assert.NotEqual(0, Application.Create().Init("DEMO", "NOPROGRAM", "SAMPLE", "demo", "", LanguageCode.Neutral, 0));
		}

		[Fact]
		public void AtomTextComesBackPerLanguage()
		{
			Assert.Equal("&Enregistrer", Sample.Start(LanguageCode.French).GetAtomText("cmdSave", AtomType.ATOMTYPE_GUI));
			Application app = Sample.Start(LanguageCode.German);
			Assert.Equal("&Save", app.GetAtomText("cmdSave", AtomType.Gui));
			Assert.False(app.IsAtomExist("cmdSave", AtomType.PAT_TEXT));
		}

		[Fact]
		public void CardInstanceReadsRootLinesAndMatchingChildLines()
		{
			Application app = Sample.Start();
			GroupInstance root = Sample.Customers(app).RootGroupInstance;
			Assert.Equal(3, root.LineCount);
			Assert.Equal("Ada Lovelace", app.Field("CUSTOMER", "NAME").Value);
			GroupInstance orders = root.GetChild(0, 0, false, false);
			Assert.Equal(2, orders.LineCount);
			orders.SelectLine(0, false, false);
			Assert.Equal(2, orders.ChildGroupInstances[0].LineCount);
			Assert.Equal(1, root.GetChild(0, 1, false, false).LineCount);
			Assert.Equal(0, root.GetChild(0, 2, false, false).LineCount);
		}

		[Fact]
		public void InsertedLineIsSavedAndRaisesDbAfterInsLine()
		{
			Application app = Sample.Start();
			CardInstance cinst = Sample.Customers(app);
			GroupInstance inserted = null;
			app.DbAfterInsLine += (s, e) => inserted = e.GroupInstance;
			cinst.RootGroupInstance.AddBlankLine();
			app.Field("CUSTOMER", "CUSTNO").Value = "4";
			app.Field("CUSTOMER", "NAME").Value = "Dora";
			Assert.Equal(0, cinst.UpdateToDb());
			Assert.Same(cinst.RootGroupInstance, inserted);
			Assert.Equal(4, Sample.Customers(app).RootGroupInstance.LineCount);
		}

		[Fact]
		public void VetoBeforeUpdateKeepsTheRow()
		{
			Application app = Sample.Start();
			CardInstance cinst = Sample.Customers(app);
			app.DbBeforeUpdCard += (s, e) => e.EventState = EventState.Cancel;
			app.Field("CUSTOMER", "NAME").Value = "Changed";
			Assert.NotEqual(0, cinst.UpdateToDb());
			SqlCommand cmd = app.DataConnection.SqlCommands.Open("SELECT NAME FROM CUSTOMER WHERE CUSTNO = :NO", SqlOptimization.Fastest);
			cmd.SetParameterValue("NO", "1", FieldType.sdFTString);
			SqlCursor cur = null;
			Assert.Equal(0, cmd.Execute(ref cur));
			Assert.Equal(0, cur.Next());
			Assert.Equal("Ada Lovelace", cur.GetColumnValue(0));
			Assert.NotEqual(0, cur.Next());
		}

		[Fact]
		public void RollbackInALineEventUndoesTheSave()
		{
			Application app = Sample.Start();
			CardInstance cinst = Sample.Customers(app);
			app.DbAfterUpdLine += (s, e) => app.DataConnection.Rollback();
			app.Field("CUSTOMER", "NAME").Value = "Changed";
			Assert.NotEqual(0, cinst.UpdateToDb());
			Assert.Equal("Ada Lovelace", Sample.Customers(app).RootGroupInstance.GetFieldValue(app.Field("CUSTOMER", "NAME"), 0, false));
		}

		[Fact]
		public void BadSqlReportsTheError()
		{
			Application app = Sample.Start();
			SqlCommand cmd = app.DataConnection.SqlCommands.Open("SELECT NOPE FROM CUSTOMER", SqlOptimization.Fastest);
			Assert.NotEqual(0, cmd.Execute());
			Assert.Contains("NOPE", app.DataConnection.ErrorMessage);
			Assert.Null(app.DataConnection.SqlCommands.Open("", SqlOptimization.Fastest));
		}
	}
}

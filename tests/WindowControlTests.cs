using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalteRia.Toolkit;
using Xunit;
using FldTextBox = DalteRia.Toolkit.Window.FldTextBox;

namespace DalteRia.Tests
{
	/// <summary>The WinForms field controls (T1) and their design-time binding (T17).</summary>
	[Collection("runtime")]
	public class WindowControlTests
	{
		[Fact]
		public void FldTextBoxShowsTheCurrentLineAndWritesAnEditBack()
		{
			Application app = Sample.Start();
			GroupInstance root = Sample.Customers(app).RootGroupInstance;
			using (var frm = new Form())
			{
				var txt = new FldTextBox { FieldFullName = new FldFullName("customer", "name") };
				frm.Controls.Add(txt);
				frm.Show();
				Assert.Equal("Ada Lovelace", txt.Text);

				txt.Text = "Ada King";
				Assert.Equal("Ada King", app.Field("CUSTOMER", "NAME").Value);

				root.SelectLine(1, false, true);
				Assert.Equal("Blaise Pascal", txt.Text);
			}
		}

		[Fact]
		public void FldFullNameConverterRoundTripsAndRefusesANameWithoutDot()
		{
			TypeConverter conv = TypeDescriptor.GetConverter(typeof(FldFullName));
			var name = (FldFullName)conv.ConvertFrom("orders.qty");
			Assert.Equal("ORDERS", name.GroupName);
			Assert.Equal("QTY", name.FieldName);
			Assert.Equal("ORDERS.QTY", conv.ConvertTo(name, typeof(string)));
			Assert.Throws<ArgumentException>(() => conv.ConvertFrom("orders"));
		}
	}
}

/*
 * Checks that the TypeDescriptor converter for FldFullName parses and formats a "group.field"
 * name.
 */
using System;
using System.ComponentModel;
using DalteRia.Toolkit;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The design-time binding of the field controls (T17).</summary>
	[Collection("runtime")]
	public class WindowControlTests
	{
		[Fact]
		public void FldFullNameConverterRoundTripsAndRefusesANameWithoutDot()
		{
			TypeConverter conv = TypeDescriptor.GetConverter(typeof(FldFullName));
			// The parsed parts come back in upper case, so "orders.qty" gives ORDERS and QTY, and
			// ConvertTo joins them with a dot.
			var name = (FldFullName)conv.ConvertFrom("orders.qty");
			Assert.Equal("ORDERS", name.GroupName);
			Assert.Equal("QTY", name.FieldName);
			Assert.Equal("ORDERS.QTY", conv.ConvertTo(name, typeof(string)));
			// A name with no dot is rejected with ArgumentException.
			Assert.Throws<ArgumentException>(() => conv.ConvertFrom("orders"));
		}
	}
}

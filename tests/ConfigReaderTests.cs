/*
 * Checks that ConfigReader pulls typed values out of a text by tag name. One test reads each
 * supported type from a single string. The other shows that a repeated tag yields its last value,
 * that float parsing ignores the current culture, and that ReadRaw throws
 * ArgumentOutOfRangeException when the tag is absent.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class ConfigReaderTests
{
	readonly ConfigReader gett = new ConfigReader();

	[Fact]
	public void ReadsEachTypeFromItsTags()
	{
		// The s tag keeps its surrounding spaces, and v3 is split on the semicolon passed at the
		// call. The trailing comma in l yields no extra entry, and n holds a non-number, so its
		// list comes back empty.
		string text = " <s> hi </s><i>42</i><f>1.5</f><b>true</b><v2>1.5,2</v2><v3>1;2;3</v3><q>0,0,0,1</q>"
			+ "<r>10,20,30,40</r><a>x|y</a><l>1,2,3,</l><n>x</n>";
		Assert.Equal(" hi ", gett.readString("s", text));
		Assert.Equal(42, gett.readInt("i", text));
		Assert.Equal(1.5f, gett.readFLoat("f", text));
		Assert.True(gett.readBoolean("b", text));
		Assert.Equal(new Vector2(1.5f, 2), gett.readVector2("v2", text));
		Assert.Equal(new Vector3(1, 2, 3), gett.readVector3("v3", text, ";"));
		Assert.Equal(1, gett.readQuaternion("q", text).w);
		Assert.Equal(new Rect(10, 20, 30, 40), gett.readRect("r", text));
		Assert.Equal(new[] { "x", "y" }, gett.readArray("a", text, "|"));
		Assert.Equal(new List<int> { 1, 2, 3 }, gett.readList("l", text, ","));
		Assert.Empty(gett.readList("n", text, ","));
	}

	[Fact]
	public void LastOccurrenceWinsAndNumbersIgnoreTheLocale()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so a culture-bound parse would not turn 2.25 into
		// 2.25.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal(2.25f, gett.readFLoat("f", " <f>1.5</f> <f>2.25</f>"));
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
		}
		Assert.Throws<ArgumentOutOfRangeException>(() => gett.ReadRaw("f", " <g>1</g>"));
	}
}

/*
 * Checks three Toxic3.Public helpers: refusing any array with a listed punctuation mark, rounding
 * a numeric string or giving the error value, and today's date in the ROC calendar.
 */
using System;
using Toxic3;
using Xunit;

public class PublicTests
{
	[Fact]
	public void CheckStringRefusesAStringWithABadCharacterAmongCleanOnes()
	{
		foreach (var bad in new[] { "'", "\"", "/", "\\", "<", ">", "=", "?", "!", "&", "@", "*", "-" })
			Assert.Equal("ERR", Public.CheckString(new[] { "同意備查", "文號" + bad + "1", "林小華" }));
		Assert.Equal("", Public.CheckString(new[] { "同意備查", "環署毒字第1號", "" }));
	}

	[Fact]
	public void IsNumRoundsToTheGivenPlacesAndGivesTheErrorValueForNoNumber()
	{
		Assert.Equal("3.14", Public.IsNum("3.14159", "E", 2));
		Assert.Equal("3", Public.IsNum("2.5", "E", 0));
		Assert.Equal("3.14", Public.IsNum("3.14159", "E", 7));
		Assert.Equal("E", Public.IsNum("", "E", 2));
		Assert.Equal("E", Public.IsNum("abc", "E", 2));
	}

	[Fact]
	public void GetDateIsTodayInTheRocCalendar()
	{
		var now = DateTime.Now;
		// For example, on 5 March 2025 this expects "1140305": 2025 − 1911 is 114, padded to three
		// digits, then MMdd.
		Assert.Equal((now.Year - 1911).ToString("000") + now.ToString("MMdd"), Public.getDate());
	}
}

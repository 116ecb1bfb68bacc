// Each test builds the scene with the example's own BuildScene and drives it as a user does.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from a freshly built scene.
	/// Example and Engine hold static state, which is why the assembly turns off parallel test
	/// runs.
	/// </summary>
	public JobTests() { Example.BuildScene(); }

	/// <summary>
	/// Every line must be accepted: any refusal, such as an unreachable button, fails the test.
	/// </summary>
	static void Do(params string[] lines) { foreach (string line in lines) Assert.Equal("", Example.Do(line)); }
	static GameObject Find(string name) { return Example.Find(name); }
	/// <summary>
	/// Goes through Example.Find, so "Earth" gives the orbit body, not the globe's child or the
	/// overlay of that name.
	/// </summary>
	static T Get<T>(string name) where T : class { return Find(name).GetComponent<T>(); }
	static string Label { get { return Get<UILabel>("TimeLabel").text; } }
	static bool Active(string name) { return Find(name).activeInHierarchy; }
	/// <summary>
	/// Reads the collider that UIButton.isEnabled switches.
	/// </summary>
	static bool Enabled(string name) { return Get<Collider>(name).enabled; }
	static Vector3 At(string name) { return Find(name).transform.position; }

	/// <summary>An open panel hides the main UI and freezes time; closed, both come back.</summary>
	static void AssertPanel(string panel, bool open)
	{
		Assert.Equal(open, Active(panel));
		Assert.Equal(!open, Active("UI"));
		Assert.Equal(open ? 0 : 1, Time.timeScale);
	}

	/// <summary>Sets the date through the date picker, as a user would.</summary>
	static void SetDate(int y, int m, int d, int h = 0, int min = 0)
	{
		// The year is picked digit by digit (2026 gives 2, 0, 2, 6). The month is first set to a
		// different one (2 if the target is January, else 1), because a popup fires no change when
		// it is set to the value it already shows.
		Do("click EditTime", "pick Year1 " + y / 1000, "pick Year2 " + y / 100 % 10, "pick Year3 " + y / 10 % 10, "pick Year4 " + y % 10,
			"pick Month " + (m == 1 ? 2 : 1), "pick Month " + m, "pick Day " + d, "pick Hour " + h, "pick Minute " + min, "click SetDate");
	}

	static float Angle(Vector3 a, Vector3 b)
	{
		return (float)(Math.Acos((a.x * b.x + a.y * b.y + a.z * b.z) / (a.magnitude * b.magnitude)) * 180 / Math.PI);
	}

	[Fact]
	public void SkyIsPlacedOnStart()
	{
		Assert.InRange(At("VernalEquinox").magnitude, 234.0f, 234.3f);
		Assert.InRange(At("Earth").magnitude, 230.9f, 239.1f);
		Assert.InRange(Vector3.Distance(At("Moon"), At("Earth")), 56f, 64.8f);
		// The globe's up is 23.5 degrees from world up, to two decimals.
		Assert.Equal(23.5f, Angle(Find("Globe").transform.up, Vector3.up), 2);
	}

	[Fact]
	public void SkyFollowsTheDate()
	{
		// 1 January is day 0: straight along the Sun's forward axis, at the near end of the ellipse.
		SetDate(2026, 1, 1);
		Assert.Equal(0f, At("Earth").x, 2);
		Assert.Equal(231.0f, At("Earth").z, 1);
		Vector3 midnight = Find("Globe").transform.forward;
		SetDate(2026, 1, 1, 6);
		// Six hours turn the Earth a quarter of a sidereal day further, 90.25 degrees.
		Assert.Equal(90.25f, Angle(midnight, Find("Globe").transform.forward), 1);
		float near = 100, far = 0;
		// At normal speed Days steps one day every 0.5 s, so each wait below advances one day and
		// 30 samples cover about a month of the Moon's distance.
		Do("click Days");
		for (int i = 0; i < 30; i++)
		{
			float distance = Vector3.Distance(At("Moon"), At("Earth"));
			near = Math.Min(near, distance);
			far = Math.Max(far, distance);
			Do("wait 0.5");
		}
		Assert.InRange(near, 56f, 58f);
		Assert.InRange(far, 63f, 64.8f);
	}

	[Fact]
	public void ClockShowsNowAndTheNowButtonReturnsToIt()
	{
		Vector3 today = At("Earth");
		DateTime now = DateTime.Now;
		// The label is hour:minute without zero padding, two spaces, then month/day/year, as in
		// "0:0  6/1/2000".
		Assert.Equal(now.Hour + ":" + now.Minute + "  " + now.Month + "/" + now.Day + "/" + now.Year, Label);
		SetDate(2000, 6, 1);
		Assert.Equal("0:0  6/1/2000", Label);
		Do("click Now");
		Assert.EndsWith(now.Month + "/" + now.Day + "/" + now.Year, Label);
		// Now puts the Earth back exactly where it started.
		Assert.Equal(today, At("Earth"));
		// Now also takes today's month length: days roll over only after its last day.
		int length = DateTime.DaysInMonth(now.Year, now.Month);
		// Picks a month whose length differs from today's (February 2023 if today's month has 31
		// days, else 31-day January), so the roll-over below proves Now took today's month length.
		SetDate(2023, length == 31 ? 2 : 1, 1);
		Do("click Now", "click Days");
		string last = Label;
		// Steps a day at a time until the label leaves today's month; last keeps the final label
		// inside it, which must be the month's last day.
		while (Label.Contains(" " + now.Month + "/")) { last = Label; Do("wait 0.5"); }
		Assert.EndsWith(" " + now.Month + "/" + length + "/" + now.Year, last);
	}

	[Fact]
	public void EachBoxStepsItsUnitAndUncheckingStops()
	{
		// Checking a box applies one step at once. Unchecking it and waiting 2 s must leave the
		// label unchanged.
		string[][] cases = {
			new[] { "Minutes", "10:31  5/10/2026" }, new[] { "Hours", "11:30  5/10/2026" },
			new[] { "Days", "10:30  5/11/2026" }, new[] { "Months", "10:30  6/10/2026" } };
		foreach (string[] c in cases)
		{
			SetDate(2026, 5, 10, 10, 30);
			Do("click " + c[0]);
			Assert.Equal(c[1], Label);
			Do("click " + c[0], "wait 2");
			Assert.Equal(c[1], Label);
		}
	}

	[Fact]
	public void StepsRollOverIntoTheNextYearAndFollowTheMonthLength()
	{
		// Each case sets a date, checks the box for one step and compares. January 31 plus a month
		// stops at February 28. The Days cases cover February 28 in 2024 (leap) and 2023, and
		// April 30.
		object[][] cases = {
			new object[] { "Minutes", new[] { 2026, 12, 31, 23, 59 }, "0:0  1/1/2027" },
			new object[] { "Hours", new[] { 2026, 12, 31, 23, 30 }, "0:30  1/1/2027" },
			new object[] { "Days", new[] { 2026, 12, 31, 8, 0 }, "8:0  1/1/2027" },
			new object[] { "Months", new[] { 2026, 12, 15, 8, 0 }, "8:0  1/15/2027" },
			new object[] { "Months", new[] { 2026, 1, 31, 8, 0 }, "8:0  2/28/2026" },
			new object[] { "Days", new[] { 2024, 2, 28, 8, 0 }, "8:0  2/29/2024" },
			new object[] { "Days", new[] { 2023, 2, 28, 8, 0 }, "8:0  3/1/2023" },
			new object[] { "Days", new[] { 2026, 4, 30, 8, 0 }, "8:0  5/1/2026" } };
		foreach (object[] c in cases)
		{
			int[] d = (int[])c[1];
			SetDate(d[0], d[1], d[2], d[3], d[4]);
			Do("click " + c[0]);
			Assert.Equal(c[2], Label);
			// The second click unchecks the box, so the next case starts with stepping off.
			Do("click " + c[0]);
		}
	}

	[Fact]
	public void LeapYearsInBothCalendars()
	{
		DateAndTime clock = Get<DateAndTime>("UI");
		SolarLunarOrbit orbit = Get<SolarLunarOrbit>("Sun");
		foreach (int year in new[] { 1900, 2000, 2023, 2024 })
		{
			// 1900 is a century year not divisible by 400, so not leap; 2000 is.
			bool leap = year == 2000 || year == 2024;
			Assert.Equal(leap, clock.isleapyear(year));
			Assert.Equal(leap, orbit.isleapyear(year));
		}
	}

	[Fact]
	public void CheckingAnotherBoxSwitchesTheStep()
	{
		SetDate(2026, 1, 10);
		// Hours unchecks Days through the radio group. Days had already stepped to 1/11, and Hours
		// adds one hour, giving 1:0.
		Do("click Days", "click Hours");
		Assert.False(Get<UICheckbox>("Days").isChecked);
		Assert.Equal("1:0  1/11/2026", Label);
		Do("wait 1");
		Assert.EndsWith("1/11/2026", Label);
	}

	[Fact]
	public void FasterRestartsSteppingAtTheShorterIntervalAndCountsTaps()
	{
		SetDate(2026, 1, 1);
		// Trace: Days steps to 1/2, the Faster tap steps to 1/3, then 1 s at 0.25 s per step adds
		// four more, reaching 1/7.
		Do("click Days", "click Faster", "wait 1");
		// At 2x a day every 0.25 s: the step at the tap, then four more.
		Assert.Equal("0:0  1/7/2026", Label);
		Assert.Equal(2, PlayerPrefs.GetInt("touchCount"));
		Do("click Slower");
		// Slower raises the tap count by one more.
		Assert.Equal(3, PlayerPrefs.GetInt("touchCount"));
	}

	[Fact]
	public void SpeedStopsAtItsEndsAndIsDisabledWhileTimeIsStopped()
	{
		// With no box checked at start, Faster's collider is off, so Reach refuses the click and
		// no tap is counted.
		Assert.False(Enabled("Faster"));
		Assert.Equal("Faster can't be reached\n", Example.Do("click Faster"));
		Assert.Equal(0, PlayerPrefs.GetInt("touchCount"));
		Do("click Minutes");
		Assert.False(Enabled("Slower"));
		// Nine Faster taps reach the top speed, where Faster turns off; nine Slower taps return to
		// the bottom, where Slower turns off.
		for (int i = 0; i < 9; i++) Do("click Faster");
		Assert.False(Enabled("Faster"));
		Assert.True(Enabled("Slower"));
		for (int i = 0; i < 9; i++) Do("click Slower");
		Assert.False(Enabled("Slower"));
		// One step above the bottom, unchecking Minutes turns both buttons off; checking Hours
		// turns both back on.
		Do("click Faster", "click Minutes");
		Assert.False(Enabled("Slower"));
		Assert.False(Enabled("Faster"));
		Do("click Hours");
		Assert.True(Enabled("Slower"));
		Assert.True(Enabled("Faster"));
	}

	[Fact]
	public void DatePickerEditsTheDateWhileTimeIsFrozen()
	{
		Vector3 before = At("Earth");
		Do("click EditTime");
		AssertPanel("DatePicker", true);
		DateTime now = DateTime.Now;
		// The four year digits joined together give the current year, and the Day list is as long
		// as the current month.
		Assert.Equal(now.Year.ToString(), Get<UIPopupList>("Year1").selection + Get<UIPopupList>("Year2").selection
			+ Get<UIPopupList>("Year3").selection + Get<UIPopupList>("Year4").selection);
		Assert.Equal(now.Month.ToString(), Get<UIPopupList>("Month").selection);
		Assert.Equal(10, Get<UIPopupList>("Year4").items.Count);
		Assert.Equal(12, Get<UIPopupList>("Month").items.Count);
		Assert.Equal(DateTime.DaysInMonth(now.Year, now.Month), Get<UIPopupList>("Day").items.Count);
		Assert.Equal(24, Get<UIPopupList>("Hour").items.Count);
		Assert.Equal(60, Get<UIPopupList>("Minute").items.Count);
		// now.Month % 12 + 1 is next month, wrapping December to 1; day 2 exists in every month.
		Do("pick Month " + (now.Month % 12 + 1), "pick Day 2", "pick Hour 3", "pick Minute 4", "click SetDate");
		Assert.Equal("3:4  " + (now.Month % 12 + 1) + "/2/" + now.Year, Label);
		Assert.NotEqual(before, At("Earth"));
		AssertPanel("DatePicker", false);
	}

	[Fact]
	public void DatePickerPullsTheDayBackChangesYearDigitsAndExitDiscards()
	{
		SetDate(2026, 3, 31);
		Do("click EditTime", "pick Month 4");
		// Moving from March 31 to April pulls the day back to 30 and shortens the Day list to 30
		// entries.
		Assert.Equal("30", Get<UIPopupList>("Day").selection);
		Assert.Equal(30, Get<UIPopupList>("Day").items.Count);
		// Changing the third year digit to 5 turns 2026 into 2056.
		Do("pick Year3 5", "click SetDate");
		Assert.Equal("0:0  4/30/2056", Label);
		// Exit drops the picked month and year, keeps the last set date and restores normal time.
		Do("click EditTime", "pick Month 7", "pick Year1 1", "click ExitDate");
		Assert.Equal("0:0  4/30/2056", Label);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void StoreMenuPausesEverythingAndTheBillingStandInAnswersUnpaid()
	{
		Do("click MenuButton");
		AssertPanel("MenuPanel", true);
		Assert.True(PenguinAdManager.bannerPaused);
		Do("click RemoveAds", "click BuySkins", "click RestorePurchases", "click MoreApps", "click Contact");
		Assert.True(Active("RemoveAds"));
		Assert.True(Active("RemoveAdsPrice"));
		Assert.Equal("$0.99", Get<UILabel>("SkinsPrice").text);
		Do("click ExitMenu");
		AssertPanel("MenuPanel", false);
		Assert.False(PenguinAdManager.bannerPaused);
		// Billing answers unpaid, so the purchase keys are written directly; reopening the menu
		// reads them.
		PlayerPrefs.SetInt("removeads", 1);
		PlayerPrefs.SetInt("EarthSkins", 1);
		Do("click MenuButton");
		Assert.False(Active("RemoveAds"));
		Assert.False(Active("RemoveAdsPrice"));
		Assert.Equal("Choose Skin", Get<UILabel>("SkinsPrice").text);
	}

	[Fact]
	public void PlainMenuPausesAndExitResumes()
	{
		Do("click PlainMenuButton");
		AssertPanel("PlainMenuPanel", true);
		Do("click ExitPlainMenu");
		AssertPanel("PlainMenuPanel", false);
	}

	[Fact]
	public void HelpOpensAndCloses()
	{
		Do("click HelpButton");
		Assert.True(Active("HelpPanel"));
		Do("click CloseHelp");
		Assert.False(Active("HelpPanel"));
	}

	[Fact]
	public void PlanetLabelFollowsItsPlanet()
	{
		// On 1 January the Earth lies on +z, toward the top of the camera's view, so its label is
		// centred across and near the top. On 1 July it is on the far side, near the bottom. Each
		// wait 0.1 lets five frames update the label.
		SetDate(2026, 1, 1);
		Do("wait 0.1");
		Vector2 offset = Get<UIAnchor>("EarthLabel").relativeOffset;
		// The camera looks down on the Sun from above, its top toward the Sun's forward axis.
		Assert.Equal(0.5f, offset.x, 2);
		Assert.True(offset.y > 0.8f);
		SetDate(2026, 7, 1);
		Do("wait 0.1");
		Assert.True(Get<UIAnchor>("EarthLabel").relativeOffset.y < 0.2f);
	}

	[Fact]
	public void PlanetLabelHidesForEachReason()
	{
		Transform camera = Find("MainCamera").transform;
		Do("wait 0.1");
		Assert.True(Active("EarthLabel"));
		// Moves the camera to 15 units above the Earth.
		camera.position = At("Earth") + new Vector3(0, 15, 0);
		Do("wait 0.1");
		Assert.False(Active("EarthLabel"));
		// From below, still looking down, every body lies behind the camera.
		camera.position = new Vector3(0, -600, 0);
		Do("wait 0.1");
		Assert.False(Active("EarthLabel"));
		camera.position = new Vector3(0, 600, 0);
		// Unchecking the shared overlay box hides the labels. Checking it again and moving the
		// camera to Earth shows the label; aiming the camera at the Moon hides Earth's label while
		// the Moon's stays.
		Do("click OverlayBox", "wait 0.1");
		Assert.False(Active("EarthLabel"));
		Do("click OverlayBox", "pick CameraPosition Earth", "wait 0.1");
		Assert.True(Active("EarthLabel"));
		Do("pick CameraTarget Moon", "wait 0.1");
		Assert.False(Active("EarthLabel"));
		Assert.True(Active("MoonLabel"));
	}

	[Fact]
	public void SkinPickerIsLockedUntilPurchasedThenShowsThePickedSkin()
	{
		Do("click MenuButton", "click BuySkins");
		Assert.False(Enabled("SkinPicker"));
		Assert.False(Get<UISprite>("SkinSprite").enabled);
		Assert.True(Active("BuySkins"));
		Assert.Equal("SkinPicker can't be reached\n", Example.Do("pick SkinPicker EarthNight"));
		PlayerPrefs.SetInt("EarthSkins", 1);
		// One frame (0.02 s) passes after the key is set and before the pick, so the picker is
		// reachable by then.
		Do("wait 0.02", "pick SkinPicker EarthNight");
		Assert.True(Get<UISprite>("SkinSprite").enabled);
		Assert.False(Active("BuySkins"));
		Assert.False(Active("BuySkinsNew"));
		Transform globe = Find("Globe").transform;
		// Only the globe's second child, EarthNight, is left active.
		Assert.Equal(new[] { false, true, false },
			new[] { globe.GetChild(0).gameObject.activeSelf, globe.GetChild(1).gameObject.activeSelf, globe.GetChild(2).gameObject.activeSelf });
	}

	[Fact]
	public void FlashingButtonLightsInTheSecondHalfOfEachSecond()
	{
		UIButtonColor button = Get<UIButtonColor>("MenuButton");
		// 0.4 s is 20 frames, so the checks fall at about 0.4, 0.6 and 1.0 s into the run.
		Do("wait 0.4");
		Assert.False(button.hoverTint);
		Do("wait 0.2");
		Assert.True(button.hoverTint);
		Do("wait 0.4");
		Assert.False(button.hoverTint);
	}
}

/*
 * Each test builds its own Play, so the engine and the prefs start over. The prefs callback runs
 * after Scenes.Setup and before the scene opens, which is how a score or a won track is in place
 * when the menu starts. Several tests send a run of taps to one Play, so each step starts where
 * the last one left off. Map slides are checked by comparing the world positions of named objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu scene, played by taps and keys, checked by what `show` prints and the saved prefs.</summary>
public class MenuTests
{
	/// <summary>
	/// score goes to total_score; won, if given, names a pref key set to "Win", the value a won
	/// track has.
	/// </summary>
	static Play Menu(int score = 0, string won = null)
	{
		return new Play("Menu", () => { PlayerPrefs.SetInt("total_score", score); if (won != null) PlayerPrefs.SetString(won, "Win"); });
	}

	/// <summary>Asserts that each named object is (or is not) listed by `show`.</summary>
	static void Shown(string show, bool shown, params string[] names)
	{
		foreach (string name in names)
			Assert.True(show.Contains("\n  " + name + ":") == shown, name + (shown ? " not shown in:\n" : " shown in:\n") + show);
	}

	/// <summary>
	/// Throws if no object of that name is found.
	/// </summary>
	static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void OpensWithSavedScoreAndFirstTrackOpen()
	{
		string show = Menu(4321).Do("show");
		Assert.Contains("\n  Score: 4321\n", show);
		Shown(show, true, "race1", "mapMoveLeft", "rate", "info");
		Shown(show, false, "mapMoveRight", "Price", "PriceImage", "Purchase");
	}

	[Fact]
	public void ArrowsSlideBetweenTracks()
	{
		Play play = Menu();
		// The wait of 1 s lets the slide finish, so map2 sits exactly on mapPos1.
		string show = play.Do("tap mapMoveLeft", "wait 1", "show");
		Assert.Equal(Pos("mapPos1"), Pos("map2"));
		Assert.Contains("\n  Price: 120000\n", show);
		Shown(show, true, "PriceImage", "locked", "mapMoveLeft", "mapMoveRight");
		Shown(show, false, "race1");

		show = play.Do("tap mapMoveRight", "wait 1", "show");
		Assert.Equal(Pos("mapPos1"), Pos("map1"));
		Shown(show, true, "race1", "mapMoveLeft");
		Shown(show, false, "Price", "PriceImage", "locked", "mapMoveRight");
	}

	[Fact]
	public void LeftArrowHidesOnTheLastTrack()
	{
		Play play = Menu();
		string show = "";
		// Six taps from track 1 reach track 7, the last, priced at 200000.
		for (int i = 0; i < 6; i++) show = play.Do("tap mapMoveLeft", "wait 1", "show");
		Assert.Equal(Pos("mapPos1"), Pos("map7"));
		Assert.Contains("\n  Price: 200000\n", show);
		Shown(show, false, "mapMoveLeft");
		Shown(show, true, "mapMoveRight");
	}

	[Fact]
	public void BuyingATrackSpendsTheSavedScore()
	{
		Play play = Menu(150000);
		Shown(play.Do("tap mapMoveLeft", "wait 1", "show"), true, "Purchase");
		string show = play.Do("tap Purchase", "show");
		// 150000 less track 2's price of 120000 leaves 30000.
		Assert.Equal(30000, PlayerPrefs.GetInt("total_score"));
		// Buying track 2 saves it under _WinLevel_1, the same key a won race on it would set.
		Assert.Equal("Win", PlayerPrefs.GetString("_WinLevel_1"));
		Assert.Contains("\n  Score: 30000\n", show);
		Shown(show, true, "race1");
		Shown(show, false, "Purchase", "Price", "PriceImage");
	}

	[Fact]
	public void PurchaseOnlyForAnUnwonTrackTheScoreCovers()
	{
		// 119999 is one short of track 2's price, so there is no Purchase button and no race
		// button.
		string show = Menu(119999).Do("tap mapMoveLeft", "wait 1", "show");
		Shown(show, false, "Purchase", "race1");
		Shown(show, true, "Price", "locked");

		// A track already won (as a race win on track 1 saves it) opens without a price, whatever the score.
		show = Menu(150000, "_WinLevel_1").Do("tap mapMoveLeft", "wait 1", "show");
		Shown(show, true, "race1");
		Shown(show, false, "Purchase", "Price", "PriceImage", "locked");
	}

	[Fact]
	public void StartingARaceShowsTheLoadingScreenThenTheTrack()
	{
		Play play = Menu();
		string show = play.Do("tap race1", "wait 0.1", "show");
		Shown(show, true, "LoadingScreenBG", "LoadingMark");
		Assert.Contains("\n  race1: sprite race1Pushed\n", show);
		// The menu music is no longer listed once a race is tapped.
		Assert.DoesNotContain("music", show);
		// The track loads between 1.9 s and 2.2 s after the tap.
		Assert.DoesNotContain("Loaded scene", play.Do("wait 1.8"));
		Assert.Contains("Loaded scene Track1", play.Do("wait 0.3"));
	}

	[Fact]
	public void RateDialogLoveOpensTheStoreAndMaybeLaterCloses()
	{
		Play play = Menu();
		string show = play.Do("tap rate", "show");
		Shown(show, true, "RateMes", "Love", "NeedWork", "MaybeLater");
		Shown(show, false, "rate", "info", "mapMoveLeft", "race1");

		show = play.Do("tap Love", "show");
		Assert.Contains("OpenURL: market://", show);
		Shown(show, false, "RateMes", "Price");
		Shown(show, true, "rate", "info", "race1");

		show = play.Do("tap rate", "tap MaybeLater", "show");
		Assert.DoesNotContain("OpenURL", show);
		Shown(show, false, "RateMes", "Love", "Price");
		Shown(show, true, "rate", "info", "mapMoveLeft", "race1");
	}

	[Fact]
	public void NeedsWorkPanelClosesItselfAndTheButtonsComeBack()
	{
		Play play = Menu();
		string show = play.Do("tap rate", "tap NeedWork", "show");
		Shown(show, true, "NeedWorksMes");
		Shown(show, false, "RateMes", "rate");

		// The panel closes itself within 3 s, with no exception printed on the way.
		show = play.Do("wait 3", "show");
		Assert.DoesNotContain("Exception", show);
		Shown(show, false, "NeedWorksMes", "Price", "PriceImage");
		Shown(show, true, "rate", "info", "mapMoveLeft");
	}

	[Fact]
	public void RateDialogOnALockedTrackLeavesItsPriceShown()
	{
		Play play = Menu();
		play.Do("tap mapMoveLeft", "wait 1");
		// Each way of closing the dialog runs on the same Play with the locked track 2 still in
		// view, and each must leave its price and image shown.
		foreach (string[] close in new[] { new[] { "tap Love" }, new[] { "tap MaybeLater" }, new[] { "tap NeedWork", "wait 3" } })
		{
			// Puts "tap rate" before the closing commands and "show" after them.
			string show = play.Do(new[] { "tap rate" }.Concat(close).Concat(new[] { "show" }).ToArray());
			Assert.DoesNotContain("Exception", show);
			Shown(show, false, "RateMes", "NeedWorksMes");
			Assert.Contains("\n  Price: 120000\n", show);
			Shown(show, true, "PriceImage", "rate");
		}
	}

	[Fact]
	public void InfoAndBackKeepTheOneMusic()
	{
		Play play = Menu();
		GameObject music = GameObject.Find("BG");
		Assert.Contains("Loaded scene Info", play.Do("tap info"));
		string show = play.Do("tap Back", "show");
		Assert.Contains("Loaded scene Menu", show);
		// After Info and Back, the same BG object is found, not a new copy.
		Assert.Same(music, GameObject.Find("BG"));
		string playing = show.Split('\n').Last(line => line.StartsWith("  playing:"));
		// Substring(11) drops "  playing: " (2 spaces, 8 letters, a colon and a space); the clip
		// list must name music exactly once.
		Assert.Single(playing.Substring(11).Split(','), clip => clip.Trim() == "music");
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		Play play = Menu();
		string show = play.Do("key Escape", "show");
		Shown(show, true, "Quit Message", "Yes", "No");
		Shown(show, false, "rate", "info", "mapMoveLeft");

		show = play.Do("tap No", "show");
		Assert.DoesNotContain("Application.Quit", show);
		Shown(show, false, "Quit Message");
		Shown(show, true, "rate", "info", "mapMoveLeft");

		// A second Escape opens the dialog again, and Yes quits.
		Assert.Contains("Application.Quit", play.Do("key Escape", "tap Yes"));
	}

	[Fact]
	public void EscapeAgainClosesTheQuitDialog()
	{
		// A second Escape closes the dialog it opened.
		string show = Menu().Do("key Escape", "key Escape", "show");
		Shown(show, false, "Quit Message", "Yes");
		Shown(show, true, "rate", "info", "mapMoveLeft");
	}
}

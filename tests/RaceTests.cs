/*
 * RaceKit adds steps to Play: waits with the time written in invariant form, Until for polling,
 * and readers that pull one object's text out of what show printed. The race tests build a fresh
 * Play per scene and act only through waits, taps and holds, reading either the printed show lines
 * or the scene's objects and PlayerPrefs. Track1's timeline runs the countdown from 2.2 s, shows
 * GO at 5.2 s and races from about 6.2 s, so most waits are measured from that. Track6 and Track7
 * are used where a test needs a tiny tank or many obstacles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Shared steps for races on Track1: waits, reading `show`, the scene's objects.</summary>
static class RaceKit
{
	/// <summary>
	/// InvariantCulture keeps the decimal point, so a command reads "wait 0.4" and never "wait 0,4"
	/// under a comma-decimal culture.
	/// </summary>
	public static string Wait(this Play play, float seconds) { return play.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture)); }

	/// <summary>Plays on in short waits until the condition holds; fails if it has not within the seconds given.</summary>
	public static string Until(this Play play, Func<bool> done, float within, string what)
	{
		var printed = new StringBuilder();
		// The deadline is engine time, not wall-clock time, and is fixed once; each pass waits
		// 0.05 engine seconds.
		float end = EngineHost.time + within;
		// The condition is checked first, so one that already holds returns an empty string at
		// once. A failure is raised only when another wait would be needed at or past the
		// deadline, and the last wait may overshoot it by up to 0.05 s.
		while (!done())
		{
			Assert.True(EngineHost.time < end, what + " not within " + within + " s (now " + EngineHost.time + " s)");
			printed.Append(play.Do("wait 0.05")).Append('\n');
		}
		return printed.ToString();
	}

	/// <summary>What `show` printed for the object (its text or "sprite X"), or null when it is not shown.</summary>
	public static string Shown(string show, string name)
	{
		foreach (string line in show.Split('\n'))
		{
			// A bare "  name" line means the object is shown with nothing after it, which gives an
			// empty string, not null.
			if (line == "  " + name) return "";
			// It skips 2 spaces, the name, a colon and a space, which is name.Length + 4
			// characters: "  Time: 31" gives "31".
			if (line.StartsWith("  " + name + ": ", StringComparison.Ordinal)) return line.Substring(name.Length + 4);
		}
		return null;
	}

	/// <summary>
	/// Takes the second space-separated word of the Tacho text as the number; this throws if Tacho
	/// is not shown.
	/// </summary>
	public static int Speed(string show) { return int.Parse(Shown(show, "Tacho").Split(' ')[1]); }
	public static int SecondsLeft(string show) { return int.Parse(Shown(show, "Time")); }
	/// <summary>
	/// Enumerable.Last throws if show printed no "  playing:" line.
	/// </summary>
	public static string Playing(string show) { return show.Split('\n').Last(l => l.StartsWith("  playing:")); }

	public static Transform Car() { return GameObject.Find("Car_RapidUnity").transform; }
	public static T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>A quick loss right after GO: the damage count the race ends at.</summary>
	public static void LoseByDamageAfterGo(this Play play)
	{
		// 6.5 s is past GO. Damage_Count is static, so it is set directly to 16, the count a race
		// is lost at.
		play.Wait(6.5f);
		CarDamage.Damage_Count = 16;
		play.Until(() => GameObject.Find("EndScreen 1") != null, 6, "end screen");
	}
}

/// <summary>The race on Track1 as the example builds it, played by waits, taps and holds.</summary>
public class RaceTests
{
	[Fact]
	public void CountdownThenSpeedSecondsLeftAIAndFuelStartAtGo()
	{
		var play = new Play("Track1");
		AICar ai = Play.Find<AICar>("AICar1");
		FuelIndicator fuel = Play.Find<FuelIndicator>("FuelIndicator");
		foreach (string sprite in new[] { "3", "2", "1", "GO" })
		{
			// The first wait lands at 2.2 s on "3"; each further second moves on one step, to "2"
			// at 3.2 s, "1" at 4.2 s and "GO" at 5.2 s. Through all of them the AI stays off, the
			// tank stays at 20 and the car stays at x 0.
			string show = play.Do(sprite == "3" ? "wait 2.2" : "wait 1", "show");
			Assert.Equal("sprite " + sprite, RaceKit.Shown(show, "Countdown"));
			Assert.Null(RaceKit.Shown(show, "secondsleft"));
			Assert.False(ai.enabled);
			Assert.Equal(20f, fuel.remainingFuelForSeconds);
			Assert.Equal(0f, RaceKit.Car().position.x);
		}
		// At 6.2 s the countdown is gone and the clock label shows.
		string race = play.Do("wait 1", "show");
		Assert.Null(RaceKit.Shown(race, "Countdown"));
		Assert.Equal("seconds left", RaceKit.Shown(race, "secondsleft"));
		int speed = RaceKit.Speed(race);
		Assert.True(speed > 0, race);
		Assert.True(RaceKit.Speed(play.Do("wait 1", "show")) > speed);
		Assert.True(ai.enabled);
		// Between 0.1 and 0.5 s of fuel is used in the first second or so after GO.
		Assert.InRange(fuel.remainingFuelForSeconds, 19.5f, 19.9f);
	}

	[Fact]
	public void HoldingLeftTurnsTowardPlusZAndRightTowardMinusZ()
	{
		var play = new Play("Track1");
		play.Wait(6.5f);
		Transform car = RaceKit.Car();
		// Heading 90 at the start means the car faces +x.
		Assert.EndsWith("heading 90", RaceKit.Shown(play.Do("show"), "Car_RapidUnity"));
		play.Do("hold controlButtonLeft 0.5");
		// Half a second of left steering turns the car toward +z and the yaw below 85 degrees.
		Assert.True(car.forward.z > 0.1f && car.eulerAngles.y < 85, "left: " + car.forward);
		float heading = car.eulerAngles.y;
		play.Wait(0.5f);
		Assert.Equal(0f, RaceKit.One<GUIControl>().GeTTouchInput());   // released: steering centred
		// With no input, the heading holds within 2 degrees over 0.5 s.
		Assert.InRange(car.eulerAngles.y, heading - 2, heading + 2);
		play.Do("hold controlButtonRight 1");
		// One second of right steering turns the yaw more than 10 degrees past the held heading,
		// so forward now points toward -z.
		Assert.True(car.eulerAngles.y > heading + 10, "right: " + car.eulerAngles);
		Assert.True(car.forward.z < 0, "right: " + car.forward);
	}

	[Fact]
	public void CheckpointAddsTimeAndOpensNextThenTimeOutLoses()
	{
		var play = new Play("Track1");
		Transform car = RaceKit.Car();
		LapControl lap = RaceKit.One<LapControl>();
		GameControl game = RaceKit.One<GameControl>();
		// Checkpoint 1 lies just past x 94, and the next checkpoint's "2" is not shown before it.
		play.Until(() => car.position.x > 94, 15, "car near checkpoint 1");
		string before = play.Do("show");
		Assert.Null(RaceKit.Shown(before, "2"));
		play.Until(() => lap.checkpointsPassed == 1, 2, "checkpoint 1");
		string after = play.Do("show");
		// Passing the checkpoint adds about 8 s; the range of 7 to 9 allows for the frames between
		// the two readings.
		Assert.InRange(RaceKit.SecondsLeft(after) - RaceKit.SecondsLeft(before), 7, 9);
		Assert.Equal("sprite 2", RaceKit.Shown(after, "2"));

		// Circling back over checkpoint 1 does not count it again, and time runs out.
		play.Do(Enumerable.Repeat("hold controlButtonLeft 0.5", 26).ToArray());
		Assert.Equal(1, lap.checkpointsPassed);
		Assert.Equal(GameControl.GameStatus.over, game.gameStatus);
		string lost = play.Do("show");
		Assert.Equal("sprite timeexpire", RaceKit.Shown(lost, "Indicator"));
		Assert.Null(RaceKit.Shown(lost, "Time"));
		play.Until(() => GameObject.Find("LooseAnimation") != null, 2, "loose animation");
		play.Until(() => GameObject.Find("EndScreen 1") != null, 5, "end screen");
		Assert.NotNull(RaceKit.Shown(play.Do("show"), "EndScreen 1"));
		// A loss saves no win and unlocks no track.
		Assert.Equal("", PlayerPrefs.GetString("_WinLevel_1"));
		Assert.Equal(0, PlayerPrefs.GetInt("tracksUnlocked"));
	}

	/// <summary>
	/// The pickups in the order the car meets them; each object is named "PickUp" plus one of
	/// these.
	/// </summary>
	static readonly string[] pickups = { "Coin25", "Coin50", "Fuel", "Coin70", "Time", "Coin100", "Coin200", "Coin300" };

	[Fact]
	public void PickupsShowTheirTextAndHideWhenTaken()
	{
		var play = new Play("Track1");
		Transform car = RaceKit.Car();
		Assert.All(pickups, p => Assert.NotNull(GameObject.Find("PickUp" + p)));
		var texts = new List<string>();
		play.Wait(6);
		// Samples every 0.25 s up to x 420 and keeps each TimePlus text that differs from the last
		// one kept. The 30 s check stops the loop if the car stalls.
		while (car.position.x < 420)
		{
			string text = RaceKit.Shown(play.Do("wait 0.25", "show"), "TimePlus");
			if (!string.IsNullOrEmpty(text) && (texts.Count == 0 || texts.Last() != text)) texts.Add(text);
			Assert.True(EngineHost.time < 30, "car stuck at " + car.position);
		}
		// Coins are shown as a running sum: 25, 25 + 50 = 75, then the fuel, 75 + 70 = 145, the
		// time bonus, 145 + 100 = 245, 245 + 200 = 445 and 445 + 300 = 745.
		Assert.Equal(new[] { "25 Coins", "75 Coins", "Fuel 100%", "145 Coins", "+ 3 Seconds", "245 Coins", "445 Coins", "745 Coins" }, texts);
		Assert.All(pickups, p => Assert.Null(GameObject.Find("PickUp" + p)));
	}

	[Fact]
	public void PickupRulesFuelCapTimeBonusCoinSum()
	{
		var play = new Play("Track1");
		Transform car = RaceKit.Car();
		GameControl game = RaceKit.One<GameControl>();
		LapControl lap = RaceKit.One<LapControl>();
		FuelIndicator fuel = Play.Find<FuelIndicator>("FuelIndicator");
		play.Until(() => car.position.x > 120, 15, "past coin 50");
		// Drops the tank to 5 s so that the fuel pickup's 25 would exceed the cap of 20.
		fuel.remainingFuelForSeconds = 5;
		play.Until(() => car.position.x > 165, 5, "past the fuel");
		Assert.InRange(fuel.remainingFuelForSeconds, 19.9f, 20f);              // 5 + 25 capped at the start's 20
		play.Until(() => car.position.x > 250, 5, "before the time pickup");
		float timeToBeat = game.timeToBeat;
		play.Until(() => car.position.x > 265, 2, "past the time pickup");
		// The time pickup adds 3 s to timeToBeat; the match is to 3 decimal places.
		Assert.Equal(timeToBeat + 3, game.timeToBeat, 3);
		play.Until(() => lap.lapsFinished == 1, 12, "lap finished");
		// After one lap the counters hold 745 coins, 3 s of time and one fuel pickup.
		Assert.Equal(745, lap.GetPickups(PickUpItem.PickUp.Coin));
		Assert.Equal(3, lap.GetPickups(PickUpItem.PickUp.Time));
		Assert.Equal(1, lap.GetPickups(PickUpItem.PickUp.Fuel));
		Assert.All(pickups, p => Assert.NotNull(GameObject.Find("PickUp" + p)));   // shown again for a next lap
	}

	[Fact]
	public void FuelDrainsStepsDownAndAnEmptyTankLoses()
	{
		var play = new Play("Track1");
		FuelIndicator fuel = Play.Find<FuelIndicator>("FuelIndicator");
		// At 6.5 s the gauge shows full; it steps down to fuel-19 within 5 s, when between 0.5 and
		// 1 s of the 20 s tank has been used.
		Assert.Equal("sprite fuel-20", RaceKit.Shown(play.Do("wait 6.5", "show"), "FuelIndicator"));
		play.Until(() => RaceKit.Shown(play.Do("show"), "FuelIndicator") == "sprite fuel-19", 5, "fuel-19");
		Assert.InRange(fuel.remainingFuelForSeconds, 19f, 19.5f);

		play = new Play("Track6");                                        // a 1-second tank runs dry before the fuel pickup
		GameControl game = RaceKit.One<GameControl>();
		play.Until(() => game.gameStatus == GameControl.GameStatus.over, 12, "out of fuel");
		Assert.True(RaceKit.Car().position.x < 150, "before the fuel pickup: " + RaceKit.Car().position);
		Assert.Equal("sprite nofuel", RaceKit.Shown(play.Do("show"), "Indicator"));
		play.Until(() => RaceKit.Shown(play.Do("show"), "LooseAnimation") != null, 5, "loose animation");
		play.Until(() => GameObject.Find("EndScreen 1") != null, 5, "end screen");
	}

	[Fact]
	public void ObstacleHitDamagesFliesHoldsHidesAndDamageSixteenLoses()
	{
		var play = new Play("Track1");
		// The obstacle with the lowest x is the first the car meets.
		Obstacles first = UnityEngine.Object.FindObjectsOfType<Obstacles>().OrderBy(o => o.transform.position.x).First();
		WheelCollider wheel = Play.Find<VehicleControl>("Car_RapidUnity").RearLeftWheel;
		Assert.Equal("sprite carhealth-01", RaceKit.Shown(play.Do("wait 7", "show"), "CarDamage"));
		// A hit drops the static Obstacles.Hold to 0, so polling for 0 finds the first hit.
		play.Until(() => Obstacles.Hold == 0, 20, "obstacle hit");
		Assert.Equal("sprite carhealth-02", RaceKit.Shown(play.Do("show"), "CarDamage"));
		// The struck obstacle flies upward at more than 10 units a second.
		Assert.True(first.rigidbody.velocity.y > 0 && first.rigidbody.velocity.magnitude > 10, "flung: " + first.rigidbody.velocity);
		// For about 0.4 s after the hit, Hold stays 0 and the rear wheel gets no motor torque. By
		// 0.7 s both are back.
		play.Wait(0.4f);
		Assert.Equal(0, Obstacles.Hold);
		Assert.Equal(0f, wheel.motorTorque);
		play.Wait(0.3f);
		Assert.Equal(1, Obstacles.Hold);
		Assert.True(wheel.motorTorque > 0);
		// At 0.7 s the flying obstacle is still drawn; by 1.1 s its renderer and collider are both
		// off.
		Assert.True(first.renderer.enabled);                          // still seen flying
		play.Wait(0.4f);
		Assert.False(first.renderer.enabled);
		Assert.False(first.collider.enabled);

		play = new Play("Track7");                                        // sixteen obstacles: the fifteenth hit ends the race
		GameControl game = RaceKit.One<GameControl>();
		play.Until(() => game.gameStatus == GameControl.GameStatus.over, 30, "fifteenth hit");
		// The damage sprite starts at 01 and goes up one per hit, so 15 hits reach carhealth-16.
		Assert.Equal(15, UnityEngine.Object.FindObjectsOfType<Obstacles>().Count(o => !o.IsAlive));
		string show = play.Do("show");
		Assert.Equal("sprite carhealth-16", RaceKit.Shown(show, "CarDamage"));
		Assert.Equal("sprite cardamage", RaceKit.Shown(show, "Indicator"));
		play.Until(() => GameObject.Find("EndScreen 1") != null, 5, "end screen");
	}

	[Fact]
	public void WinningSpinsSavesUnlocksCountsScoreAndHomeShowsIt()
	{
		// A starting total of 100 makes the saved sum after the win 100 + 745 = 845.
		var play = new Play("Track1", () => PlayerPrefs.SetInt("total_score", 100));
		Transform spinner = RaceKit.Car().Find("Car");
		LapControl lap = RaceKit.One<LapControl>();
		// The car passes x 394 just before checkpoint 4.
		play.Until(() => RaceKit.Car().position.x > 394, 30, "car near checkpoint 4");
		int before = RaceKit.SecondsLeft(play.Do("show"));
		play.Until(() => lap.checkpointsPassed == 4, 2, "checkpoint 4");
		Assert.InRange(RaceKit.SecondsLeft(play.Do("show")) - before, 9, 11);   // checkpoint 5's own 10 s
		play.Until(() => lap.lapsFinished == 1, 30, "last checkpoint");
		// The child named Car spins on the spot; a local yaw above 100 shows it has turned.
		play.Until(() => spinner.localEulerAngles.y > 100, 3, "car spins");
		play.Until(() => GameObject.Find("WinAnimation") != null, 2, "win animation");
		// The win is not yet saved when the animation appears; it is saved within 4 s, along with
		// 2 unlocked tracks.
		Assert.Equal("", PlayerPrefs.GetString("_WinLevel_1"));
		play.Until(() => PlayerPrefs.GetString("_WinLevel_1") == "Win", 4, "win saved");
		Assert.Equal(2, PlayerPrefs.GetInt("tracksUnlocked"));

		var counts = new List<int>();
		string show = "";
		// Samples every 0.1 s until the home button is shown, keeping each "+ N" score text. The
		// limit of 150 samples stops the loop if the button never comes.
		while (RaceKit.Shown(show, "btn_home") == null)
		{
			show = play.Do("wait 0.1", "show");
			string text = RaceKit.Shown(show, "score_textbox");
			if (text != null && text.StartsWith("+ ")) counts.Add(int.Parse(text.Substring(2)));
			Assert.True(counts.Count < 150, "no home button");
		}
		Assert.Equal(745, counts.Last());
		Assert.True(counts.Distinct().Count() > 5, "counted up: " + string.Join(",", counts));
		// Sorting leaves the list unchanged only if it never goes down, so the score counts up to
		// 745.
		Assert.Equal(counts.OrderBy(c => c), counts);
		Assert.Equal(845, PlayerPrefs.GetInt("total_score"));
		Assert.NotNull(RaceKit.Shown(show, "btn_forward"));                  // track 2 is unlocked

		Assert.Contains("Loaded scene Menu", play.Do("tap btn_home"));
		Assert.Equal("845", RaceKit.Shown(play.Do("wait 0.5", "show"), "Score"));
		show = play.Do("tap mapMoveLeft", "wait 1", "show");
		Assert.NotNull(RaceKit.Shown(show, "race1"));
		Assert.Null(RaceKit.Shown(show, "locked"));
	}

	[Fact]
	public void RetryOnTheEndScreenReloadsTheTrack()
	{
		var play = new Play("Track1");
		play.LoseByDamageAfterGo();
		// Tapping too early reports that the button does not exist yet.
		Assert.Contains("no object btn_retry", play.Do("tap btn_retry"));   // not before the score is counted
		play.Until(() => GameObject.Find("btn_retry") != null, 5, "retry button");
		Assert.Null(GameObject.Find("btn_forward"));                        // track 2 is still locked
		Assert.Contains("Loaded scene Track1", play.Do("tap btn_retry"));
		// After the reload the countdown shows "3" at 2.2 s again and the damage is back at 01, so
		// the track started over.
		string show = play.Do("wait 2.2", "show");
		Assert.Equal("sprite 3", RaceKit.Shown(show, "Countdown"));
		Assert.Equal("sprite carhealth-01", RaceKit.Shown(show, "CarDamage"));
		Assert.Null(RaceKit.Shown(show, "EndScreen 1"));
	}

	[Fact]
	public void PauseFreezesCarFuelAndAINoResumesYesLeaves()
	{
		var play = new Play("Track1");
		play.Wait(9);
		Transform car = RaceKit.Car();
		FuelIndicator fuel = Play.Find<FuelIndicator>("FuelIndicator");
		string show = play.Do("tap Pause", "show");
		Assert.All(new[] { "Yes", "No", "Messages_Quit" }, name => Assert.NotNull(RaceKit.Shown(show, name)));
		// GameObject.Find no longer finds AICar1 while the game is paused.
		Assert.Null(GameObject.Find("AICar1"));
		Vector3 at = car.position;
		float left = fuel.remainingFuelForSeconds;
		play.Wait(2);
		// Exact equality: over 2 s of pause neither the car nor the fuel changes at all.
		Assert.Equal(at, car.position);
		Assert.Equal(left, fuel.remainingFuelForSeconds);

		show = play.Do("tap No", "wait 0.5", "show");
		Assert.All(new[] { "Yes", "No", "Messages_Quit" }, name => Assert.Null(RaceKit.Shown(show, name)));
		// Within 0.5 s of tapping No, the car has gone more than 5 units further and has burnt
		// fuel again.
		Assert.True(car.position.x > at.x + 5);
		Assert.True(fuel.remainingFuelForSeconds < left);
		Vector3 ai = GameObject.Find("AICar1").transform.position;
		play.Wait(0.5f);
		Assert.True(GameObject.Find("AICar1").transform.position.x > ai.x + 1);

		Assert.Contains("Loaded scene Menu", play.Do("tap Pause", "tap Yes"));
	}

	[Fact]
	public void HelpArrowsSwingThenHideAndSpeedTextFollowsTheCar()
	{
		var play = new Play("Track1");
		Transform left = GameObject.Find("left").transform, right = GameObject.Find("right").transform;
		play.Wait(0.4f);
		float l1 = left.position.x, r1 = right.position.x;
		// At 0.4 s the arrows have swung out past x ±3.2; 0.5 s later each has come back by more
		// than 0.2.
		Assert.True(l1 < -3.2f && r1 > 3.2f, l1 + " " + r1);                 // swing out
		play.Wait(0.5f);
		Assert.True(left.position.x > l1 + 0.2f && right.position.x < r1 - 0.2f); // and back
		string show = play.Do("wait 3", "show");
		// By 3.9 s both arrows are hidden, and by 6.9 s the Help object is gone.
		Assert.Null(RaceKit.Shown(show, "left"));
		Assert.Null(RaceKit.Shown(show, "right"));
		play.Wait(3);
		Assert.Null(GameObject.Find("Help"));

		Assert.True(GameObject.Find("Tacho").transform.position.x > 0, "speed at the left");   // the HUD camera's top right
		Transform car = RaceKit.Car();
		foreach (float at in new[] { 8f, 16f })
		{
			// Waiting the difference from the engine clock brings it to exactly 8 s, then to 16 s.
			play.Wait(at - EngineHost.time);
			float x = car.position.x;
			int shown = RaceKit.Speed(play.Do("show"));
			play.Wait(0.1f);
			// Distance along x over 0.1 s, converted to km/h: 1.5 units gives 1.5 / 0.1 * 3.6 =
			// 54. Only x is measured, since the car runs along +x.
			float kmh = (car.position.x - x) / 0.1f * 3.6f;
			Assert.InRange(shown, kmh - 3, kmh + 3);
		}
	}

	[Fact]
	public void SoundtrackPlaysAfterGoAndFadesOutAfterTheEndScreen()
	{
		var play = new Play("Track1");
		Assert.DoesNotContain("track", RaceKit.Playing(play.Do("wait 5", "show")));
		// No soundtrack plays at 5 s; by 6.5 s one of track1 or track2 plays.
		Assert.Matches("track[12]", RaceKit.Playing(play.Do("wait 1.5", "show")));
		// One second of left steering keeps the car off course, so time runs out.
		play.Do("hold controlButtonLeft 1");
		play.Until(() => GameObject.Find("EndScreen 1") != null, 20, "lost by time");
		Assert.Matches("track[12]", RaceKit.Playing(play.Do("show")));
		// The soundtrack still plays when the end screen appears and has stopped 4.5 s later.
		Assert.DoesNotContain("track", RaceKit.Playing(play.Do("wait 4.5", "show")));
	}

	[Fact]
	public void WheelsFollowTheirColliders()
	{
		var play = new Play("Track1");
		Transform car = RaceKit.Car();
		// WheelFL carries the WheelCollider, and its child Wheel is the part that turns.
		Transform wheel = car.Find("WheelFL").Find("Wheel");
		WheelCollider collider = car.Find("WheelFL").GetComponent<WheelCollider>();
		play.Wait(6.5f);
		Vector3 before = wheel.up;
		play.Wait(0.1f);
		// The wheel's up vector moves by more than 0.02 in 0.1 s, which shows it spinning.
		Assert.True(Vector3.Distance(before, wheel.up) > 0.02f, "wheel does not spin");
		// The precision of 1 compares both values rounded to one decimal place.
		Assert.Equal(0f, Steer(car, wheel), 1);
		play.Do("hold controlButtonLeft 1.5");
		// Left steering gives a negative steer angle, below -20 after 1.5 s.
		Assert.True(collider.steerAngle < -20, "steer " + collider.steerAngle);
		Assert.Equal(collider.steerAngle, Steer(car, wheel), 1);
	}

	/// <summary>The wheel's axle turned about the car's up, in degrees (positive to the right).</summary>
	static float Steer(Transform car, Transform wheel)
	{
		// Takes the wheel's axle into the car's frame, so the car's own heading drops out.
		Vector3 axle = Quaternion.Inverse(car.rotation) * wheel.right;
		// An axle of (1, 0, 0) gives 0. A wheel turned 30 degrees right about up has its axle at
		// (0.866, 0, -0.5), and Atan2(0.5, 0.866) gives 30.
		return (float)Math.Atan2(-axle.z, axle.x) * Mathf.Rad2Deg;
	}
}

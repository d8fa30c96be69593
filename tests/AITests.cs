/*
 * Each test starts a fresh Play on Track1 and moves time by fixed waits or by Until, which polls a
 * condition in 0.05 s steps up to a deadline. Most thresholds are x positions, because the cars
 * run along +x on this track. The first test follows both computer cars through one run. The
 * second freezes AICar1's rigidbody to make it stuck and reads where the set-back puts it, then
 * opens a new Play to try a car stopped by StopCar.
 */
using UnityEngine;
using Xunit;

/// <summary>The computer cars on Track1: start, gears, waypoints, brake zone, stop, late start, set-back.</summary>
public class AITests
{
	[Fact]
	public void AICarsStartDriveShiftFollowWaypointsBrakeAndStop()
	{
		var play = new Play("Track1");
		Transform player = RaceKit.Car();
		AICar ai = Play.Find<AICar>("AICar1"), late = Play.Find<AICar>("AICar2");
		SimpleVelocityLimiter limiter = ai.GetComponent<SimpleVelocityLimiter>();
		Vector3 start = ai.transform.position;
		// At 5.8 s the race has not yet let the car go, so its position must still equal the start
		// exactly.
		play.Wait(5.8f);
		Assert.Equal(start, ai.transform.position);
		Assert.Equal(0, ai.CurrentGear);
		Assert.Equal(0, ai.currentWaypoint);

		// By 8.3 s in all it has to be more than 5 units further along +x.
		play.Wait(2.5f);
		Assert.True(ai.transform.position.x > start.x + 5, "AICar1 at " + ai.transform.position);
		play.Until(() => ai.currentWaypoint >= 3, 10, "AICar1 past three waypoints");
		Assert.True(ai.CurrentGear >= 2, "gear " + ai.CurrentGear);

		// AICar2 waits, although the AI started at GO, until the player reaches its trigger.
		Vector3 waiting = late.transform.position;
		// The player's car is not steered here; waiting for it to pass x 270 brings it near
		// AICar2's trigger.
		play.Until(() => player.position.x > 270, 10, "player near AICar2");
		Assert.False(late.enabled);
		Assert.Equal(waiting, late.transform.position);
		play.Until(() => late.enabled, 2, "AICar2 started by the player");
		Assert.True(late.audio.enabled);
		play.Wait(1);
		Assert.True(late.transform.position.x > waiting.x + 0.5f, "AICar2 at " + late.transform.position);

		// The brake zone runs from about x 672 to x 693: inside it, brake power is 20 and the
		// limiter is on; past it, both are off again.
		play.Until(() => ai.transform.position.x > 672, 10, "AICar1 in the brake zone");
		Assert.Equal(20f, ai.BrakePower);
		Assert.True(limiter.enabled);
		play.Until(() => ai.transform.position.x > 693, 5, "AICar1 out of the brake zone");
		Assert.Equal(0f, ai.BrakePower);
		Assert.False(limiter.enabled);

		play.Until(() => !ai.carCanDrive, 3, "AICar1 at its last waypoint");
		play.Until(() => ai.rigidbody.velocity.magnitude < 0.05f, 1.2f, "AICar1 stopped");
		Assert.True(ai.gameObject.activeSelf);
		// It halts between x 735 and 741 and stays active, with the limiter left on.
		Assert.InRange(ai.transform.position.x, 735f, 741f);
		Assert.True(limiter.enabled);
	}

	[Fact]
	public void StuckAICarIsSetBackAndAUsedWaypointIsSkipped()
	{
		var play = new Play("Track1");
		AICar ai = Play.Find<AICar>("AICar1");
		GameControl game = RaceKit.One<GameControl>();
		play.Wait(12);
		ai.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		Vector3 stuck = ai.transform.position;
		play.Wait(1.3f);
		Assert.Equal(stuck, ai.transform.position);
		// 1.3 s frozen gives no set-back, but 1.7 s does: the car is put 1 unit above the waypoint
		// before currentWaypoint, facing +x.
		play.Wait(0.4f);
		int next = ai.currentWaypoint;
		Assert.True(Vector3.Distance(ai.waypoints[next - 1].position + Vector3.up, ai.transform.position) < 0.1f, "set back to " + ai.transform.position);
		Assert.True(ai.transform.forward.x > 0.99f, "faces " + ai.transform.forward);

		// Once waypoint next is marked used, the next set-back lands on waypoint next + 1 instead.
		game.AddWaypointToList(next);
		play.Wait(1.5f);
		Assert.True(Vector3.Distance(ai.waypoints[next + 1].position + Vector3.up, ai.transform.position) < 0.1f, "set back to " + ai.transform.position);

		// A car that StopCar has stopped stays put: the checks still pending do not set it back.
		play = new Play("Track1");
		ai = Play.Find<AICar>("AICar1");
		play.Wait(12);
		ai.StopCar();
		ai.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		stuck = ai.transform.position;
		// 1.7 s is as long as the freeze that caused a set-back above.
		play.Wait(1.7f);
		Assert.Equal(stuck, ai.transform.position);
	}
}

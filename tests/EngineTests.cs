using UnityEngine;
using Xunit;

public class EngineTests
{
	[Fact]
	public void SceneRunsAwakeStartUpdateThenWaitForSeconds()
	{
		EngineHost.Reset();
		Scenes.Setup();
		EngineHost.LoadScene("Track1");
		GameControl game = Object.FindObjectOfType<GameControl>();
		Assert.Null(GameObject.Find("Indicator"));            // Awake hid it
		Assert.Null(game.vehicleControl);                      // Start not yet run
		EngineHost.Frame();
		Assert.NotNull(game.vehicleControl);                   // Start, then Update began the intro
		Assert.Equal(GameControl.GameStatus.none, game.gameStatus);
		EngineHost.Run(1.9f);
		Assert.Equal(GameControl.GameStatus.none, game.gameStatus);
		EngineHost.Run(0.2f);                                  // the intro clip's 2 s have passed
		Assert.Equal(GameControl.GameStatus.start, game.gameStatus);
	}
}

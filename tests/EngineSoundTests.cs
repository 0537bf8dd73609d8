/*
 * Sets the same back-left wheel rpm on both cars and expects equal engine pitch: 243 rpm gives 0.8
 * and 660 gives 1.8, each read after one 0.02 s frame.
 */
using UnityEngine;
using Xunit;

public class EngineSoundTests {
	[Fact]
	public void PitchRunsWithinTheGearAndKeepsTheLastGearPastItsLimit() {
		Scene scene = Scene.Build();
		Scene.SetRpm(243, scene.drift.backtireleft, scene.touchCar.backtireleft);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0.8f, scene.drift.audio.pitch, 0.001f);
		Assert.Equal(0.8f, scene.touchCar.audio.pitch, 0.001f);
		Scene.SetRpm(660, scene.drift.backtireleft, scene.touchCar.backtireleft);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(1.8f, scene.drift.audio.pitch, 0.001f);
		Assert.Equal(1.8f, scene.touchCar.audio.pitch, 0.001f);
	}
}

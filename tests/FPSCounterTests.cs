/*
 * Checks that the counter writes the mean rate once half a second has passed, and that without a
 * GUIText it prints one message and disables itself.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in keeps its scene and input in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FPSCounterTests {
	[Fact]
	public void ShowsTheMeanFrameRateEveryHalfSecond() {
		Scene scene = Scene.Build();
		for (int i = 0; i < 29; i++) {
			PlayerLoop.Frame(1 / 60f);
		}
		Assert.Null(scene.fps.guiText.text);
		// The 30th frame of 1/60 s completes the half second: 30 frames over 0.5 s gives 60.
		PlayerLoop.Frame(1 / 60f);
		Assert.Equal("60.00", scene.fps.guiText.text);
	}

	[Fact]
	public void WithoutAGuiTextSaysSoAndStops() {
		PlayerLoop.Reset();
		FPSCounter counter = Scene.Counter(false);
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		PlayerLoop.Frame(1);
		PlayerLoop.Frame(1);
		Console.SetOut(console);
		Assert.Equal("FramesPerSecond needs a GUIText component!" + Environment.NewLine, printed.ToString());
		Assert.False(counter.enabled);
	}
}

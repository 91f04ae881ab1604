/*
 * Unit tests of model rules the app's features depend on. They check the configuration type chosen
 * from a file extension, the countdown Timer's end and stop behaviour, and LinkContext raising a
 * change for its stoplight color when the viewed status changes.
 */
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;
using Xunit;
using Timer = Welrodex.Models.Generic.Timer;

namespace Welrodex.Tests;

// The rules in the models that the jobs rest on.
public class ModelTests
{
	/// <summary>
	/// The extension matches with or without a leading dot and in upper case. An empty extension
	/// gives None, and an unlisted one gives Unknown.
	/// </summary>
	[Theory]
	[InlineData("zip", EmcmsObject.ConfigurationType.Course)]
	[InlineData(".PDF", EmcmsObject.ConfigurationType.Pdf)]
	[InlineData("mp4", EmcmsObject.ConfigurationType.Media)]
	[InlineData("png", EmcmsObject.ConfigurationType.Image)]
	[InlineData("exe", EmcmsObject.ConfigurationType.Unknown)]
	[InlineData("", EmcmsObject.ConfigurationType.None)]
	public void ConfigurationTypeFollowsTheFileExtension(string extension, EmcmsObject.ConfigurationType expected) =>
		Assert.Equal(expected, EmcmsObject.GetConfigurationType(extension));

	[Fact]
	public async Task TimerCountsDownToItsEnd()
	{
		var ended = new TaskCompletionSource();
		var timer = new Timer(200) { OnTimerEnd = (_, _) => ended.TrySetResult() };
		// A zero-length timer reads 00:00.
		Assert.Equal("00:00", new Timer(0).TimeRemainingDisplay);

		timer.Start(reset: true);
		Assert.True(timer.IsRunning);
		// A 200 ms timer, waited on for up to 5 s so a slow run does not fail.
		await ended.Task.WaitAsync(TimeSpan.FromSeconds(5));

		Assert.True(timer.IsEnded);
		// At its end, progress is 1 and the remaining time reads 00:00.
		Assert.Equal(1, timer.Progress);
		Assert.Equal("00:00", timer.TimeRemainingDisplay);
	}

	[Fact]
	public async Task StoppedTimerEndsWithoutItsEndEvent()
	{
		var endRaised = false;
		var timer = new Timer(60_000) { OnTimerEnd = (_, _) => endRaised = true };
		timer.Start(reset: true);
		// 60,000 ms shows as 01:00 in minutes and seconds.
		Assert.Equal("01:00", timer.TimeRemainingDisplay);

		timer.Stop();
		// Waits after Stop to see that no end event follows.
		await Task.Delay(200);

		Assert.False(timer.IsRunning);
		Assert.False(endRaised);
	}

	[Fact]
	public void LinkContextStoplightFollowsTheViewedStatus()
	{
		var context = new LinkContext { ViewedStatus = ViewedContentStatus.NotStarted };
		var changed = new List<string>();
		context.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
		// The color before the change, compared with the color after it.
		var notStarted = context.StoplightColor;

		context.ViewedStatus = ViewedContentStatus.Completed;

		Assert.Contains(nameof(LinkContext.StoplightColor), changed);
		Assert.NotEqual(notStarted, context.StoplightColor);
	}
}

using System.Threading;
using BrataLio.VxLib;
using Xunit;

namespace BrataLio.VxLib.Tests
{
	// the timers run on the KERNEL32 stand-in (stubs/kernel32.c)
	public class StopWatchTests
	{
		[Fact]
		public void StopWatchMeasuresAndResets()
		{
			var watch = new StopWatch();
			watch.start();
			Thread.Sleep(50);
			watch.stop();
			// Sleep(50) can wake late on a loaded machine, so the upper bound is loose; 40 allows
			// for timer granularity
			Assert.InRange(watch.result(StopWatch.TimeType.MilliSeconds), 40f, 5000f);
			watch.reset();
			Assert.Equal(0f, watch.result(StopWatch.TimeType.MilliSeconds));
		}

		[Fact]
		public void StaticStopWatchMeasures()
		{
			StopWatchStc.start();
			Thread.Sleep(50);
			StopWatchStc.stop();
			Assert.InRange(StopWatchStc.result(StopWatchStc.TimeType.MilliSeconds), 40f, 5000f);
			var time = Timebase.getTime();
			Assert.True(time > 0);
			// getTime is a float: wait until the counter has passed its precision
			for (int i = 0; i < 100 && Timebase.getTime() == time; i++)
				Thread.Sleep(50);
			Assert.True(Timebase.getTime() > time);
		}
	}
}

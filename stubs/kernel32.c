/*
 * Stand-in for the two KERNEL32 calls that Timebase, StopWatchStc and StopWatch
 * (src/VxLib/base_classes.cs) make through DllImport.
 * Windows is not on these machines; the build compiles this file into libKERNEL32.so
 * beside VxLib.dll, where Mono finds it. The counter is CLOCK_MONOTONIC in nanoseconds.
 */
#include <stdint.h>
#include <time.h>

int QueryPerformanceCounter(int64_t *count)
{
	struct timespec ts;
	if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
		return 0;
	*count = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(int64_t *freq)
{
	*freq = 1000000000;
	return 1;
}

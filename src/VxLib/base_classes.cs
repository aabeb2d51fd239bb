/*
 * Supplies shared containers and timers. AttributeBag is a Hashtable that copies ICloneable values
 * when cloned, merges in only missing keys and disposes IDisposable values. ListC extends List
 * with an item-by-item clone. Timebase, StopWatchStc and StopWatch read the performance counter
 * through KERNEL32. StopWatchStc keeps one static measurement for the whole program, while each
 * StopWatch instance adds up its own start and stop intervals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BrataLio.VxLib
{
    public class AttributeBag : Hashtable, ITypedCloneable<AttributeBag>, IDisposable
    {
        public AttributeBag() : base(10)
        {
        }

        public AttributeBag(AttributeBag attr)
        {
            // Values implementing ICloneable are stored as their Clone() result; others are shared
            // by reference.
            foreach (DictionaryEntry entry in attr)
	      	    if (entry.Value is ICloneable)
	    	        Add(entry.Key, ((ICloneable)entry.Value).Clone());
                else
                    Add(entry.Key, entry.Value);
        }

        /// <summary>
        /// Existing keys win: only keys missing from this bag are added, so merging {a:1} into
        /// {a:2} keeps a = 2. Values are added by reference, and this bag itself is changed and
        /// returned.
        /// </summary>
        public AttributeBag merge(AttributeBag attr)
        {
            foreach(DictionaryEntry entry in attr)
                if (!Contains(entry.Key))
                    Add(entry.Key, entry.Value);

            return this;
        }

        /// <summary>
        /// Merges into a clone, leaving this bag unchanged.
        /// </summary>
        public AttributeBag getMerge(AttributeBag attr)
        {
            return clone().merge(attr);
        }

        public AttributeBag clone()
        {
            return new AttributeBag(this);
        }

        public void Dispose()
        {
	      	Dispose(true);
	    	GC.SuppressFinalize(this);
        }

	    protected virtual void Dispose (bool disposing)
	    {
	    	// Values are disposed only on an explicit Dispose call; the finalizer passes false and
	    	// touches nothing.
	    	if (disposing)
		    	foreach (DictionaryEntry entry in this)
		    		// use type comp instead of 'as' to not Dispose strings
			    	if (entry.Value is IDisposable)
				    	((IDisposable)entry.Value).Dispose();
	    }

	    ~AttributeBag()
	    {
	    	Dispose(false);
	    }
    }

    public class ListC<T> : List<T>, ITypedCloneable<ListC<T>>
    {
        public ListC() : base()
        {
        }

        public ListC(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Takes the dictionary's values only, in its enumeration order, and discards the keys.
        /// </summary>
        public ListC(Dictionary<T, T> dict)
        {
            foreach (KeyValuePair<T, T> p in dict)
                Add(p.Value);
        }

        public ListC(ListC<T> listc)
        {
            foreach (T item in listc)
            {
                // Every item must implement ITypedCloneable<T>; otherwise the cast throws
                // InvalidCastException.
                ITypedCloneable<T> clonableItem = (ITypedCloneable<T>) item;
                Add(clonableItem.clone());
            }
        }

        public new ListC<T> clone()
        {
            return new ListC<T>(this);
        }
    }

    public static class Timebase
    {
        private static long time;

        [DllImport("KERNEL32", EntryPoint="QueryPerformanceCounter")]
        
        private static extern bool QueryPerformanceCounter(ref long count);

        static Timebase()
        {
            QueryPerformanceCounter(ref time);
        }

        /// <summary>
        /// Returns raw counter ticks converted to float, not seconds; dividing by the counter
        /// frequency gives time.
        /// </summary>
        public static float getTime()
        {
            QueryPerformanceCounter(ref time);
            return time;
        }
    }

    /// <summary>
    /// All fields are static, so every caller shares one start, stop and elapsed value.
    /// </summary>
    public class StopWatchStc
    {
        private static long startTime;
        private static long stopTime;
        private static long time;

        [DllImport("KERNEL32", EntryPoint="QueryPerformanceCounter")]
        private static extern bool QueryPerformanceCounter(ref long count);
        [DllImport("KERNEL32", EntryPoint="QueryPerformanceFrequency")]
        private static extern bool QueryPerformanceFrequency(ref long freq);

        public enum TimeType { Fps, Seconds, MilliSeconds }

        public static void start()
        {
            startTime = 0;
            QueryPerformanceCounter(ref startTime);
        }

        public static void stop()
        {
            stopTime = 0;
            QueryPerformanceCounter(ref stopTime);
            // Replaces the elapsed time rather than adding to it.
            time = stopTime - startTime;
        }

        public static float result()
        {
            return result(TimeType.Seconds);
        }

        public static float result(TimeType tt)
        {
            return result(tt, 1);
        }

        /// <summary>
        /// Elapsed ticks divided by the counter frequency give seconds, which are then scaled by
        /// mode and reps. 3,000,000 ticks at 10,000,000 per second are 0.3 s, so with reps 3
        /// Seconds gives 0.1, MilliSeconds gives 100 and Fps gives 10. The result is rounded to
        /// four decimals.
        /// </summary>
        public static float result(TimeType tt, int reps)
        {
            long freq = 0;
            float result;
            float op = 0;

            /* result in seconds */
            QueryPerformanceFrequency(ref freq);
            result = (float) time / (float) freq;

            switch (tt)
            {
                case TimeType.Seconds: op = result / reps;
                    break;
                case TimeType.MilliSeconds: op = result * 1000 / reps;
                    break;
                // With no elapsed time the result is 0, and Fps then yields infinity.
                case TimeType.Fps: op = reps / result;
                    break;
            }
            return Mathf.Round(op, 4);
        }
    }

    public class StopWatch
    {
        private long startTime;
        private long stopTime;
        private long time;

        [DllImport("KERNEL32", EntryPoint="QueryPerformanceCounter")]
        private static extern bool QueryPerformanceCounter(ref long count);
        [DllImport("KERNEL32", EntryPoint="QueryPerformanceFrequency")]
        private static extern bool QueryPerformanceFrequency(ref long freq);

        public enum TimeType { Fps, Seconds, MilliSeconds }

        public void start()
        {
            startTime = 0;
            QueryPerformanceCounter(ref startTime);
        }

        public void stop()
        {
            stopTime = 0;
            QueryPerformanceCounter(ref stopTime);
            // Adds each start–stop interval to the total, so several pairs sum until reset.
            time += stopTime - startTime;
        }

        public void reset()
        {
            time = 0;
        }

        public float result()
        {
            return result(TimeType.Seconds);
        }

        public float result(TimeType tt)
        {
            return result(tt, 1);
        }

        /// <summary>
        /// Same conversion as StopWatchStc.result, applied to this instance's accumulated ticks.
        /// </summary>
        public float result(TimeType tt, int reps)
        {
            long freq = 0;
            float result;
            float op = 0;

            /* result in seconds */
            QueryPerformanceFrequency(ref freq);
            result = (float) time / (float) freq;

            switch (tt)
            {
                case TimeType.Seconds: op = result / reps;
                    break;
                case TimeType.MilliSeconds: op = result * 1000 / reps;
                    break;
                case TimeType.Fps: op = reps / result;
                    break;
            }
            return Mathf.Round(op, 4);
        }
    }
}

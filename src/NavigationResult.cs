/*
 * Carries the outcome of a navigation choice to event handlers: which NavigationOption was picked
 * and, for options that need them, a target time and a time range. The values are fixed at
 * construction and exposed only through read-only properties.
 */
using System;

namespace Vector.BufferNavigator
{
	public enum NavigationOption
	{
		Cancel,
		MoveToOldest,
		MoveToNewest,
		MoveBack50,
		MoveForward50,
		MoveToTimestamp,
		AdjustRange,
		Reload
	}
	public class NavigationResultArgs: EventArgs
	{
		private long mTargetTimeNS;
		private long mTimeRangeNS;
		private NavigationOption mResult;

		/// <summary>
		/// Leaves Option at Cancel, the enum's zero value, and both times at zero.
		/// </summary>
		internal NavigationResultArgs()
		{
			
		}

		internal NavigationResultArgs(NavigationOption result)
		{
			mResult = result;
		}

		/// <summary>
		/// Shortcut for a timestamp jump: the option is always MoveToTimestamp and the range stays
		/// zero.
		/// </summary>
		internal NavigationResultArgs(long targetTime)
		{
			mTargetTimeNS = targetTime;
			mResult = NavigationOption.MoveToTimestamp;
		}

		internal NavigationResultArgs(NavigationOption result, long targetTime, long timeRange)
		{
			mTargetTimeNS = targetTime;
			mTimeRangeNS = timeRange;
			mResult = result;
		}
		public long TargetTimeNS
		{
			get
			{
				return mTargetTimeNS;
			}
		}
		public long TimeRangeNS
		{
			get
			{
				return mTimeRangeNS;
			}
		}
		public NavigationOption Option
		{
			get
			{
				return mResult;
			}
		}
	}
}

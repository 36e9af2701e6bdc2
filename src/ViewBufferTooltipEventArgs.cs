/*
 * Carries the two tooltip strings from a QueryToolTipValues handler back to the tooltip, with the
 * inherited Cancel flag to suppress display.
 */
using System.ComponentModel;

namespace Vector.BufferNavigator
{
	internal class ViewBufferToolTipEventArgs : CancelEventArgs
	{
		#region DATA
		private string mOldestValue;
		private string mNewestValue;
		#endregion
		#region CONSTRUCTOR
		/// <summary>
		/// Both strings start null; the tooltip treats a null or empty OldestValue as the
		/// single-row layout.
		/// </summary>
		internal ViewBufferToolTipEventArgs(){}

		#region PROPERTIES
		internal string OldestValue
		{
			get
			{
				return mOldestValue;
			}
			set
			{
				mOldestValue = value;
			}
		}
		internal string NewestValue
		{
			get
			{
				return mNewestValue;
			}
			set
			{
				mNewestValue = value;
			}
		}
		#endregion
		#endregion
	}
}

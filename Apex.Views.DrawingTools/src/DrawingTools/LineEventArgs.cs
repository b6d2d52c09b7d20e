using System;

namespace Apex.Views.DrawingTools
{
	public class LineEventArgs : EventArgs
	{
        /// <summary>The number of line segments being currently drawn</summary>
        public readonly int NumberOfLines;
        /// <summary>Whether we have just added a segment or if we've restarted the line or if we've 
        /// removed the last segment from a polyline and added it as a stand-alone segment</summary>
        public readonly bool SegmentAdded;
        /// <summary>Whether the pl has auto-closed</summary>
        public readonly bool AutoClosed;
		public LineEventArgs(int NumberOfLines, bool SegmentAdded)
		{
            this.NumberOfLines = NumberOfLines;
            this.SegmentAdded = SegmentAdded;
		}
        /// <param name="NumberOfLines">The number of line segments being currently drawn</param>
        /// <param name="SegmentAdded">True if we have just added a segment.  False if we've restarted the 
        /// line or if we've removed the last segment from a polyline and added it as a stand-alone segment</param>
        /// <param name="AutoClosed">True if closing the PL and its start and end Xs & Ys are the same</param>
        public LineEventArgs(int NumberOfLines, bool SegmentAdded, bool AutoClosed)
            : this(NumberOfLines, SegmentAdded)
        {
            this.AutoClosed = AutoClosed;
        }
	}
}

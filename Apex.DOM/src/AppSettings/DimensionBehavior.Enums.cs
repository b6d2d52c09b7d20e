using Apex.DOM;

namespace Apex.AppSettings
{
    /// <summary>
    /// Indicates whether the dimension should be horizontal or vertical, or if they should be flipped 
    /// automatically.
    /// </summary>
    public enum DimensionOrientation
    {
        /// <summary>
        /// Automatically selects horizontal or vertical.
        /// </summary>
        Auto,

        /// <summary>
        /// Always orients the dimension horizontally.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Always orients the dimension vertically.
        /// </summary>
        Vertical
    }

    /// <summary>
    /// Indicates where dimensions should be placed.
    /// </summary>
    public enum DimensionPlacement
    {
        /// <summary>
        /// Automatically places dimensions inside an enclosure
        /// (such as within a closed area).  If it is not possible
        /// to place the dimension's text within an enclosure,
        /// the text and line is placed outside the enclosure.
        /// </summary>
        AutoInside,

        /// <summary>
        /// Automatically places dimensions outside an enclosure.
        /// </summary>
        AutoOutside,

        /// <summary>
        /// Manually places dimension.
        /// </summary>
        Manual,

        /// <summary>
        /// Does not automatically created dimensions.
        /// </summary>
        None
    }
}

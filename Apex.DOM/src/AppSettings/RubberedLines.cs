using TelleZo;

namespace Apex.AppSettings
{
    public enum RubberedLines
    {
        /// <summary>
        /// Lines are drawn in the rubberband layer only.
        /// </summary>
        Temporary,

        /// <summary>
        /// Lines are drawn in the "active layer" only.
        /// Entities that are drawn on a read-only layer are
        /// highlighted and shifted to a "drawable layer."
        /// </summary>
        Permanent,

        /// <summary>
        /// Lines are drawn in both "rubber" and "drawable" layers.
        /// </summary>
        Both
    }
}

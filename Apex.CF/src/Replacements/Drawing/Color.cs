/*
 * Looks colours up by name, and finds the named (known) colour that has a colour's ARGB value.
 */
namespace Apex.CF.Replacements.Drawing
{
	public sealed class Color
	{
		private System.Drawing.Color m_Color;

		public Color(System.Drawing.Color color)
		{
			m_Color = color;
		}

		public static System.Drawing.Color FromName(string name)
		{
			return System.Drawing.Color.FromName(name);
		}

		/// <summary>
		/// A colour made from ARGB values maps to the first non-system known colour with the same
		/// value; one with no such colour gives 0.
		/// </summary>
		public System.Drawing.KnownColor ToKnownColor()
		{
			if (m_Color.IsKnownColor)
				return m_Color.ToKnownColor();

			int argb = m_Color.ToArgb();
			foreach (System.Drawing.KnownColor known in System.Enum.GetValues(typeof(System.Drawing.KnownColor)))
			{
				System.Drawing.Color color = System.Drawing.Color.FromKnownColor(known);
				if (!color.IsSystemColor && color.ToArgb() == argb)
					return known;
			}
			return 0;
		}
	}
}

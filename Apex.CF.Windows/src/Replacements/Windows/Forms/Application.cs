/*
 * Holds the product name and version as process-wide static strings that any caller can set and
 * read.
 */
using Apex.CF.Win32API;

namespace Apex.CF.Replacements.Windows.Forms
{
	/// <summary>
	/// Summary description for Application.
	/// </summary>
	public class Application
	{
		/// <summary>
		/// Starts as an empty string rather than null, so reads before any assignment return "".
		/// </summary>
		private static string m_ProductName = "";
		public static string ProductName
		{
			get
			{
				return m_ProductName;
			}
			set
			{
				m_ProductName = value;
			}
		}
		private static string m_ProductVersion = "";
		public static string ProductVersion
		{
			get
			{
				return m_ProductVersion;
			}
			set
			{
				m_ProductVersion = value;
			}
		}
	}
}

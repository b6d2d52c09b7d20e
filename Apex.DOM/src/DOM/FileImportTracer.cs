/*
 * A single shared instance, reachable only through Instance because the constructor is private,
 * accepts error, warning, info and verbose messages and does nothing with them.
 */
namespace Apex.DOM
{
	public class FileImportTracer
	{
		private FileImportTracer() {}

		#region Static Members
		public static FileImportTracer Instance = new FileImportTracer();
		#endregion

		public void WriteError(string message) 
		{
		}

		public void WriteWarning(string message) 
		{
		}

		public void WriteInfo(string message) 
		{
		}

		public void WriteVerbose(string message) 
		{
		}

		public void WriteVerbose(string message, int indent) 
		{
		}
	}
}

/*
 * Trace listener that appends each message to a file, opening the file at the start of a write and
 * closing it when the outermost write finishes. A nesting counter lets the category overloads call
 * the plain Write methods while one stream stays open for the whole record. The file is opened for
 * append with read sharing, and the one-argument constructor places it beside the calling
 * assembly.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace PlusDraw
{
	public class MyTraceListener : TraceListener
	{
		private FileStream File;
		private StreamWriter Writer;
		private string m_FileName;
		/// <summary>
		/// Depth of nested writes; the file is open only while this is above zero.
		/// </summary>
		private int Writes = 0;

		public MyTraceListener(string fileName)
		{
			Assembly ass = Assembly.GetCallingAssembly();
			FileInfo info = new FileInfo(ass.Location);
			m_FileName = Path.Combine(info.DirectoryName, fileName);
		}

		public MyTraceListener(DirectoryInfo directory, string fileName)
		{
			m_FileName = Path.Combine(directory.FullName, fileName);
		}

		~MyTraceListener()
		{
			Dispose(false);		
		}

		new public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only an explicit Dispose closes the streams; the finalizer path does nothing.
		/// </summary>
		private void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (Writer != null)
				{
					Writer.Flush();
					Writer.Close();
					Writer = null;
				}
				if (File != null)
				{
					File.Flush();
					File.Close();
					File = null;
				}
			}
		}

		private void StartWrite()
		{
			if (Writes == 0)
			{
				File = new FileStream(m_FileName, FileMode.Append, FileAccess.Write, FileShare.Read);
				Writer = new StreamWriter(File);
			}
			Writes++;
		}

		private void EndWrite()
		{
			Writes--;
			if (Writes == 0)
			{
				Writer.Flush();
				File.Flush();
				if (Writer != null)
				{
					Writer.Flush();
					Writer.Close();
					Writer = null;
				}
				if (File != null)
				{
                    if (File.CanWrite)
                    {
                        File.Flush();
                        File.Close();
                    }
                    File = null;
				}
			}
		}

		public override string Name
		{
			get
			{
				return m_FileName;
			}
			// A new name takes effect at the next open.
			set
			{
				m_FileName = value;
			}
		}

		public override void Write(object o)
		{
			StartWrite();
			Writer.Write(o);
			EndWrite();
		}
	
		public override void Write(string message)
		{
			StartWrite();
			Writer.Write(message);
			EndWrite();
		}
	
		/// <summary>
		/// Calls Write three times inside its own StartWrite, so the counter goes 1, 2, 1 for each
		/// call and the file stays open until the final EndWrite.
		/// </summary>
		public override void Write(object o, string category)
		{
			StartWrite();
			Write(category);
			Write(":");
			Write(o);
			EndWrite();
		}
	
		public override void Write(string message, string category)
		{
			StartWrite();
			Write(category);
			Write(":");
			Write(message);
			EndWrite();
		}
	
		public override void WriteLine(string message)
		{
			StartWrite();
			Writer.WriteLine(message);
			EndWrite();
		}
	
		public override void WriteLine(object o)
		{
			StartWrite();
			Writer.WriteLine(o);
			EndWrite();
		}
	
		public override void WriteLine(object o, string category)
		{
			StartWrite();
			Write(category);
			Write(":");
			WriteLine(o);
			EndWrite();
		}
		
		public override void WriteLine(string message, string category)
		{
			StartWrite();
			Write(category + ":");
			WriteLine(message);
			EndWrite();
		}
	}
}

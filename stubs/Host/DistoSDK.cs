// Stand-in for the Pocket PC host: DistoSDK.dll, the Leica Disto SDK over a serial port. The port
// name ("COM8:") is mapped by the setting PLUSDRAW_DISTO_<NAME> (PLUSDRAW_DISTO_COM8) to a file, FIFO,
// pty or serial device; no setting or no such file and the open fails. Each line the device writes
// there is one reply: Leica words such as "31..00+00001500" (word index, two info chars, attribute
// char, units char, signed value in the unit's resolution; several words on a line form one reply),
// a plain number (a horizontal distance in metres), "?" (ready), "@E<code>" (error), else plain text.
// Commands are written to a terminal device only; this stand-in answers them as a DistoPlus5 would.
// A reply keeps its text in Response.String, and its data elements are read from that text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace PlusDraw.Host
{
	public static class DistoSDK
	{
		class Port { public int Fd; public bool Tty; public string Pending = ""; public Queue<string> Lines = new Queue<string>(); }

		const int RT_Unknown_or_Plaintext = 0, RT_Ready = 2, RT_Error = 3, RT_Data = 5, RT_NoResponse = -1;
		const int RDF_Float = 1, RDF_Int = 3, RDF_2Ints = 4;
		const int O_RDONLY = 0, O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, SEEK_END = 2, B9600 = 13;

		[DllImport("libc")] static extern int open(string path, int flags);
		[DllImport("libc")] static extern int close(int fd);
		[DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
		[DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
		[DllImport("libc")] static extern long lseek(int fd, long offset, int whence);
		[DllImport("libc")] static extern int isatty(int fd);
		[DllImport("libc")] static extern int tcgetattr(int fd, IntPtr termios);
		[DllImport("libc")] static extern int tcsetattr(int fd, int when, IntPtr termios);
		[DllImport("libc")] static extern void cfmakeraw(IntPtr termios);
		[DllImport("libc")] static extern int cfsetspeed(IntPtr termios, int speed);

		static Port GetPort(IntPtr connection) { return CoreDll.Get(Marshal.ReadIntPtr(connection)) as Port; }

		public static int OpenConnectionW(IntPtr devicename, IntPtr connection)
		{
			string name = CoreDll.Str(devicename);
			string path = name == null ? null : System.Environment.GetEnvironmentVariable("PLUSDRAW_DISTO_" + name.TrimEnd(':').ToUpperInvariant());
			if (string.IsNullOrEmpty(path))
				return 0;
			int fd = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
			if (fd < 0)
				fd = open(path, O_RDONLY | O_NOCTTY | O_NONBLOCK);
			if (fd < 0)
				return 0;
			Port port = new Port { Fd = fd, Tty = isatty(fd) == 1 };
			lseek(fd, 0, SEEK_END);	// a growing file: only what the device writes from now on
			if (port.Tty)
			{
				// A serial line: raw bytes at the Disto's 9600 baud.
				IntPtr t = Marshal.AllocHGlobal(256);
				if (tcgetattr(fd, t) == 0)
				{
					cfmakeraw(t);
					cfsetspeed(t, B9600);
					tcsetattr(fd, 0, t);
				}
				Marshal.FreeHGlobal(t);
			}
			Marshal.WriteIntPtr(connection, CoreDll.Add(port));
			return 1;
		}

		public static int CloseConnection(IntPtr connection)
		{
			Port port = CoreDll.Remove(Marshal.ReadIntPtr(connection)) as Port;
			if (port == null)
				return 0;
			close(port.Fd);
			return 1;
		}

		// Response (Mono x64): int Type @0, uint16_t* String @8, uint StringSize @16.
		static void Reply(IntPtr response, int type, string text)
		{
			Marshal.WriteInt32(response, 0, type);
			Marshal.WriteIntPtr(response, IntPtr.Size, text == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(text));
			Marshal.WriteInt32(response, 2 * IntPtr.Size, text == null ? 0 : text.Length);
		}

		static string Text(IntPtr response) { return CoreDll.Str(Marshal.ReadIntPtr(response, IntPtr.Size)) ?? ""; }

		public static void FreeResponseW(IntPtr response)
		{
			Marshal.FreeHGlobal(Marshal.ReadIntPtr(response, IntPtr.Size));
			Marshal.WriteIntPtr(response, IntPtr.Size, IntPtr.Zero);
			Marshal.WriteInt32(response, 2 * IntPtr.Size, 0);
		}

		public static int SendCommandW(IntPtr connection, IntPtr command, IntPtr response, int waitresponse)
		{
			Port port = GetPort(connection);
			if (port == null)
			{
				Reply(response, RT_NoResponse, null);
				return 0;
			}
			string cmd = CoreDll.Str(command) ?? "";
			if (port.Tty)
			{
				byte[] bytes = Encoding.ASCII.GetBytes(cmd + "\r\n");
				write(port.Fd, bytes, (IntPtr)bytes.Length);
			}
			// The software version query answers instrument 'I' (DistoPlus5) as two ints; every other
			// command is acknowledged.
			if (cmd == "N00N")
				Reply(response, RT_Data, "13....+0073+000");
			else
				Reply(response, RT_Ready, "?");
			return 1;
		}

		// Takes one line the device wrote since the last call, without waiting.
		public static int GetNextResponseW(IntPtr connection, IntPtr response)
		{
			Port port = GetPort(connection);
			if (port != null)
			{
				byte[] buf = new byte[4096];
				long n;
				while ((n = (long)read(port.Fd, buf, (IntPtr)buf.Length)) > 0)
				{
					string text = port.Pending + Encoding.UTF8.GetString(buf, 0, (int)n);
					string[] lines = text.Split('\r', '\n');
					for (int i = 0; i < lines.Length - 1; i++)
						if (lines[i].Trim().Length > 0)
							port.Lines.Enqueue(lines[i].Trim());
					port.Pending = lines[lines.Length - 1];
				}
			}
			if (port == null || port.Lines.Count == 0)
			{
				Reply(response, RT_NoResponse, null);
				return 0;
			}
			string line = port.Lines.Dequeue();
			double metres;
			if (line == "?")
				Reply(response, RT_Ready, line);
			else if (line.StartsWith("@E"))
				Reply(response, RT_Error, line);
			else if (Words(line).Count > 0)
				Reply(response, RT_Data, line);
			else if (double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out metres))
				Reply(response, RT_Data, string.Format(CultureInfo.InvariantCulture, "32..00{0:+00000000;-00000000}", Math.Round(metres * 1000)));
			else
				Reply(response, RT_Unknown_or_Plaintext, line);
			return 1;
		}

		public static int GetResponseAsErrorW(IntPtr response, IntPtr code, IntPtr pperror)
		{
			string text = Text(response);
			int value;
			int.TryParse(text.Substring(Math.Min(2, text.Length)), out value);
			Marshal.WriteInt32(code, value);
			Marshal.WriteIntPtr(pperror, Marshal.ReadIntPtr(response, IntPtr.Size));	// the reply's own text
			return 1;
		}

		class Word { public int Index; public char Attribute, Units; public string Data; }

		// The words of a data reply; none unless every item of the line is a word "WI..au±digits"
		// (WI the word index, 2 or 4 digits, dots for missing info, a and u the attribute and units
		// chars, at most 9 chars of value, which may hold two signed numbers).
		static List<Word> Words(string text)
		{
			List<Word> words = new List<Word>();
			foreach (string item in text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int s = item.Length > 6 ? item.IndexOfAny(new[] { '+', '-' }, 4) : -1;
				Word w = new Word();
				if (s < 0 || !int.TryParse(item.Substring(0, s - 2).TrimEnd('.'), NumberStyles.None, CultureInfo.InvariantCulture, out w.Index))
					return new List<Word>();
				w.Attribute = item[s - 2];
				w.Units = item[s - 1];
				w.Data = item.Substring(s);
				long v;
				if (w.Data.Length > 9 || !long.TryParse(w.Data.Replace('+', '0').Replace('-', '0'), NumberStyles.None, CultureInfo.InvariantCulture, out v))
					return new List<Word>();
				words.Add(w);
			}
			return words;
		}

		public static int GetResponseDataCountW(IntPtr response, IntPtr count)
		{
			Marshal.WriteInt32(count, Words(Text(response)).Count);
			return 1;
		}

		// ResponseData (Mono x64, 48 bytes): ints Type, Format, Attribute, UnitsDimensionsLengths,
		// UnitsDimensionsAngle @0..16; Data1 8 UTF-16 chars @24; Data2 one byte @40; Space one byte @41.
		public static int GetResponseDataW(IntPtr response, IntPtr data, int length, IntPtr numused)
		{
			List<Word> words = Words(Text(response));
			int used = Math.Min(length, words.Count);
			for (int i = 0; i < used; i++)
			{
				Word w = words[i];
				IntPtr p = data + 48 * i;
				for (int b = 0; b < 48; b++)
					Marshal.WriteByte(p, b, 0);
				Marshal.WriteInt32(p, 0, w.Index);
				Marshal.WriteInt32(p, 4, w.Index >= 30 && w.Index <= 33 ? RDF_Float : w.Index == 13 || w.Index == 51 ? RDF_2Ints : RDF_Int);
				Marshal.WriteInt32(p, 8, w.Attribute);
				Marshal.WriteInt32(p, 12, w.Units);
				Marshal.WriteInt32(p, 16, '.');
				for (int c = 0; c < Math.Min(8, w.Data.Length); c++)
					Marshal.WriteInt16(p, 24 + 2 * c, w.Data[c]);
				Marshal.WriteByte(p, 40, (byte)(w.Data.Length > 8 ? w.Data[8] : 0));
				Marshal.WriteByte(p, 41, (byte)' ');
			}
			Marshal.WriteInt32(numused, used);
			return 1;
		}

		static string Data(IntPtr data)
		{
			string s = Marshal.PtrToStringUni(data + 24, 8).TrimEnd('\0') + (char)Marshal.ReadByte(data, 40);
			return s.TrimEnd('\0');
		}

		// The value's two signed numbers, e.g. "+0073+000" (a single number: the second is 0).
		static long[] Numbers(IntPtr data)
		{
			string s = Data(data);
			int k = s.Length > 1 ? s.IndexOfAny(new[] { '+', '-' }, 1) : -1;
			if (k < 0)
				k = s.Length;
			long a, b;
			long.TryParse(s.Substring(0, k), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out a);
			long.TryParse(s.Substring(k), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out b);
			return new[] { a, b };
		}

		// A length in the unit the sketch window takes for the units char (DistoConverter): metres for
		// '0' (mm) and '6' (1/10 mm), feet for '1' (1/1000 ft), inches for '2' (1/10 in), '3' (1/32 in)
		// and the feet-inch forms '8', '9' (digits ffffiinn: feet, inches, 16ths or 32nds).
		public static int GetResponseDataAsFloatW(IntPtr data, IntPtr number)
		{
			long v = Numbers(data)[0], n = Math.Abs(v);
			double value;
			switch ((char)Marshal.ReadInt32(data, 12))
			{
				case '0': case '1': value = v / 1000.0; break;
				case '2': value = v / 10.0; break;
				case '3': value = v / 32.0; break;
				case '6': value = v / 10000.0; break;
				case '8': value = Math.Sign(v) * (n / 10000 * 12 + n / 100 % 100 + n % 100 / 16.0); break;
				case '9': value = Math.Sign(v) * (n / 10000 * 12 + n / 100 % 100 + n % 100 / 32.0); break;
				default: value = v; break;
			}
			Marshal.Copy(new[] { (float)value }, 0, number, 1);
			return 1;
		}

		public static int GetResponseDataAsLongW(IntPtr data, IntPtr number)
		{
			Marshal.WriteInt32(number, (int)Numbers(data)[0]);
			return 1;
		}

		public static int GetResponseDataAs2LongsW(IntPtr data, IntPtr number1, IntPtr number2)
		{
			long[] n = Numbers(data);
			Marshal.WriteInt32(number1, (int)n[0]);
			Marshal.WriteInt32(number2, (int)n[1]);
			return 1;
		}

		// The command builders return a new UTF-16 string (StringPtr: one pointer, freed by its owner).
		static IntPtr Command(string text) { return Marshal.StringToHGlobalUni(text); }
		static string At(int x, int y, IntPtr str) { return x + " " + y + " " + CoreDll.Str(str); }

		public static IntPtr ONLINE_DISPLAY_SMALLW(int x, int y, IntPtr str) { return Command("DISPS " + At(x, y, str)); }
		public static IntPtr ONLINE_DISPLAY_MEDIUMW(int x, int y, IntPtr str) { return Command("DISPM " + At(x, y, str)); }
		public static IntPtr ONLINE_DISPLAY_LARGEW(int x, int y, IntPtr str) { return Command("DISPL " + At(x, y, str)); }
		public static IntPtr ONLINE_TEST_DISPLAYW(int testdisplay) { return Command("DISPTEST " + testdisplay); }
		public static IntPtr ONLINE_READ_KEYPADW(int timeout) { return Command("KEY " + (uint)timeout); }
		public static IntPtr ONLINE_OUTPUT_BEEP_SOUNDW(int length) { return Command("BEEP " + (uint)length); }
		public static IntPtr ONLINE_READ_MEMORYW(int start, int end) { return Command("GETDATA " + (uint)start + " " + (uint)end); }
		public static IntPtr DPLUS_SELECT_MAPW(int mode) { return Command("sm " + mode); }
		public static IntPtr DPLUS_SETKEYCONFIGFLAGW(int key, int flags) { return Command("sk " + key + " " + flags); }
		public static IntPtr DPLUS_SETDEVICENAMEW(IntPtr deviceName) { return Command("dn " + CoreDll.Str(deviceName)); }
	}
}

// Stand-in for Pocket Excel's writer PXLFormatter.dll: a workbook of sheets holding label and number
// cells and row heights, written to the file named as SpreadsheetML 2003 XML (Excel and LibreOffice
// open it), not in Pocket Excel's binary layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace PlusDraw.Host
{
	public static class PXLFormatter
	{
		class Cell { public object Value; public short Xf; }
		class Row { public short Height; public SortedDictionary<int, Cell> Cells = new SortedDictionary<int, Cell>(); }
		class Sheet { public string Name; public SortedDictionary<int, Row> Rows = new SortedDictionary<int, Row>(); }
		class Book { public List<IntPtr> Sheets = new List<IntPtr>(); public List<short> WrapFormats = new List<short>(); }

		// The workbook and sheet that calls with a zero handle work on.
		static IntPtr s_DefaultBook, s_DefaultSheet;

		// Workbooks and sheets live in the host's handle table (CoreDll.Add).
		static Book GetBook(IntPtr h) { return CoreDll.Get(h == IntPtr.Zero ? s_DefaultBook : h) as Book; }
		static Sheet GetSheet(IntPtr h) { return CoreDll.Get(h == IntPtr.Zero ? s_DefaultSheet : h) as Sheet; }

		public static void CreatePXLFormatter(IntPtr formatter)
		{
			Marshal.WriteIntPtr(formatter, CoreDll.Add(new Book()));
		}

		public static void DestroyPXLFormatter(IntPtr formatter)
		{
			Book book = CoreDll.Remove(formatter) as Book;
			if (book != null)
				foreach (IntPtr sheet in book.Sheets)
					CoreDll.Remove(sheet);
			if (formatter == s_DefaultBook)
				s_DefaultBook = s_DefaultSheet = IntPtr.Zero;
		}

		public static void SetDefaultPXLFormatter(IntPtr formatter) { s_DefaultBook = formatter; }
		public static void SetDefaultPXLFormatterSheet(IntPtr sheet) { s_DefaultSheet = sheet; }

		// A cell format that wraps its text; the index counts on from the workbook's 16 built-in formats.
		public static int AddWordWrapFormat(IntPtr formatter)
		{
			Book book = GetBook(formatter);
			short xf = (short)(16 + book.WrapFormats.Count);
			book.WrapFormats.Add(xf);
			return xf;
		}

		public static void AddSheet(IntPtr formatter, IntPtr sheet, IntPtr sheetname)
		{
			IntPtr h = CoreDll.Add(new Sheet { Name = CoreDll.Str(sheetname) });
			GetBook(formatter).Sheets.Add(h);
			Marshal.WriteIntPtr(sheet, h);
		}

		static Row GetRow(IntPtr sheet, short row)
		{
			Sheet s = GetSheet(sheet);
			Row r;
			if (!s.Rows.TryGetValue(row, out r))
				s.Rows[row] = r = new Row();
			return r;
		}

		// The height is in twentieths of a point (255: one line of the default font).
		public static void AddRowInfo(IntPtr sheet, short row, short rowheight) { GetRow(sheet, row).Height = rowheight; }

		public static void AddNumericCell(IntPtr sheet, IntPtr number, short row, byte column)
		{
			AddNumericCellFormatted(sheet, number, row, column, 0);
		}

		public static void AddNumericCellFormatted(IntPtr sheet, IntPtr number, short row, byte column, short indextoxf)
		{
			double value = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(number));
			GetRow(sheet, row).Cells[column] = new Cell { Value = value, Xf = indextoxf };
		}

		public static void AddLabelCell(IntPtr sheet, IntPtr label, short row, byte column)
		{
			AddLabelCellFormatted(sheet, label, row, column, 0);
		}

		public static void AddLabelCellFormatted(IntPtr sheet, IntPtr label, short row, byte column, short indextoxf)
		{
			GetRow(sheet, row).Cells[column] = new Cell { Value = CoreDll.Str(label) ?? "", Xf = indextoxf };
		}

		const string ss = "urn:schemas-microsoft-com:office:spreadsheet";

		// Opens an element of the spreadsheet namespace with the given ss: attributes (name, value, ...).
		static void Start(XmlWriter w, string name, params string[] attributes)
		{
			w.WriteStartElement("", name, ss);
			for (int i = 0; i < attributes.Length; i += 2)
				if (attributes[i + 1] != null)
					w.WriteAttributeString("ss", attributes[i], ss, attributes[i + 1]);
		}

		public static void Write(IntPtr formatter, IntPtr filename)
		{
			Book book = GetBook(formatter);
			string file = CoreDll.Str(filename);
			CultureInfo inv = CultureInfo.InvariantCulture;
			using (XmlWriter w = XmlWriter.Create(file, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
			{
				w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				Start(w, "Workbook");
				w.WriteAttributeString("xmlns", "ss", null, ss);
				Start(w, "Styles");
				foreach (short xf in book.WrapFormats)
				{
					Start(w, "Style", "ID", "xf" + xf);
					Start(w, "Alignment", "Vertical", "Top", "WrapText", "1");
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				foreach (IntPtr h in book.Sheets)
				{
					Sheet sheet = (Sheet)CoreDll.Get(h);
					Start(w, "Worksheet", "Name", sheet.Name);
					Start(w, "Table");
					foreach (KeyValuePair<int, Row> row in sheet.Rows)
					{
						bool height = row.Value.Height > 0;
						Start(w, "Row", "Index", (row.Key + 1).ToString(inv), "AutoFitHeight", height ? "0" : null,
							"Height", height ? (row.Value.Height / 20.0).ToString(inv) : null);
						foreach (KeyValuePair<int, Cell> cell in row.Value.Cells)
						{
							bool number = cell.Value.Value is double;
							Start(w, "Cell", "Index", (cell.Key + 1).ToString(inv), "StyleID", book.WrapFormats.Contains(cell.Value.Xf) ? "xf" + cell.Value.Xf : null);
							Start(w, "Data", "Type", number ? "Number" : "String");
							w.WriteString(number ? ((double)cell.Value.Value).ToString("R", inv) : (string)cell.Value.Value);
							w.WriteEndElement();
							w.WriteEndElement();
						}
						w.WriteEndElement();
					}
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}
	}
}

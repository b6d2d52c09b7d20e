/*
 * Declares entry points into a native library that builds a document of named sheets holding rows
 * and cells and writes it to a file. The caller creates a formatter handle, adds sheets to it, and
 * sets row heights and numeric or label cells on the sheet handles it gets back. The caller then
 * calls Write with a file name and passes the handle to DestroyPXLFormatter. Handles are plain
 * IntPtr values that only the caller holds, and strings cross as wide null-terminated strings.
 */
using System;
using System.Runtime.InteropServices;

namespace PlusDraw
{
	/// <summary>
	/// Summary description for PXLFormatter.
	/// </summary>
	public class PXLFormatter
	{
		/// <summary>
		/// The new formatter handle comes back through the out parameter, and every call that names
		/// a formatter expects this value.
		/// </summary>
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void CreatePXLFormatter( 
			out System.IntPtr formatter);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void DestroyPXLFormatter(
			System.IntPtr formatter);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void SetDefaultPXLFormatter(
			System.IntPtr formatter);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void SetDefaultPXLFormatterSheet(
			System.IntPtr sheet);
		/// <summary>
		/// Returns a 16-bit value, the same type the formatted cell calls take as indextoxf.
		/// </summary>
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern Int16 AddWordWrapFormat(
			System.IntPtr formatter);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void Write(
			System.IntPtr formatter, 
			[MarshalAs(UnmanagedType.LPWStr)] string filename);
		/// <summary>
		/// The sheet handle comes back through the out parameter, and row and cell calls take that
		/// handle, not the formatter.
		/// </summary>
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void AddSheet(
			System.IntPtr formatter, 
			out System.IntPtr sheet,
			[MarshalAs(UnmanagedType.LPWStr)] string sheetname);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void AddRowInfo(
			System.IntPtr sheet, 
			Int16 row, 
			Int16 rowheight);
		/// <summary>
		/// The number goes by reference, so the native side gets a pointer to the double. Row is
		/// Int16, so it tops out at 32767, and a byte column allows only 0 to 255.
		/// </summary>
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void AddNumericCell(
			System.IntPtr sheet, 
			ref double number, 
			Int16 row, 
			byte column);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void AddNumericCellFormatted(
			System.IntPtr sheet, 
			ref double number,
			Int16 row, 
			byte column, 
			Int16 indextoxf);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void AddLabelCell(
			System.IntPtr sheet, 
			[MarshalAs(UnmanagedType.LPWStr)] string label, 
			Int16 row, 
			byte column);
		[DllImport("PXLFormatter.dll", CharSet = CharSet.Unicode)]
		public static extern void AddLabelCellFormatted(
			System.IntPtr sheet, 
			[MarshalAs(UnmanagedType.LPWStr)] string label, 
			Int16 row, 
			byte column, 
			Int16 indextoxf);
	}
}

/*
 * Lays out an automation VARIANT as a type tag, three reserved words and eight data bytes, and
 * releases whatever it holds through VariantHelper.
 */
using System;
using Apex.CF.COM;

namespace Apex.CF.COM.Native
{       
	/// <summary>
	/// CF friendly VARIANT
	/// </summary>
	public struct VARIANT : IDisposable
	{
		/// <summary>
		/// type of VARIANT 
		/// </summary>
		public VARTYPE vt;
		/// <summary>
		/// reserved, do not use
		/// </summary>
		public ushort wReserved1;
		/// <summary>
		/// reserved, do not use
		/// </summary>
		public ushort wReserved2;
		/// <summary>
		/// reserved, do not use
		/// </summary>
		public ushort wReserved3;
		/// <summary>
		/// stores the value of the VARIANT
		/// </summary>
		public long Data;

		/// <summary>
		/// Release all resources bound to this VARIANT.
		/// </summary>
		public void Dispose()
        {
            VariantHelper.ClearVariant(ref this);
            // Runs only after ClearVariant has succeeded; a failed clear throws and leaves Data
            // unchanged.
            Data = 0;
        }

       
	}

	
        
}

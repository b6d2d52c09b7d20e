using TelleZo;

namespace Apex.ModelConversion
{
	/// <summary>
	/// A hotspot is a location on a enclosing rectangle of a symbol's that, conceptually,
	/// is at the center of symbol if a symbol was to be placed on a page.
	/// </summary>
	internal class HotSpot
	{
        /// <summary>
        /// Constructor
        /// </summary>
		protected HotSpot(Symbol Symbol)
		{
			m_Symbol = Symbol;
		}

		/// <summary>
		/// Computes the hotspot of a symbol
		/// </summary>
		public static int ComputeHotSpot(Symbol Symbol) 
		{
			int ReturnVal;

			double BeginX, BeginY, EndX, EndY;

            Symbol.GetExtent(out BeginX, out BeginY, out EndX, out EndY);

			//'***   In the X direction   ***'

			//'Check if symbol lies to the right of 0 (positive x), then part of the Primitive lies to
			//'the left of the sheet.
			if (BeginX >= 0)
			{
				ReturnVal = 0;
			}
			//'Check if symbol lies to the left of 0 (negative x), then part of the Primitive lies to
			//'the right of the sheet.
			else if (EndX <= 0) 
			{
				ReturnVal = 2;
			}
			else 
			{
				ReturnVal = 1;
			}

			//'***   In the Y direction   ***'
			//'Check if symbol lies abouve 0 (positive y), then ...
			if (BeginY >= 0)
			{
				ReturnVal = ReturnVal + 7;
			}
			//'Check if symbol lies below 0 (negative y), then, part of the primitive is above 0 on the sheet.
			else if (EndY <= 0) 
			{
				ReturnVal = ReturnVal + 1;
			}
			else 
			{
				ReturnVal = ReturnVal + 4;
			}
			return ReturnVal;
		}

        /// <summary>
        /// Computes the hotsport
        /// </summary>
		public int ComputeHotSpot() 
		{
			return ComputeHotSpot(m_Symbol);
		}

		#region Fields
		//declare the member variable to hold the object/class reference

		protected Symbol m_Symbol;
		#endregion


	}
}

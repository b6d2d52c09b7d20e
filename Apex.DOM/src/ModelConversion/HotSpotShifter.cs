using System;
using TelleZo;

namespace Apex.ModelConversion
{
	/// <summary>
	/// HotSpot shifting by x any y, use this version when you have a base point 
	/// or a vector to shift a symbol by a hotspot by a specified base point or vector
	/// </summary>
	internal class HotSpotShifter : HotSpot
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public HotSpotShifter(Symbol Symbol) : base(Symbol)  
		{
			//'save the computed hotspot
			m_hotSpot = this.ComputeHotSpot();
		}
        
		public Point2D BasePoint 
		{
			get
			{
				return HotSpot2Point2D(m_hotSpot);
			}
		}

        /// <summary>
        /// Get a vector from the base point to origin (0,0) in a symbol's
        /// local coordinates
        /// </summary>
		public Vector2D GetVector() 
		{
			return GetVector(m_hotSpot);
		}
        
        /// <summary>
        ///     Get a vector from a specified hotspot to origin (0,0) in 
        /// a symbol's local coordinates
        /// </summary>
        public Vector2D GetVector(int HotSpot) 
		{
			Vector2D ReturnVal;
            Vector2D size = m_Symbol.Size;

			switch (HotSpot) 
			{
				case 1:
					ReturnVal = new Vector2D((size.X * 0.5) * -1, size.Y * 0.5);
					break;
				case 2:
					ReturnVal = new Vector2D(0,	size.Y * 0.5);
					break;
				case 3:
					ReturnVal = new Vector2D(size.X * 0.5, size.Y * 0.5);
					break;
				case 4:
					ReturnVal = new Vector2D((size.X * 0.5) * -1, 0);
					break;
				case 5:
					ReturnVal = new Vector2D(0, 0);
					break;
				case 6:
					ReturnVal = new Vector2D(size.X * 0.5, 0);
					break;
				case 7:
					ReturnVal = new Vector2D((size.X * 0.5) * -1, (size.Y * 0.5) * -1);
					break;
				case 8:
					ReturnVal = new Vector2D(0, (size.Y * 0.5) * -1);
					break;
				case 9:
					ReturnVal = new Vector2D(size.X * 0.5, (size.Y * 0.5) * -1);
					break;
				default :
					throw new ArgumentOutOfRangeException("HotSpot " + HotSpot + " Value must be from 1 to 9");
			}
			return ReturnVal;
		}
        
		public Vector2D GetVector(Point2D BasePoint) 
		{
            return new Vector2D(BasePoint, new Point2D(0, 0));
		}
        
		private Point2D HotSpot2Point2D(int HotSpot) 
		{
            double beginX, beginY, endX, endY;
            m_Symbol.GetExtent(out beginX, out beginY, out endX, out endY);

			switch (HotSpot) 
			{
				case 1:
                    return new Point2D(beginX, endY);
				case 2:
                    return new Point2D(MidAxis(beginX, endX), endY);
				case 3:
                    return new Point2D(endX, endY);
				case 4:
                    return new Point2D(beginX, MidAxis(beginY, endY));
				case 5:
                    return new Point2D(MidAxis(beginX, endX), MidAxis(beginY, endY));
				case 6:
                    return new Point2D(endX, MidAxis(beginY, endY));
				case 7:
                    return new Point2D(beginX, beginY);
				case 8:
                    return new Point2D(MidAxis(beginX, endX), beginY);
				case 9:
                    return new Point2D(endX, beginY);
				default :
					return Point2D.Origin;
			}
		}

		private double MidAxis(double BegPt, double EndPt) 
		{
			double Begin;
			double End;

			if (EndPt > BegPt) 
			{
				Begin = BegPt;
				End = EndPt;
			}
			else 
			{
				Begin = EndPt;
				End = BegPt;
			}
            
			//'Compute the dimension between the points
			double Dim = (End - Begin);
			//'Compute the mid-dimension
			return Begin + (Dim / 2);
		}
		private int m_hotSpot;
	}
}

/*
 * Represents a compass bearing as an azimuth Angle measured clockwise from north, so east is a
 * right angle and west 270. The azimuth is built from degrees or from a quadrant form such as
 * S30E. From it the type derives the standard-position angle, the N/S and E/W directions and the
 * deflection. Adding or subtracting an Angle turns a bearing into a new one.
 */
namespace TelleZo {
	/// <summary>
	/// Represents a bearing.
	/// </summary>
	public struct Bearing {
		public static readonly Bearing DueNorth = new Bearing(Angle.Zero);
		public static readonly Bearing DueSouth = new Bearing(Angle.Straight);
		public static readonly Bearing DueEast = new Bearing(Angle.Right);
		public static readonly Bearing DueWest = new Bearing(Angle.Deg(270));

		private readonly Angle m_Azimuth;

		public Bearing(Angle azimuth) {
			m_Azimuth = azimuth;
		}

		/// <summary>
		/// Gets the standard position angle.
		/// </summary>
		public Angle Standard => Angle.Right - m_Azimuth;

		public Bearing(double azimuth) {
			m_Azimuth = Angle.Deg(azimuth);
		}

		/// <summary>
		/// Any directionNS other than North is handled as South, and any directionEW other than
		/// East as West. S30E gives 180 - 30 = 150 and S30W gives 210.
		/// </summary>
		public Bearing(CompassPoint directionNS, Angle quadAngle, CompassPoint directionEW) {
			if(directionNS == CompassPoint.North) {
				if(directionEW == CompassPoint.East) {
					m_Azimuth = quadAngle;
				} else{
					m_Azimuth = Angle.Zero - quadAngle;
				}
			} else {
				if(directionEW == CompassPoint.East) {
					m_Azimuth = Angle.Straight - quadAngle;
				} else {
					m_Azimuth = Angle.Straight + quadAngle;
				}
			}
		}
        
		/// <summary>
		/// Gets the azimuth.
		/// </summary>
		public Angle Azimuth => m_Azimuth;

		/// <summary>
		/// Gets the cardinal direction in the NS plane.
		/// </summary>
		public CompassPoint DirectionNS => (m_Azimuth + Angle.Right < Angle.Straight) ? CompassPoint.North : CompassPoint.South;

		/// <summary>
		/// Inverts the quadrant form: azimuth 150 takes the obtuse branch and gives 30, and 210
		/// gives 210 - 180 = 30.
		/// </summary>
		public Angle Deflection {
			get {
				Angle result = m_Azimuth;
				if(result.IsAcute) {
					return result;
				} else if(result.IsObtuse) {
					return Angle.Straight - result;
				} else if(result < Angle.Deg(270)) {
					return result - Angle.Straight;
				}
				return Angle.Zero - result;
			}
		}
		/// <summary>
		/// Gets the cardinal direction in the EW plane.
		/// </summary>
		public CompassPoint DirectionEW => (m_Azimuth < Angle.Straight) ? CompassPoint.East : CompassPoint.West;

		public static Bearing operator +(Bearing lhs, Angle rhs) {
			return new Bearing(lhs.m_Azimuth + rhs);
		}

		public static Bearing operator +(Angle lhs, Bearing rhs) {
			return new Bearing(lhs + rhs.m_Azimuth);
		}

		public static Bearing operator -(Bearing lhs, Angle rhs) {
			return new Bearing(lhs.m_Azimuth - rhs);
		}
	}
}

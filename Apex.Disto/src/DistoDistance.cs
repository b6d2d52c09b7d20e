using System;
using Apex.Disto.DistoSDK;

namespace Apex.Disto
{
	/// <summary>
	/// A class that represents a distance measured by the Leica D3.
	/// </summary>
	public class DistoDistance
	{
		/// <summary>
		/// The method that was used to calculate the distance.
		/// </summary>
		public enum MeasureMethod
		{
			/// <summary>
			/// The Distance reported is SlopeDistance.
			/// </summary>
			SlopeDistance = 0,
			/// <summary>
			/// The distance reported is Horizontal Distance.
			/// </summary>
			HorizontalDistance = 1,
			/// <summary>
			/// The distance reported is EnteredDistance.
			/// </summary>
			EnteredDistance = 2,
		}
		
		private MeasureMethod	m_CalculationMethod	= 0;
		private ResponseDataAttributes m_InputMethod = ResponseDataAttributes.RDA_Unknown;
		private ResponseDataUnitsDimensionsLengths m_Units = ResponseDataUnitsDimensionsLengths.RDUDL_Unknown;
		private float m_Distance = 0;

		#region Properties
		/// <summary>
		/// The method used to calculate the distance.
		/// </summary>
		public MeasureMethod	CalculationMethod	{get {return m_CalculationMethod;}}
		/// <summary>
		/// The method used to enter the measurement.
		/// </summary>
		public ResponseDataAttributes InputMethod {get {return m_InputMethod;}}
		/// <summary>
		/// The Units of measurement for this distance.
		/// </summary>
		public ResponseDataUnitsDimensionsLengths Units {get {return m_Units;}}
		/// <summary>
		/// The distance reported.
		/// </summary>
		public float Distance {get {return m_Distance;}}
		#endregion

		private int m_ppm;
		private int m_mm;
		/// <summary>
		/// Constructor that takes a command response containing measurement data.
		/// </summary>
		/// <param name="commandResponse"></param>
		public DistoDistance(DistoResponse commandResponse)
		{
			if(commandResponse.Type != ResponseTypes.RT_Data)
			{
				throw new DistoException("Not a valid measurement.");
			}
			ResponseData[] measurements = DistoResponse.GetResponseData(commandResponse);
			if(measurements != null && measurements.Length > 0)
			{
				foreach(ResponseData data in measurements)
				{
					if(data.Type == ResponseDataTypes.RDT_SlopeDistance)
					{
						m_CalculationMethod = MeasureMethod.SlopeDistance;
						m_Distance = (float)DistoResponse.GetData(data);
						m_InputMethod = data.Attribute;
						m_Units = data.UnitsDimensionsLengths;
						break;
					}
					else if(data.Type == ResponseDataTypes.RDT_HorizontalDistance)
					{
						m_CalculationMethod = MeasureMethod.HorizontalDistance;
						m_Distance = (float)DistoResponse.GetData(data);
						m_InputMethod = data.Attribute;
						m_Units = data.UnitsDimensionsLengths;
						break;
					}
					else if(data.Type == ResponseDataTypes.RDT_EnteredDistance)
					{
						m_CalculationMethod = MeasureMethod.EnteredDistance;
						m_Distance = (float)DistoResponse.GetData(data);
						m_InputMethod = data.Attribute;
						m_Units = data.UnitsDimensionsLengths;
						break;
					}
				}
				int[] dist_accuracy = (int[])DistoResponse.GetData(DistoResponse.GetResponseDataType(measurements, ResponseDataTypes.RDT_DistanceAccuracy));
				if(dist_accuracy != null && dist_accuracy.Length > 1)
				{
					m_ppm = dist_accuracy[0];
					m_mm = dist_accuracy[1];
				}
			}
		}
	}
}

/*
 * Owns one native reply and provides static helpers that DistoConnection uses to test a reply's
 * type, throw on errors and unpack its data into .NET values. GetResponseData lists the elements
 * of a data reply, GetResponseDataType picks one element by kind, and GetData converts that
 * element according to its declared format. The native reply is released on Dispose or
 * finalization.
 */
using System;
using Apex.Disto.DistoSDK;

namespace Apex.Disto
{
	/// <summary>
	/// Encapsulates the latest response from a distance measurement.
	/// </summary>
	public class DistoResponse : IDisposable
	{
		#region Private
		/// <summary>
		/// Contains the API representation of the response.
		/// </summary>
		internal Apex.Disto.DistoSDK.Response m_Response;
		#endregion

		#region Constructors
		/// <summary>
		/// Takes over the given reply, which this object's Dispose later releases.
		/// </summary>
		internal DistoResponse(Apex.Disto.DistoSDK.Response newresponse)
		{
			m_Response = newresponse;
		}
		public DistoResponse()
		{
			m_Response = new Response();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Destructs the distance measurement object.
		/// </summary>
		~DistoResponse()
		{
			// The finalizer passes false, so finalization is not suppressed from inside itself.
			Dispose(false);
		}
		/// <summary>
		/// Implements IDisposable. Called when object is destroyed. Should not be called manually.
		/// </summary>
		private void Dispose(bool Disposing)
		{
			// Play nice with the connection object.
			m_Response.Dispose();

			// Suspend the garbage collector for this object.
			//	Since the destructor is this same code, we don't want
			//	it to recall this Dispose method.
			if(Disposing)
				GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Implements IDisposable. Called when object is destroyed. Should not be called manually.
		/// </summary>
		public void Dispose()
		{
			// True suppresses finalization, so the reply is not released a second time by the
			// finalizer.
			Dispose(true);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The type of response represented in this object.
		/// </summary>
		public Apex.Disto.DistoSDK.ResponseTypes Type
		{
			get{return m_Response.Type;}
			// The setter changes the type stored in the wrapped reply, which changes how
			// ThrowOnError, CheckReady and GetResponseData treat it.
			set{m_Response.Type = value;}
		}
		public string String
		{
			get{return m_Response.String;}
		}
		#endregion

		#region Static Helpers
		/// <summary>
		/// Throws a exception if the DistoResponse returned an error. Otherwise nothing.
		/// </summary>
		/// <param name="commandResponse">The response to check for errors.</param>
		internal static void ThrowOnError(DistoResponse commandResponse)
		{
			// Only RT_Error throws; RT_NoResponse and every other type pass through silently.
			if(commandResponse.m_Response.Type == ResponseTypes.RT_Error)
				throw DistoException.GenerateExceptionForDistoResponse(commandResponse);
		}
		/// <summary>
		/// Returns TRUE if a response was returned indicating a completion status.
		/// </summary>
		/// <param name="commandResponse">The response to check for readiness.</param>
		/// <remarks>
		/// Used mainly for determining online and offline commands have returned.
		/// </remarks>
		internal static bool CheckReady(DistoResponse commandResponse)
		{
			// Plain ready and power-on ready both count as completion, so GoOnline and GoOffline
			// accept either reply.
			return (commandResponse.Type == ResponseTypes.RT_Ready ||
				commandResponse.Type == ResponseTypes.RT_PowerOn_Ready);
		}
		/// <summary>
		/// Returns an array of objects encapsulating the response from an online device.
		/// </summary>
		/// <param name="commandResponse">The response from a request (if type is RT_DATA)</param>
		/// <returns>Object encapsulating the response, or null if unsuccessful.</returns>
		/// <remarks>
		/// All of the data in the currently returned data will not be decoded, only as much as the class knows about.
		/// </remarks>
		internal static ResponseData[] GetResponseData(DistoResponse commandResponse)
		{
			ResponseData[] responses = null;
			// A reply that is not data yields null, not an empty array.
			if(commandResponse.Type == ResponseTypes.RT_Data)
			{
				uint arrayLength = 0;
				// The element count is asked for first, and a count of zero also returns null.
				DistoAPI.GetResponseDataCount(ref commandResponse.m_Response, ref arrayLength);
				if(arrayLength > 0)
				{
					uint retLength = 0;
					responses = new ResponseData[arrayLength];
					DistoAPI.GetResponseData(ref commandResponse.m_Response, responses, arrayLength, ref retLength);
					// If fewer elements are filled than were counted, the method throws instead of
					// returning an array with default entries, e.g. 3 counted but 2 filled.
					if(retLength < arrayLength)
						throw new DistoException("Uninterperetable response returned.");
				}
			}
			return responses;
		}
		/// <summary>
		/// Gets the data returned in the response and places it into an apropriately typed Integer or Floating-Point member.
		/// </summary>
		/// <param name="dataResponse">The response to decode number from.</param>
		/// <returns>An object containing no data, an int, a float, an int[], or a float[].</returns>
		internal static object GetData(ResponseData dataResponse)
		{
			object returnValue = null;
			// RDF_Unknown yields null, while any format value not listed here throws.
			switch(dataResponse.Format)
			{
				case ResponseDataFormat.RDF_Int:
				{
					Int32 val = 0;
					DistoAPI.GetResponseDataAsInt(ref dataResponse, ref val);
					returnValue = val;
					break;
				}
				case ResponseDataFormat.RDF_2Ints:
				{
					// Two-value formats return two-element arrays; for the instrument-type reply,
					// element 0 is the type and element 1 the version.
					Int32[] val = new Int32[2];
					DistoAPI.GetResponseDataAs2Ints(ref dataResponse, ref val[0], ref val[1]);
					returnValue = val;
					break;
				}
				case ResponseDataFormat.RDF_Float:
				{
					float val = 0;
					DistoAPI.GetResponseDataAsFloat(ref dataResponse, ref val);
					returnValue = val;
					break;
				}
				case ResponseDataFormat.RDF_2Floats:
				{
					float[] val = new float[2];
					DistoAPI.GetResponseDataAs2Floats(ref dataResponse, ref val[0], ref val[1]);
					returnValue = val;
					break;
				}
				case ResponseDataFormat.RDF_Text:
				{
					char[] val = new char[9];	// Max Length of message, no null terminator.
					DistoAPI.GetResponseDataAsText(ref dataResponse, val);
					// The resulting string always has nine characters, including any slots the API
					// did not fill.
					returnValue = new string(val);
					break;
				}
				case ResponseDataFormat.RDF_Unknown:
					break;
				default:
					throw new DistoException("Unknown data");
			}
			return returnValue;
		}
		/// <summary>
		/// Gets the response of the given data type from an array of responses.
		/// </summary>
		/// <param name="fromResponseData">The response data to search data from.</param>
		/// <param name="dataType">The type of response to search for in the response data.</param>
		/// <returns>The data response from the array if found, otherwise an empty response.</returns>
		internal static ResponseData GetResponseDataType(ResponseData[] fromResponseData, ResponseDataTypes dataType)
		{
			// Returned unchanged when the array is null or empty or when no element matches.
			ResponseData returnValue = new ResponseData();
			if(fromResponseData != null && fromResponseData.Length > 0)
			{
				foreach(ResponseData iterateResponse in fromResponseData)
				{
					// The first match wins, so later elements of the same type are ignored.
					if(iterateResponse.Type == dataType)
					{
						returnValue = iterateResponse;
						break;
					}
				}
			}
			return returnValue;
		}
		#endregion
	}
}

using System;
using Apex.Disto.DistoSDK;

namespace Apex.Disto
{
	/// <summary>
	/// Represents the exception thrown by an error on the disto.
	/// </summary>
	public class DistoException : Exception
	{
		private string ErrorString;
		private int Code;

		// constructors
		/// <summary>
		/// Constructor using only an error message.
		/// </summary>
		/// <param name="message"></param>
		public DistoException(string message):
			base("Disto Exception: " + message)
		{
			ErrorString = message;
			Code = 0;
		}
		/// <summary>
		/// Constructor using error message and error code.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="code"></param>
		public DistoException(string message, int code):
			base("Disto Exception: " + message)
		{
			ErrorString = message;
			Code = code;
		}

		/// <summary>
		/// Constructs a new disto exception from a disto command response with error data.
		/// </summary>
		/// <param name="commandResponse"></param>
		/// <returns></returns>
		public static DistoException GenerateExceptionForDistoResponse(DistoResponse commandResponse)
		{
			int code = 0;
			string err;
			
			if(commandResponse.Type == ResponseTypes.RT_Error)
			{
				IntPtr errPointer = IntPtr.Zero;
				DistoAPI.GetResponseAsError(ref commandResponse.m_Response, ref code, ref errPointer);
				err = Apex.CF.Replacements.Runtime.InteropServices.Marshal.PtrToStringUni(errPointer);
			}
			else
			{
				code = 0;
				err = "Unknown Disto exception.";
			}
			return new DistoException(err, code);
		}

		/// <summary>
		/// Returns the error message.
		/// </summary>
		public override string Message { get { return ErrorString; } }

		/// <summary>
		/// Returns the error message.
		/// </summary>
		/// <returns></returns>
		public override string ToString() { return Message; }
	}
}

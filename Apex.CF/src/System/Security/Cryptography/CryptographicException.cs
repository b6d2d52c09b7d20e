/*
 * Defines the exception for failed cryptographic operations, with a public HResult field. Every
 * constructor except the int one fills HResult with the same fixed code.
 */
using System;

namespace System.Security.Cryptography
{
	/// <summary>
	/// Exception class for cryptographic operations.
	/// </summary>
	[Serializable]
	public class CryptographicException : SystemException {

		public int HResult;
		
		public CryptographicException () : base("Error occured during a cryptographic operation.")
		{			
			HResult = unchecked((int)0x80131430);
		}
		
		/// <summary>
		/// Keeps the base class's default message and stores the caller's code unchanged.
		/// </summary>
		public CryptographicException (int hr)
		{
			HResult = hr;
		}

		public CryptographicException (string message) : base(message)
		{
			HResult = unchecked((int)0x80131430);
		}

		public CryptographicException (string message, Exception inner) : 
								base(message, inner)
		{
			HResult = unchecked((int)0x80131430);
		}

		/// <summary>
		/// The format string gets a single placeholder, {0}, which is filled with insert.
		/// </summary>
		public CryptographicException (string format, string insert) :
								base(string.Format(format, insert))
		{
			HResult = unchecked((int)0x80131430);
		}
   }
}

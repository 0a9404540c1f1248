/*
 * Exception thrown by FingerPrintReader.InitializeDevice when the driver reports failure or one of
 * its calls throws.
 */
using System;

namespace FingerReader
{
	public class FigerPrintDeviceInicialitationException : ApplicationException
	{
		protected FigerPrintDeviceInicialitationException(){}
		public FigerPrintDeviceInicialitationException(string message) : base(message)
		{

		}
		public FigerPrintDeviceInicialitationException (string message, Exception inner) : base (message, inner) 
		{
		}
	}
}

/*
 * Exception that FingerPrintReader throws when a read, release, finger check or comparison fails,
 * often wrapping the cause.
 */
using System;

namespace FingerReader
{
	public class FigerPrintDeviceException : ApplicationException
	{
		protected FigerPrintDeviceException(){}
		
		public FigerPrintDeviceException(string message) :base (message)
		{
			
		}

		public FigerPrintDeviceException (string message, Exception inner) : base (message, inner )
		{
		}

	}
}

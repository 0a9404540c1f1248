/*
 * Enrolls a finger from the reader, then reads it again and reports whether the second read
 * matches; it returns 0 after releasing the device, or 1 after printing the message of either
 * reader exception, while any other exception propagates.
 */
using System;
using FingerReader;

namespace FingerReaderExample
{
	public class Program
	{
		public static int Main()
		{
			try
			{
				FingerPrintReader.InitializeDevice();
				Console.WriteLine("Coloque el dedo en el lector de huellas digitales.");
				byte[] enrolled = FingerPrintReader.ReadFingerFromDevice15Times();
				Console.WriteLine("Huella registrada. Coloque de nuevo el dedo en el lector y presione Enter.");
				Console.ReadLine();
				if (!FingerPrintReader.IsFigerOnDevice())
				{
					Console.WriteLine("No hay ningún dedo en el lector.");
				}
				else
				{
					byte[] read = FingerPrintReader.ReadFingerFromDevice();
					// A nonzero result from CompareFingerPrints counts as the same finger; zero
					// means a different one.
					if (FingerPrintReader.CompareFingerPrints(enrolled, read) != 0)
						Console.WriteLine("Es el mismo dedo.");
					else
						Console.WriteLine("Es otro dedo.");
				}
				FingerPrintReader.ReleaseDevice(true);
				return 0;
			}
			catch (Exception ex) when (ex is FigerPrintDeviceInicialitationException || ex is FigerPrintDeviceException)
			{
				Console.WriteLine(ex.Message);
				return 1;
			}
		}
	}
}

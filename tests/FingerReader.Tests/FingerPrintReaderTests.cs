/*
 * Drives the reader against a file named by the MXOT_SENSOR environment variable: each test starts
 * with that file absent and the device initialized, places a finger by writing a seeded random 256
 * by 304 byte image to it, and releases the device afterwards without throwing.
 */
using System;
using System.IO;
using Xunit;

namespace FingerReader.Tests
{
	public class FingerPrintReaderTests : IDisposable
	{
		private readonly string sensor = Path.GetTempFileName();

		public FingerPrintReaderTests()
		{
			// GetTempFileName creates the file, so it is deleted to start each test with no finger
			// on the sensor.
			File.Delete(sensor);
			Environment.SetEnvironmentVariable("MXOT_SENSOR", sensor);
			FingerPrintReader.InitializeDevice();
		}

		public void Dispose()
		{
			// Passing false lets tests that already released the device finish without an
			// exception.
			FingerPrintReader.ReleaseDevice(false);
			File.Delete(sensor);
		}

		private void PutFinger(int seed)
		{
			byte[] image = new byte[256 * 304];
			// The same seed gives the same image, so equal seeds stand for the same finger and
			// different seeds for different fingers.
			new Random(seed).NextBytes(image);
			File.WriteAllBytes(sensor, image);
		}

		[Fact]
		public void InitializeDeviceNeedsTheReader()
		{
			FingerPrintReader.ReleaseDevice(true);
			Environment.SetEnvironmentVariable("MXOT_SENSOR", null);
			Assert.Throws<FigerPrintDeviceInicialitationException>(() => FingerPrintReader.InitializeDevice());
		}

		[Fact]
		public void ReleaseDeviceThrowsOnlyWhenAsked()
		{
			FingerPrintReader.ReleaseDevice(true);
			Assert.Throws<FigerPrintDeviceException>(() => FingerPrintReader.ReleaseDevice(true));
			FingerPrintReader.ReleaseDevice(false);
		}

		[Fact]
		public void IsFigerOnDeviceSeesTheFinger()
		{
			Assert.False(FingerPrintReader.IsFigerOnDevice());
			PutFinger(1);
			Assert.True(FingerPrintReader.IsFigerOnDevice());
		}

		[Fact]
		public void ReadFingerFromDevice15TimesReadsAndSaves()
		{
			string image = Path.Combine(Path.GetTempPath(), "test.bmp");
			File.Delete(image);
			PutFinger(1);
			Assert.Equal(256, FingerPrintReader.ReadFingerFromDevice15Times().Length);
			// The saved image is expected to be 1078 bytes longer than the raw 256 by 304 sensor
			// image.
			Assert.Equal(1078 + 256 * 304, new FileInfo(image).Length);
			File.Delete(sensor);
			Assert.Throws<FigerPrintDeviceException>(() => FingerPrintReader.ReadFingerFromDevice15Times());
		}

		[Fact]
		public void ReadFingerFromDeviceNeedsAFinger()
		{
			Assert.Null(FingerPrintReader.ReadFingerFromDevice());
			File.WriteAllBytes(sensor, new byte[256 * 304]);
			// An all-zero image counts as no finger, just like a missing sensor file.
			Assert.Null(FingerPrintReader.ReadFingerFromDevice());
			PutFinger(1);
			Assert.Equal(256, FingerPrintReader.ReadFingerFromDevice().Length);
		}

		[Fact]
		public void CompareFingerPrintsTellsFingersApart()
		{
			PutFinger(1);
			byte[] first = FingerPrintReader.ReadFingerFromDevice();
			Assert.NotEqual(0, FingerPrintReader.CompareFingerPrints(first, FingerPrintReader.ReadFingerFromDevice()));
			PutFinger(2);
			Assert.Equal(0, FingerPrintReader.CompareFingerPrints(first, FingerPrintReader.ReadFingerFromDevice()));
			Assert.Throws<FigerPrintDeviceException>(() => FingerPrintReader.CompareFingerPrints(new byte[0], first));
		}
	}
}

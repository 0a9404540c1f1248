/*
 * Static wrappers over the native fingerprint driver that start and release the device, detect a
 * finger, capture an image, extract its feature data and compare two feature sets.
 * InitializeDevice has to succeed before the read methods are used, and ReleaseDevice ends the
 * session. The static redLampOn field is shared by every caller. The read methods differ on
 * failure: ReadFingerFromDevice15Times throws, while ReadFingerFromDevice returns null.
 */
using System;
using System.IO;
using System.Media;
using System.Threading;

namespace FingerReader
{
    public class FingerPrintReader
    {
		/// <summary>
		/// Red lamp (index 1) state that ReadFingerFromDevice flips on each call; InitializeDevice
		/// resets it to false.
		/// </summary>
		private static bool redLampOn=false;

        public static void InitializeDevice() 
        {
			try
			{

				//启动设备
				int ret = DeviceManager.MXInitDev(0);
				// MXInitDev returns 1 on success, and then the white lamp (0) is lit and the red
				// lamp (1) is switched off.
				if (ret == 1)
				{
					//设定光源
					DeviceManager.MXLampOnOff(0,true);
					DeviceManager.MXLampOnOff(1,false);
					redLampOn = false;
				}
				else
				{
					// The red lamp is lit as a visible error signal; the throw below is caught and
					// rewrapped, so callers get this exception as the inner one.
					DeviceManager.MXLampOnOff(1,true);
					throw new FigerPrintDeviceInicialitationException("Ocurrió un error al inicializar el lector de huellas digitales.");
				}
			}
			catch (Exception ex)
			{
				throw new FigerPrintDeviceInicialitationException("Ocurrió un error al inicializar el lector de huellas digitales.",ex);
			}
        }

        public static void ReleaseDevice(bool throwExceptionOnError) 
        {
			try
			{
				//设定光源
				DeviceManager.MXLampOnOff(0,false);
				DeviceManager.MXLampOnOff(1,false);
				// The lamps are switched off before the driver is released; MXReleaseDev returns 0
				// on failure.
				int ret = DeviceManager.MXReleaseDev();//释放设备
				if (ret == 0)
				{
					if (throwExceptionOnError)
						throw new FigerPrintDeviceException("Ocurrió un error al liberar el lector de huellas digitales.");
				}
			}
			catch (Exception ex)
			{
				// With throwExceptionOnError false, every failure is swallowed, which lets cleanup
				// code call this without a try block.
				if (throwExceptionOnError)
					throw new FigerPrintDeviceException("Ocurrió un error al liberar el lector de huellas digitales.", ex);

			}
        }

        public static bool IsFigerOnDevice() 
        {
			try 
			{
				int fingerPress = DeviceManager.MXIsFingerOn();
				// Only a return of 1 counts as a pressed finger, and it is signalled with two
				// beeps.
				if (fingerPress == 1)
				{
					SystemSounds.Beep.Play();
					SystemSounds.Beep.Play();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				throw new FigerPrintDeviceException("Ocurrió un error al consultar si hay un dedo en el lector de huellas digitales.", ex);
			} 
        }

        public static byte[] ReadFingerFromDevice15Times() 
        {
			try 
			{
				//接受指纹图像数据和提取到的指纹特征数据
				byte[,] FingerBuf = new byte[256,304];
				byte[] FeatureBuf = new byte[256];

				//接受设备操作结果返回信息
				int ret =0; 

				//检测手指按压状态
				int fingerPress = 0;
				//控制光源开关
				bool bOn =false;
				//控制光源闪烁
						int t = 15;
					// Up to 16 passes about 300 ms apart, roughly 4.8 s in all: t goes 15, 14 … 0
					// and stops at -1. Flipping bOn on each pass makes the red lamp blink, and the
					// loop ends early once a finger is detected.
					do
					{
						fingerPress = DeviceManager.MXIsFingerOn();
						Thread.Sleep(300);
						DeviceManager.MXLampOnOff(1,bOn);
						bOn = !bOn;
						t--;
					}
					while(fingerPress == 0 && t>=0);
					
					// Forces the lamp off, whichever state the blink loop left it in.
					DeviceManager.MXLampOnOff(1,false);
					if (fingerPress == 0)
						throw new FigerPrintDeviceException("No se detectó un dedo en el lector de huellas digitales.");

					// Passing the first element by reference hands the driver the start of the
					// contiguous 2-D array, which it fills with the image.
					ret = DeviceManager.MXReadFingerFromSensor(ref FingerBuf[0,0]);
					if (ret !=1)
						throw new FigerPrintDeviceException("Ocurrió un error al leer del lector de huellas digitales.");

					if (ret == 1)
					{
						//保存指纹图像并提取指纹特征
						ret = DeviceManager.MXSaveFingerToFile(ref FingerBuf[0,0],Path.Combine(Path.GetTempPath(), "test.bmp"));
						if (ret != 1)
							throw new FigerPrintDeviceException("Ocurrió un error al guardar la huella digital.");
						ret = DeviceManager.MXExtract(ref FingerBuf[0,0],ref FeatureBuf[0]);
                        // Extraction counts as successful only when MXExtract returns 0.
                        if (ret != 0)
                            throw new FigerPrintDeviceException("Ocurrió un error al extraer el minutiae de la huella digital.");

                        return FeatureBuf;
					}
			}
			catch (Exception ex)
			{
				// Every exception, including the ones thrown above, is rewrapped here, and the
				// specific message stays in the inner exception.
				throw new FigerPrintDeviceException("Ocurrió un error al leer del lector de huellas digitales.", ex);
			}
            return null;
        }

		public static byte[] ReadFingerFromDevice() 
		{
			try 
			{
				//接受指纹图像数据和提取到的指纹特征数据
				byte[,] FingerBuf = new byte[256,304];
				byte[] FeatureBuf = new byte[256];

				//接受设备操作结果返回信息
				int ret =0; 

				//控制光源
				redLampOn = !redLampOn;
				DeviceManager.MXLampOnOff(1,redLampOn);

				//检测手指按压状态
				int fingerPress = 0;

				// Checks once without waiting; if there is no finger the method returns null, so
				// callers have to poll.
				fingerPress = DeviceManager.MXIsFingerOn();
				if (fingerPress == 1)
				{

					ret = DeviceManager.MXReadFingerFromSensor(ref FingerBuf[0,0]);

					SystemSounds.Beep.Play();
					SystemSounds.Beep.Play();

					// A failed read or extraction returns null, just like the no-finger case; only
					// exceptions are rewrapped.
					if (ret !=1)
						return null;

					//提取指纹特征
					ret = DeviceManager.MXExtract(ref FingerBuf[0,0],ref FeatureBuf[0]);

					if (ret != 0)
						return null;

					return FeatureBuf; 
				}
			}
			catch (Exception ex)
			{
				throw new FigerPrintDeviceException("!!Ocurrió un error al leer del lector de huellas digitales.", ex);
			}
			finally
			{
                // Runs on every exit path, so the red lamp is off after each call whatever
                // redLampOn holds.
                DeviceManager.MXLampOnOff(1,false);
			}
            return null;
		}

		/// <summary>
		/// Retorna un valor distinto de 0 si son el mismo dedo, de lo contrario retorna 0
		/// </summary>
		/// <param name="src"></param>
		/// <param name="des"></param>
		/// <returns></returns>
		public static int CompareFingerPrints(byte[] src, byte[] des) 
		{
			try
			{
				// The driver's result is returned unchanged; a null or empty array fails at index
				// 0, and that failure is rewrapped below.
				return DeviceManager.MXIdentify(ref src[0], ref des[0]);
			}
			catch (Exception ex)
			{
				throw new FigerPrintDeviceException("!!Ocurrió un error al comparar dos huellas digitales.", ex); 
			}
		}
    }
}

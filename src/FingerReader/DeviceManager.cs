using System.Runtime.InteropServices;

namespace FingerReader
{
	/// <summary>
	/// The Mentalix OneTouch fingerprint SDK for .NET
	/// </summary>
	public class DeviceManager
	{
		///<summary>
		/// 1.1  API functions
		///</summary>  

		///<summary>
		/// 初始化内部数据结构，必须在打开驱动之前调用。
		/// 需要用户指定一个窗口句柄作为图像监控窗口，图像监控窗口在用户
		/// 释放驱动之前不会被删除。如果没有窗口句柄指定为图像监控窗口句柄，
		/// 驱动将不会打开监控，指纹图像只能从指纹缓冲区的起始位置获取。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXInitDev(int hwndPreview);

		///<summary>
		// 释放动态库和进程占用的系统资源，操作成功返回1，失败返回0。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXReleaseDev();

		///<summary>
		// 检测手指是否按在传感器上，按上返回1。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXIsFingerOn();

		///<summary>
		// 控制光源开关。
		// nlamp:0代表LCD下导光胶的白灯，1代表金属探测器的红灯；
		// bOn:0表示关闭，1表示打开。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXLampOnOff(int nLamp, bool bOn);

		///<summary>
		// 检测指纹，检测指纹是否已经按上。
		// 返回1表示按上，0表示没有按上。图像数组的地址由函数的实参指定，
		// 该地址必须由函数的调用者准备。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXDetectFinger(ref byte FingerBuf);

		///<summary>
		// 读取指纹。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXReadFingerFromSensor(ref byte FingerBuf);

		///<summary>
		// 将指纹图像保存到磁盘文件中。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXSaveFingerToFile(ref byte FingerBuf, string strFingerName);

		///<summary>
		// 将指纹细节特征保存到磁盘文件中。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXSaveFeatureToFile(ref byte FeatureBuf, string strFeatureName);

		///<summary>
		// 从指纹中提取指纹细节特征。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXExtract(ref byte FingerBuf, ref byte FeatureBuf);

		///<summary>
		// 从硬盘文件中读取指纹细节特征数据。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXLoadFeatureFromFile(string strFeatureName, ref byte FeatureBuf);

		///<summary>
		// 从硬盘文件中读取指纹数据。
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXLoadFingerFromFile(string strFingerName, ref byte FingerBuf);

		///<summary>
		// 提取指纹特征进行比对
		///</summary> 
		[DllImport("MXOTDLL.dll")]
		public static extern int MXIdentify(ref byte SrcFeatureBuf, ref byte DesFeatureBuf);
	}
}

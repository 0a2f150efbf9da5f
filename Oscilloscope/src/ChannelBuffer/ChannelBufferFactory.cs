namespace Oscilloscope.ChannelBuffer
{
	/// <summary>
	/// 示波器缓冲区工厂
	/// 不对外公开接口的这些类都是一个工厂
	/// </summary>
	public class ChannelBufferFactory
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		private ChannelBufferFactory()
		{
		}

		/// <summary>
		/// 取得从文件加载的缓冲区
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <returns>一个从文件加载的只读缓冲实例</returns>
		public static IChannelBuffer FileChannelBuffer(string filePath)
		{
			// This returns a buffer backed by the file at filePath.
			return new FileChannelBuffer(filePath);
		}

		/// <summary>
		/// 取得空的缓冲区
		/// </summary>
		/// <returns>一个空的缓冲区实例</returns>
		public static IChannelBuffer EmptyChannelBuffer()
		{
			return new EmptyChannelBuffer();
		}

		/// <summary>
		/// 取得内存缓冲区
		/// </summary>
		/// <param name="sampleFrequency">采样频率</param>
		/// <param name="timeLength">时间长度</param>
		/// <param name="signalType">信号类型</param>
		/// <returns>一个内存缓冲区实例</returns>
		public static IChannelBuffer MemoryChannelBuffer(int sampleFrequency, double timeLength, SignalType signalType)
		{
			// This returns a buffer held in memory, built from the sample rate, time length and
			// signal type.
			return new MemoryChannelBuffer(sampleFrequency, timeLength, signalType);
		}
	}
}

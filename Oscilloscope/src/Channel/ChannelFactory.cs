using Oscilloscope.Screen;

namespace Oscilloscope.Channel
{
	/// <summary>
	/// 通道实例工厂
	/// </summary>
	internal class ChannelFactory
	{
		private ChannelFactory()
		{
		}

		/// <summary>
		/// 创建通道示例，实例属于系统内置类型
		/// </summary>
		/// <param name="channelSN">通道在示波器上的序号</param>
		/// <param name="oscs">Oscilloscope类实例，以便于Channel类使用</param>
		/// <returns>一个通道实例</returns>
		public static IChannel GetChannel(int channelSN, IOscilloscopeScreen oscs)
		{
			//Channel类型需要频繁访问Oscilloscope数据，因此添加Oscilloscope参数
			IChannel channel = new Oscilloscope.Channel.Channel(channelSN, oscs);
			return channel;
		}
	}
}

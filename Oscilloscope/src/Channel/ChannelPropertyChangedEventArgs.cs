/*
 * Event data naming which ChannelProperty of a channel changed, together with its new value,
 * carried as an untyped object that a reader must cast. The property is fixed at construction,
 * while NewValue can be replaced later, so a reader may see a value other than the one passed in.
 */
using System;

namespace Oscilloscope.Channel
{
    public class ChannelPropertyChangedEventArgs : EventArgs
    {
        private ChannelProperty changedProperty;
        private object newValue;

		/// <summary>
		/// 发生改变的属性
		/// </summary>
        public ChannelProperty ChangedProperty
        {
            get
            {
                return changedProperty;
            }
        }

		/// <summary>
		/// 新值
		/// </summary>
		/// <returns>新值</returns>
        public object NewValue
        {
            get
            {
                return newValue;
            }
			set
			{

				newValue = value;
			}
        }

        /// <summary>
        /// 构造函数
        /// </summary>
		/// <param name="changedProperty">发生改变的属性</param>
		/// <param name="newValue">新值</param>
        public ChannelPropertyChangedEventArgs(ChannelProperty changedProperty, object newValue)
        {
            this.changedProperty = changedProperty;
            this.newValue = newValue;
        }
    }
}

/*
 * Holds one command exchanged with a module: its endpoint, raw bytes, answer flag, send count and
 * timing text. It derives from ViewModelBase so a view can bind to it. IsAnswer, SendData and
 * sendcount raise change notifications only while the static IsEnableRaise is true. CommandString
 * renders SendData as hex for display.
 */
namespace Renrano.Core.Protocol
{
    using Renrano.Core.DataModel;
    using Renrano.DuiHelpers.MVVM;
    using System;
    using System.Net;

    public class CommandInfo : ViewModelBase
    {
        private int _sendcount = -1;
        private bool isAnswer = false;
        public DateTime CreateTime { get; set; } = DateTime.Now;
        public DateTime LastTime { get; set; } = DateTime.Now;
        public bool SendOneTime { get; set; } = false;
        /// <summary>
        /// Static, so switching it affects notifications for every CommandInfo at once; it starts
        /// false.
        /// </summary>
        public static bool IsEnableRaise;
        public CommandInfo(ModulesType moduleType, IPEndPoint ipEndPoint, byte[] commandData, bool isAnswer, bool sendOneTime = false)
        {
            ModuleType = moduleType;
            this.iPEndPoint = ipEndPoint;
            CommandData = commandData;
            IsAnswer = isAnswer;
            // Command takes the first byte of the data; for null or empty data it stays 0.
            if(commandData != null && commandData.Length>0) this.Command = commandData[0];
            this.CreateTime = DateTime.Now;
            this.SendOneTime = sendOneTime;
        }
        public byte Command { get; set; }
        public string CommandAnnotation { get; set; }
        public bool IsAnswer
        {
            get
            {
                return isAnswer;
            }
            set
            {
                isAnswer = value;
                if (IsEnableRaise)
                {
                    RaisePropertyChanged("IsAnswer");
                }
            }
        }
        /// <summary>
        /// NonSerialized applies only to fields, so the endpoint and the callback are fields, which
        /// serializers that honor the attribute skip.
        /// </summary>
        [NonSerialized]
        public IPEndPoint iPEndPoint;
        public byte[] CommandData { get; set; }
        public ModulesType ModuleType { get; set; }
        [NonSerialized]
        public Action<CommandInfo> ActionExecuteStateChange;
        private byte[] _SendData;
        public byte[] SendData
        {
            get
            {
                return _SendData;
            }
            set
            {
                _SendData = value;
                if (IsEnableRaise)
                {
                    RaisePropertyChanged("SendData");
                }
            }
        }
        public int sendcount
        {
            get
            {
                return _sendcount;
            }
            set
            {
                _sendcount = value;
                if (IsEnableRaise)
                {
                    RaisePropertyChanged("sendcount");
                }
            }
        }
        public bool IsReceived { get; set; }
        /// <summary>
        /// StateString starts as "Unsent", while the other timing strings start null.
        /// </summary>
        public string StateString { get; set; } = "Unsent";
        public string SendT { get; set; }
        public string RecT { get; set; }
        public string FinalT { get; set; }
        public string TimeOut { get; set; }
        public string CommandString
        {
            get
            {
                // Returns null until SendData is set; otherwise it gives hyphen-separated hex,
                // e.g. bytes 0x01 and 0xA2 give "01-A2".
                if (SendData == null)
                {
                    return null;
                }
                else return BitConverter.ToString(SendData);
            }
        }
    }
}

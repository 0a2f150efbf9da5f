// ShineBus.Common.AllEvent: the event Downloader raises for each resolved single reply. Missing from
// the first commit; written from its callers (Downloader.OnReseiveSingleDataHandler and the views'
// handlers, which read e.Sender).
using ShineBus.Model;
using System;

namespace ShineBus.Common
{
    public class AllEvent
    {
        public delegate void SendEventHandler<T>(object sender, SendEventArgs e);

        public class SendEventArgs : EventArgs
        {
            public SendEventArgs(MessageSenderModel sender)
            {
                Sender = sender;
            }

            public MessageSenderModel Sender { get; }
        }
    }
}

namespace Communication.Message
{
    /// <summary>
    /// Decides the order of an exchange: client messages send and then receive, server messages
    /// receive and then send.
    /// </summary>
    public enum ChannelMessageType
    {
        ///<summary>	
        ///message send by client.
        ///</summary>
        Client,

        ///<summary>
        ///message send by server.
        ///</summary>
        Server
    }
}

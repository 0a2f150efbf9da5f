namespace Communication.Channel.Serial
{
    ///<summary>
    ///  Serial channel specified interface.
    ///</summary>

    interface SerialChannel : Channel
    {
    }
}

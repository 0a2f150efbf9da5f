namespace Selvatec
{
    /// <summary>
    /// Function codes of the flash update frames (Communication.Message.FpgaUpdate); 0x04 and 0x06 are the codes that
    /// SendBlockIndexMessage and SendCheckSumMessage send.
    /// </summary>
    public enum FlashUpdateFunCode : byte
    {
        Inquire = 0x01,
        HandShake = 0x02,
        Unlock = 0x03,
        SendProgramPacketIndex = 0x04,
        SendProgramPacketData = 0x05,
        SumCheck = 0x06,
        CheckFlashAPI = 0x07,
        Erase = 0x08,
        IsProgrammable = 0x09,
        ConfirmStatus = 0x0A,
        ConfirmFinish = 0x0B,
    }
}

namespace Renrano.Core
{

    /// <summary>
    /// default(typeFile) is hex, because None has the value 2 and not 0.
    /// </summary>
    public enum typeFile
    {
        hex,
        bin,
        None
    }

  

    /// <summary>
    /// Developers is the zero value and therefore the default for an unset field.
    /// </summary>
    public enum UsersType
    {
        Developers,
        Marketer,
        BatteryMatcher,
        NorthAmerica
    }

    public enum TypeCommunication
    {
        Send,
        Receive
    }

    public enum SendRecordType
    {
        Normal,
        Different
    }

    /// <summary>
    /// The values are set to 1 to 4 explicitly, so a cast to int gives the mode number directly,
    /// for example (int)ReadMode.Read03 is 3. default(ReadMode) is 0, which matches no member.
    /// </summary>
    public enum ReadMode
    {
        Read01= 01, 
        Read02 = 02,
        Read03=03,
        Read04=04
    }


    /// <summary>
    /// Values are implicit. None is 9 and is followed by more members, so new members go at the end
    /// to keep the numbers of Read32 onwards.
    /// </summary>
    public enum ReadType
    {
        ReadL8,
        Read16,
        ReadFloat,
        ReadBit,
        Read1000,
        MUltiple, 
        SetElectric,
        SetString,
        SetStringNum,
        None,
        Read32,
        ReadH8,
        ReadL5,
        Read8,
        ReadH4,
        ReadSingleByte,
        ReadL4,
        Read16LH,
        ReadU16
    }

    /// <summary>
    /// Explicit values from 0 to 12 keep the numbers fixed even if the members are reordered. A new
    /// member needs its own unused number.
    /// </summary>
    public enum ReadRegisterType
    {
        Read32 = 0,
        ReadU32 = 1,
        Read16 = 2,
        ReadU16 = 3,
        Readbit = 4,
        ReadString = 5,
        ReadByte = 6,
        ConnctBaterry = 7,
        StringNum = 8,
        ReadH8 = 9,
        ReadL8 = 10,
        ReadH4 = 11,
        ReadL4 = 12
    }

}

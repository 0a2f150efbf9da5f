/*
 * Declares shared enumerations for file types, user roles, communication kinds, send-record kinds
 * and register read modes. Most rely on implicit numbering from zero, so their values follow
 * member order. ReadMode and ReadRegisterType instead give every value explicitly. Several enums
 * hold members that differ only by letter case, and C# treats these as separate names with
 * separate values.
 */
namespace Renrano.Core
{

    /// <summary>
    /// None and none are distinct members with the values 2 and 3, and so are EEpromfile and
    /// eeprom, with 4 and 5.
    /// </summary>
    public enum typeFile
    {
        hex,
        bin,
        None,
        none,
        EEpromfile,
        eeprom,
        App,
    }

  

    /// <summary>
    /// Values follow declaration order from 0, so Developers is 0 and CustomNoPassword is 13.
    /// </summary>
    public enum UsersType
    {
        Developers,
        Marketer,
        BatteryMatcher,
        NorthAmerica,
        User,
        研发,
        工厂生产,
        售服工程师,
        普通,
        升级,
        Admin,
        Debug,
        Custom,
        CustomNoPassword,
    }

    public enum TypeCommunication
    {
        Send,
        Receive,
        RTU,
        DPSP,
        NormalSerialPort,
        SurpervisorSendTool,
        ToolSendSurpervisor,
        RX,
    }

    public enum SendRecordType
    {
        Normal,
        Different,
        Default,
        Sacn,
        Original,
        WriteHexString,
        擦除并写入,
        直接写入,
        Mac,
        Serial,
        RecordTypeFour,
        RecordTypeEight,
        SendRecord,
        XML,
        Insert,
        MachineInformation,
    }

    /// <summary>
    /// The leading zero in 01 is only formatting, so the members equal 1 to 4. No member equals 0,
    /// so a default ReadMode value matches none of them.
    /// </summary>
    public enum ReadMode
    {
        Read01= 01, 
        Read02 = 02,
        Read03=03,
        Read04=04
    }


    /// <summary>
    /// No values are given, so each member's value is its position: ReadL8 is 0 and ReadFloat is 2.
    /// Adding or moving a member renumbers every member after it.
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
        ReadU16,
        ResolveBit,
        High8,
        Low8,
        ResolveA02,
        ResolveA,
        High4,
        Low5,
        Low4,
        Resolve1000,
        ElectricalEnergy,
        Str,
        Read16HL,
        ReadBite,
        Readhigh,
        ReadLow,
        ReadInt16,
        ReadUInt16,
        ReadHigh4,
        ReadLow5,
        ReadLow4,
        ReadElectricalEnergy,
        ReadStr,
        ReadDeviceModelNumber,
        NotResolve,
        Molo32,
        ConntrolCode,
        Hex8,
        ResolveMultiplying,
        ResolveSertRatio,
        GetHigh4,
        Get16Low5,
        GetLow4,
        ResolveSert,
        ReadReadMoloWith10,
        Low16BitToString,
        ReadLow16bitPackMax16bit,
        位数据,
        低八位,
        高八位,
        十六位无符号数据,
        十六位有符号数据,
        功率因数,
        CEI021,
        RTC时间,
        eComboBox,
        byte8,
        eBaud9600,
        Bite,
        低8位,
        高8位,
        数据,
        A,
        十位1000,
        电量,
        其他四位,
        单行刷新GYL,
        时分秒年月日,
        bite,
        A02L,
        A02H,
        Data16,
        A16,
        A32,
        Electrical,
        A01,
        DataJoin_Single,
        DateTime,
    }

    /// <summary>
    /// Every member has an explicit value, running from 0 to 60 without gaps. Reordering lines
    /// therefore leaves the values unchanged, but a new member needs the next free number, 61.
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
        ReadL4 = 12,
        BM = 13,
        PM = 14,
        ReadFloat = 15,
        Read16U = 16,
        Readdtime = 17,
        hextime = 18,
        none = 19,
        ReadAscii = 20,
        ReadUTF8 = 21,
        Read_stmp = 22,
        Read_lowbyte = 23,
        Read_height = 24,
        ReadStringNum = 25,
        ReadByteByte = 26,
        INT16 = 27,
        UINT16 = 28,
        UINT32 = 29,
        INT32 = 30,
        S16 = 31,
        U16 = 32,
        BitS16 = 33,
        BitU16 = 34,
        Bit = 35,
        Hex = 36,
        失败 = 37,
        失败2 = 38,
        Hex3 = 39,
        BitValue8 = 40,
        BitValue5 = 41,
        BitValue40 = 42,
        /// <summary>
        /// int32 (43) and INT32 (30) are separate members, and letter case picks the value, as with
        /// u16 (45) and U16 (32).
        /// </summary>
        int32 = 43,
        u32 = 44,
        u16 = 45,
        int16 = 46,
        u16Bit = 47,
        ASCII = 48,
        UTF8 = 49,
        Asc = 50,
        pv1_upper_bit8 = 51,
        pv1_lower_bit4 = 52,
        pv1_upper_bit4 = 53,
        Reading2ByteS = 54,
        Reading2Byte = 55,
        ReadUshort = 56,
        ReadShort = 57,
        ReadLString = 58,
        ReadRString = 59,
        Cus = 60,
    }

}

using Communication.Message.Buffer;

namespace Communication.Message.FpgaUpdate
{
    /// <summary>
    /// Device status codes share one uint space; SUCCESS is 0, and UNKONWN at 0x400 lies outside
    /// every device value.
    /// </summary>
    public enum FlashUpdateErrorCode : uint
    {
        UNKONWN = 0x400,        //unknown
        SUCCESS = 0x000,        //ok
        FAILURE = 0xF0,     //not ok
        RETRY = 0xF1,       //error need retry
        CRCERROR = 0xF2,    //check sum error

        DSP_UNLOCK_FAILED_OR_PROGRAM_BLOCK_SIZE_OUT_OF_RANGE = 10,//0x0A,
        DSP_FLASH_API_VERSION_MISMATCH = 14,    //0x0E
        /// <summary>
        /// 0x6c is 108, not 14, so a match and a mismatch are told apart by value.
        /// </summary>
        DSP_FLASH_API_VERSION_MATCH = 0x6c, 

        DSP_ERASE_STATUS_FAIL_NO_SECTOR_SPECIFIED_OR_PROGRAM_BLOCK_ADDRESS_OUT_OF_RANGE = 20,   //0x014
        DSP_ERASE_STATUS_FAIL_PRECONDITION = 21,    //0x015
        DSP_ERASE_STATUS_FAIL_ERASE = 22,   //0x016
        DSP_ERASE_STATUS_FAIL_COMPACT = 23,   //0x017
        DSP_ERASE_STATUS_FAIL_PRECOMPACT = 24,   //0x018

        DSP_PROGRAM_ALLOW = 0x6E,      //ok  program is permitted.
        DSP_PROGRAM_NOTALLOW = 0x70,   //error program is not permitted.
        /// <summary>
        /// Value 5 sits below the error codes in the tens.
        /// </summary>
        DSP_PROGRAM_END_OF_FILE = 5,    //no data end

        DSP_PROGRAM_BLOCK_ADDRESS_OUT_OF_RANGE_OR_PROGRAM_BLOCK_SIZE_OUT_OF_RANGE_OR_PROGRAM_STATUS_FAILED = 30,  //0x1E
        DSP_PROGRAM_SUM_CHECK_OK = 0x82,    //0x82
        DSP_PROGRAM_SUM_CHECK_ERROR = 0x83, //0x83

        DSP_PROGRAM_STATUS_FAIL_ZERO_BIT_ERROR = 31,    //0x1F
        DSP_PROGRAM_STATUS_FAIL_VERIFY = 40,    //0x28

        // Names the update dialog reads, for the codes above.
        DONE = SUCCESS,
        APINOTFOUND = DSP_FLASH_API_VERSION_MATCH,
        FLASH_ISPROGRAMMABLE = DSP_PROGRAM_ALLOW,
        PROGRAM_FAST_BIT_WRONG = DSP_PROGRAM_STATUS_FAIL_ZERO_BIT_ERROR,
        PROGRAM_BLOCK_BIT_WRONG = DSP_PROGRAM_BLOCK_ADDRESS_OUT_OF_RANGE_OR_PROGRAM_BLOCK_SIZE_OUT_OF_RANGE_OR_PROGRAM_STATUS_FAILED,
        FLASH_WRITE_FAILURE = DSP_PROGRAM_STATUS_FAIL_VERIFY,
        UPDATA_SUCCESS = DSP_PROGRAM_END_OF_FILE,
    }
}

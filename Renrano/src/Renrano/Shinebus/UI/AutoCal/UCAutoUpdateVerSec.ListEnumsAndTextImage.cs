using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Core;
using System.Runtime.CompilerServices;
using System.IO.Ports;
using System.Reactive;
using System.Net.Http;
using Renrano.Shinebus.UI.AutoCal;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdateVerSec : BaseUI
    {
        public enum CommunicationListEnum
        {
            Motorola,
            Intel
        }

        public enum DataTypeListEnum
        {
            Read32,//     case 0: 按32byte读
            ReadU32,//     case 1: 按32byte极性相反读
            Read16,//    case 2: 按16byte读
            ReadU16,//    case 3: 按16byte极性相反读
            Readbit,//     case 4: 按bit读
            ReadString,//      case 5: 按字符串读
            ReadByte,//    case 6: 按byte读
            ConnctBaterry,//    case 7: 比较电池包SN使用
            StringNum,//     case 8: 对比字符串个数读
            ReadH8,//     case 9: 按高8byte读
            ReadL8,//    case 10: 按低8byte读
            ReadH4,//    case 11: 按高4byte读
            ReadL4,//    case 12: 按低四byte读
            ReadStringNum,//    case 13:   // 按16进制读（小端在前）
            ReadByteByte,
            // the types the Modbus TCP steps decode (CommandProcesser.ResolveTCP)
            int32, u32, u16, int16, u16Bit, ASCII, UTF8, Asc, pv1_upper_bit8, pv1_lower_bit4, pv1_upper_bit4
        }




        public static async Task<StringBuilder> GetTextAndImage(string imagePath)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string output;
            // 丢弃上一次超时后迟到的结果
            while (imageSender.TryGetOutput(out output))
            {
            }
            imageSender.AddImagePath(imagePath);
            int timeout = 1000;  // 超时时间 1000 毫秒
            int checkInterval = 10;   // 间隔时间 10 毫秒

            int elapsedTime = 0;

            // The budget counts only the nominal delay steps, not real elapsed time, so the actual
            // wait can run longer than one second: each Task.Delay(10) usually lasts longer, and
            // time spent in TryGetOutput is not counted.
            while (elapsedTime < timeout)
            {
                // 检查是否有输出返回
                if (imageSender.TryGetOutput(out output))
                {
                    // Only the first available output is taken. A result arriving after the loop
                    // ends is left in imageSender and is discarded at the start of the next call.
                    stringBuilder.AppendLine(output);
                    break;
                }

                await Task.Delay(checkInterval);

                // 更新已等待的时间
                elapsedTime += checkInterval;

            }

            // On timeout the builder is returned empty rather than throwing, so callers must treat
            // empty text as no result.
            return stringBuilder;
        }


    }
}

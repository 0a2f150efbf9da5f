/*
 * Holds the data for one signal check as plain public state with no logic. It carries the address
 * and bit layout, the sent value, the values read back over CAN and over 485, a pass flag for each
 * link, and the final text for each. Two self-typed properties let one instance point at separate
 * 485 and CAN copies.
 */
using Renrano.CANBasic.Models;

namespace Renrano.Shinebus.UI.AutoCal
{
    public class DataModelDifferent
    {
        /// <summary>
        /// IsOk is a public field, not a property, and starts false; every other member here is a
        /// property.
        /// </summary>
        public bool IsOk=false;
        public string DataType { get; set; }


        public string Length { get; set; }
        public string Name { get; set; }
        public string Tymodel { get; set; }

        /// <summary>
        /// StartBite and CanLength are bytes, so they range from 0 to 255.
        /// </summary>
        public byte StartBite { get; set; }

        public Symbols GetSymbol { get; set; }

        public byte CanLength { get; set; }


        public string Address { get; set; }

        /// <summary>
        /// 倍率
        /// </summary>
        public string MultiplyingPower { get; set; }

        /// <summary>
        /// this sheetB or sheetCan
        /// </summary>
        public string SheetName { get; set; }



        /// <summary>
        /// 发送值
        /// </summary>
        public string SendValue { get; set; }

        public string CANValue { get; set; }


        /// <summary>
        /// 接受值
        /// </summary>
        public string ReceiveValue
        {
            get;
            set;
        }

        public bool IsResultOk_CANReceived
        {
            get;
            set;

        }
        public bool IsResultOk_485Received
        {
            get;
            set;

        }

        public string FinanalString
        {
            get;
            set;
        }

        public string Finalstrin_485
        {
            get;
            set;
        }

        public DataModelDifferent DataModelDifferent_485 { get; set; }

        public DataModelDifferent DataModelDifferent_CAN { get; set; }

        /// <summary>
        /// SetValue is the only numeric value slot; the sent, received and CAN values are all kept
        /// as text.
        /// </summary>
        public ulong SetValue { get; set; }


    }
}

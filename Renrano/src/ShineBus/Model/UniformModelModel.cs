
/*
 * A mutable record of public fields with no behaviour of its own. Each string field starts as an
 * empty string or "0", the list starts empty, and the flag starts false, so readers need not check
 * those fields for null right after construction.
 */
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ShineBus.Model
{
    public class UniformModelModel
    {



        public string Environment1 = "";
        public string Environment2 = "";
        public string Funtion = "";
        public string Name = "";
        public string ValueTitle = "";
        public string StartAddress = "";
        public string Ratio = "";
        public string Type = "";
        public string IsSetReceiveOK = "";
        public string Startbit = "";
        public string Count = "";
        public string ParaName = "";
        public string Unit = "";
        public string EnTitle = "";
        public string Remark = "";
        public string CustomRange = "";
        public string Range = "";
        public string DataSource = "";
        public bool Ischeck = false;
        public string Value = "";
        public string SendTime = string.Empty;
        public string FuncCode = "";
        public string OriginalValue = string.Empty;
        public string ReturnReadValue = "";
        /// <summary>
        /// Each instance builds its own list, so lists are never shared between entries.
        /// </summary>
        public List<ushort> ReturnUshorListValue = new List<ushort>();
        public string Hex = "";
        public string ASCII = "";
        public string Binary = "";
        public string ValueShort = "";
        /// <summary>
        /// This field, SetValue, multiplyingPower and RawValue default to "0" rather than an empty
        /// string.
        /// </summary>
        public string Offset = "0";
        public string SecGroupName = "";
        public string SetValue = "0";
        public string multiplyingPower = "0";
        public string RawValue = "0";

        public string SecGroupLeftTitleName = "";
        public string RowCount = "";
        public string ColCount = "";
        /// <summary>
        /// The callback stays null until assigned, so invoke it only after a null check.
        /// </summary>
        public Action<string> GetReturnValueAction = null;
        public string Signed = "";

        public UniformModelModel()
        {

        }



    }
}

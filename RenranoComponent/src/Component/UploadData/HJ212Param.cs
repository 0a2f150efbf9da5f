/*
 * Holds connection settings and message field values for an upload as a mutable bag of properties,
 * each with a default. Only the service address reads outside state, and all defaults are fixed at
 * construction.
 */
using System;
using System.Collections.Generic;

namespace Renrano.Component.UploadData
{
    public class HJ212Param
    {
        /// <summary>
        /// Looked up once per instance; loopback is used only when the lookup returns null.
        /// </summary>
        public string ServiceIP { get; set; } = Renrano.DuiHelpers.DuiHelperSetting.GetSystemSetting("HJ212ServiceIP") ?? "127.0.0.1";
        public int ServicePort { get; set; } = 5000;

        

        /// <summary>
        /// Like the wrapped properties below, it passes straight to its field without validation.
        /// </summary>
        public string CN
        {
            set
            {
                this.cn = value;
            }
            get { return this.cn; }
        }

        public string Flag
        {
            set
            {
                this.flag = value;
            }
            get { return this.flag; }
        }

       
        public string MN
        {
            set
            {
                this.mn = value;
            }
            get { return this.mn; }
        }

      
        public string PW
        {
            set
            {
                this.pw = value;
            }
            get { return this.pw; }
        }
      
        public string ST
        {
            set
            {
                this.st = value;
            }
            get { return this.st; }
        }
     
        public int ID
        {
            set
            {
                this.id = value;
            }
            get { return this.id; }
        }
        public string QN
        {
            set
            {
                this.qn = value;
            }
            get { return this.qn; }
        }
        private string cn = "2011";
        private string flag = "4";
        private string mn = "010000A8900016F000169DC0";
        private string pw = "123456";
        private string st = "22";
        private int id = 0;
        /// <summary>
        /// Captured at construction as a 17-digit year-to-millisecond stamp and never refreshed, so
        /// a reused instance keeps the same value unless QN is set.
        /// </summary>
        private string qn = DateTime.Now.ToString("yyyyMMddHHmmssfff");

        public string DisplayUnit { get; set; } = "ppb";


        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }
        private DateTime startDate = new DateTime(2021,9,1,0,0,0);

        public int IntervalTime
        {
            get { return intervalTime; }
            set { intervalTime = value; }
        }
        private int intervalTime = 5;

        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public Dictionary<string, double> ConcDic { get; set; }
    }
}

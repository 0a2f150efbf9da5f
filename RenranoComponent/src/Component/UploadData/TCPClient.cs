/*
 * Sends measurement packets to a TCP server and reads its reply, and the integer state field
 * drives each upload. MakeSendDataPack turns an HJ212Param into a semicolon-separated ASCII body
 * and GetCompleteSendByte frames it. A SendData overload then runs on a background task: Connect
 * (state 1), send (state 2), one Receive, and the socket closes once state reaches 3 or more.
 * Receive hands the reply to Analysis, which may call CNDelegte to answer with ExeRtn (state 5) or
 * mark success on an ExeRtn token (state 6). Progress is reported through AddData and UpdateState,
 * which queue callbacks through the IApplication instance; state, the socket, upData and the
 * buffers are instance fields shared by every call on the same object.
 */
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.ConstrainedExecution;
using System.Text;

namespace Renrano.Component.UploadData
{
    public class TCPClient
    {
        /// <summary>
        /// Raised from UpdateState's queued action with upData after its Remark and SendTime are
        /// set.
        /// </summary>
        public Action<UpLoadData> OnAfterSendData;
        /// <summary>
        /// Read by UnitChange and by the ID 3 branch of MakeSendDataPack; any string other than the
        /// five listed in UnitChange gets factor 1.
        /// </summary>
        public string DisplayUnit { get; set; } = "ppb";

        /// <summary>
        /// Tuple<string,string,string,string,string> item1:ModuleTypeName;item2: 接收/发送； item3:目标IP； item4:时间 ； item5:（byte[]长度 item6:内容）
        /// </summary>
        public static Action<Tuple<string, string, string, string, string, string>> OnAfterAddData;
        /// <summary>
        /// Upload state: 0 not connected, 1 connected and ready to send, 2 sent and waiting, 3
        /// finished, 4 a CN token was parsed, 5 an ExeRtn answer was sent, 6 the server's ExeRtn
        /// arrived. The send loops run while it is at least 1 and close the socket once it reaches
        /// 3 or more.
        /// </summary>
        public int state = 0;
        /// <summary>
        /// Replaced by a new socket in each Connect that starts from a state below 1; closed by the
        /// send loops when they finish.
        /// </summary>
        public Socket tcpClient = null;
        private bool receiveSucess = false;
        public Action<bool> GetFinishFlag;
        /// <summary>
        /// Polled before each batch item and between connection attempts; returning true stops the
        /// batch or the retry loop, and null means never interrupt.
        /// </summary>
        public Func<bool> FunInterrupt;
        public Action<string> action_RecCN;
        public Action<string> action_RecExeRtn;
        /// <summary>
        /// Passed by Receive to Analysis, which sets its sendModleEnum to SendSucess when the
        /// server's ExeRtn arrives.
        /// </summary>
        public SendByteModle CurrentSendByteModle = new SendByteModle();
        public RecN7000UPloadData recN7000UPloadData = new RecN7000UPloadData();
        /// <summary>
        /// Source of the ExeRtn answer built in CNDelegte, so it must be filled before a reply with
        /// CN 9100 or 9014 arrives.
        /// </summary>
        public HJ212Param SendParamenters = new HJ212Param();
        /// <summary>
        /// Resolved from the IOC container when the object is created; if it is null, AddData and
        /// UpdateState report nothing.
        /// </summary>
        Renrano.Core.Interface.IApplication application = Renrano.Core.IOC.Default.GetInstance<Renrano.Core.Interface.IApplication>();

        /// <summary>
        /// Reused buffer of MakeSendDataPack; the method returns a copy made by ToArray.
        /// </summary>
        List<byte> sendbytes = new List<byte>();
        string SendStr = string.Empty;
        /// <summary>
        /// Item currently being uploaded; UpdateState writes Remark and SendTime into it, so it
        /// must be assigned before any status update.
        /// </summary>
        public UpLoadData upData = null;
        List<byte> recList = new List<byte>();
        int ReceiveRollCo = 0;
        /// <summary>
        /// Builds a log row and raises OnAfterAddData through OnUpdateUI. With data, the text is
        /// the sample name plus the first length bytes read as UTF-8, and the status is forced to
        /// 已发送, so updat must not be null. Without data, msg serves as both text and status. The IP
        /// column is always empty.
        /// </summary>
        private void AddData(string type, byte[] data, int length, string msg, UpLoadData updat)
        {
            var S_Type = type;
            var ip = "";
            // Captured here, so the row shows when AddData was called, not when the UI callback
            // runs.
            var dt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var msgstr = msg;
            string[] strList = null;
            string ASCIIstr = "";
            if (data != null)
            {
                ASCIIstr = "样品名称:" + updat.SampleName + "_" + Encoding.UTF8.GetString(data, 0, length);
                msgstr = "已发送";
            }
            else
            {
                ASCIIstr = msg;
            }

            application?.OnUpdateUI(new Action(() =>
            {
                var para = new Tuple<string, string, string, string, string, string>("ModuleTypeName", S_Type, ip, dt, ASCIIstr, msgstr);
                OnAfterAddData?.Invoke(para);
            }));
        }

        /// <summary>
        /// The queued action reads the upData field when it runs, not when UpdateState is called,
        /// so it updates whichever item the field holds at that moment.
        /// </summary>
        private void UpdateState(string Remark)
        {

            // 回调状态
            application?.OnUpdateUI(new Action(() =>
            {
                upData.Remark = Remark;
                upData.SendTime = DateTime.Now;
                OnAfterSendData?.Invoke(upData);
            }));
        }

        //N7000Upload
        public byte[] MakeSendDataPack(string sendenum, HJ212Param hj212)
        {
            // For N7000Upload, builds the header fields, then a CP section chosen by hj212.ID,
            // then a closing &&. For N7000UploadExeRtn, builds the fixed answer with ExeRtn=1, and
            // any other sendenum yields an empty array. The catch only rethrows, so a QN too short
            // for the Remove calls reaches the caller as ArgumentOutOfRangeException.
            try
            {
                sendbytes.Clear();
                SendStr = string.Empty;
                switch (sendenum)
                {
                    case "N7000Upload":
                        // Values are concatenated as they are; a null field leaves only its key
                        // and the equals sign.
                        SendStr = "QN=" + hj212.QN + ";ST=" + hj212.ST + ";CN=" + hj212.CN + ";PW=" + hj212.PW + ";MN=" + hj212.MN + ";Flag=" + hj212.Flag + ";";
                        switch (hj212.ID)
                        {
                            // ID 0 keeps the first 14 characters of QN for DataTime (Remove(14,3)
                            // needs at least 17). Every pair, the last included, ends with a
                            // semicolon, so the body ends in ;&&.
                            case 0:
                                //这是发送超标因子的数据
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(14, 3) + ";";
                                foreach (var item in hj212.ConcDic)
                                {
                                    // Each entry becomes Key-Rtd=value with two decimals followed
                                    // by Key-Flag=N; a value of 3.456 is written as 3.46.
                                    SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", item.Value) + "," + item.Key + "-Flag=N;";
                                }
                                break;
                            // Same as ID 0 except that the counter detects the last entry, which
                            // gets no trailing semicolon.
                            case 1://分析仪数据
                                int i = 0;
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(14, 3) + ";";
                                foreach (var item in hj212.ConcDic)
                                {
                                    i++;
                                    if (i == hj212.ConcDic.Count)
                                    {
                                        SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", item.Value) + "," + item.Key + "-Flag=N";
                                    }
                                    else
                                    {
                                        SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", item.Value) + "," + item.Key + "-Flag=N;";
                                    }
                                }
                                break;
                            case 2://发色谱数据
                                int icolor = 0;
                                // ID 2 keeps only the first 10 characters of QN; Remove(10,7)
                                // still needs QN to be at least 17 characters long.
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(10, 7) + ";";
                                foreach (var item in hj212.ConcDic)
                                {
                                    icolor++;
                                    if (icolor == hj212.ConcDic.Count)
                                    {
                                        SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", item.Value) + "," + item.Key + "-Flag=N";
                                    }
                                    else
                                    {
                                        SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", item.Value) + "," + item.Key + "-Flag=N;";
                                    }
                                }
                                break;
                            case 3:
                                int ivoc = 0;
                                // ID 3 scales each value by DisplayUnit before formatting; again
                                // only the last entry lacks a semicolon.
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(14, 3) + ";";
                                foreach (var item in hj212.ConcDic)
                                {
                                    ivoc++;
                                    // UnitChange returns 1 for μg/m3, so the value is just
                                    // multiplied by 12 and divided by 22.4 (a float literal
                                    // widened to double): 22.4 becomes 12.00.
                                    if (DisplayUnit == "μg/m3")
                                    {
                                        //μg / m3 = d(mol / mol) * 分子量(g / mol) / 摩尔体积(L / mol) * 单位系数
                                        SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", (item.Value * 12 / (double)22.4f * UnitChange())) + "," + item.Key + "-Flag=N" + (ivoc == hj212.ConcDic.Count ? "" : ";");
                                    }
                                    else
                                    {
                                        // Other units apply only the UnitChange factor: with ppm,
                                        // 1500 becomes 1.50; with μmol/mol, 0.5 becomes 500.00.
                                        if (ivoc == hj212.ConcDic.Count)
                                        {
                                            SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", (item.Value * UnitChange())) + "," + item.Key + "-Flag=N";

                                        }
                                        else
                                        {
                                            SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", (item.Value * UnitChange())) + "," + item.Key + "-Flag=N;";
                                        }
                                    }

                                }
                                break;
                            // IDs outside 0 to 3 get no CP=&&DataTime prefix, only the pairs, each
                            // ending with a semicolon.
                            default:
                                //这是发送超标因子的数据
                                foreach (var item in hj212.ConcDic)
                                {
                                    SendStr += item.Key + "-Rtd=" + string.Format("{0:f2}", item.Value) + "," + item.Key + "-Flag=N;";
                                }
                                break;
                        }
                        // Closes the CP section whatever the ID.
                        SendStr += "&&";
                        break;
                    case "N7000UploadExeRtn":
                        // Only QN, ST, CN and Flag are used; PW and MN are left out.
                        SendStr = "QN=" + hj212.QN + ";ST=" + hj212.ST + ";CN=" + hj212.CN + ";Flag=" + hj212.Flag + ";CP=&&ExeRtn=1&&";
                        break;
                    default:
                        break;
                }
                sendbytes.Clear();
                sendbytes.AddRange(Encoding.ASCII.GetBytes(SendStr));
            }
            catch (Exception)
            {
                throw;
            }
            return sendbytes.ToArray();
        }
        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="updata"></param>
        /// <param name="sendBytes"></param>
        public void SendData(string ip, int port, UpLoadData updata, byte[] sendBytes)
        {
            // Runs the upload on a pool task and returns at once. The loop sends once in state 1
            // and receives once in state 2. Every path through Receive leaves state at 3 or more,
            // so each packet gets one reply read, then the socket closes and state goes back to 0.
            // If Connect is interrupted before connecting, state stays below 1 and the loop body
            // never runs.
            System.Threading.Tasks.Task.Factory.StartNew(new Action(() =>
            {
                try
                {
                    Connect(ip, port);
                    upData = updata;
                    while (state >= 1)
                    {
                        if (state == 1)
                        {
                            try
                            {
                                // sendBytes must be an unframed body, such as MakeSendDataPack
                                // returns, because the frame is added here.
                                byte[] sendArr = GetCompleteSendByte(sendBytes);
                                var send = tcpClient.Send(sendArr);
                                AddData("S", sendArr, sendArr.Length, " " + Encoding.ASCII.GetString(sendArr, 0, sendArr.Length), updata);
                                UpdateState("发送中");
                                // When Send returns 0, state stays at 1, so the packet is sent
                                // again after the one-second pause.
                                if (send > 0)
                                {
                                    state = 2;
                                }
                            }
                            catch (Exception ex)
                            {
                                UpdateState("发送异常");
                                DuiHelperLog.WriteLog(" 发送异常:" + ex.Message);
                                DuiHelperLog.WriteErrorLog(ex);
                                // Setting 3 ends the loop after the pause, and the result is
                                // reported as 发送结束.
                                state = 3;
                            }
                        }
                        else if (state >= 2)
                        {
                            Receive(updata);
                        }
                        // The pause also runs after the final receive, before the close below.
                        System.Threading.Thread.Sleep(1000);
                        if (state >= 3)
                        {
                            DuiHelperLog.WriteLog(" 本次发送结束");
                            // Only state 6, set when Analysis sees ExeRtn, counts as success;
                            // states 3, 4 and 5 end as 发送结束.
                            if (state == 6) UpdateState("上传成功");
                            else UpdateState("发送结束");
                            state = 0;

                            tcpClient.Close();
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }));
        }

        /// <summary>
        /// Uploads the items one after another on a single task and reconnects for each;
        /// sendBytes[i] must hold the body for updata[i]. The task returns true when all items ran
        /// or FunInterrupt stopped it and false after an exception, and that bool is passed to
        /// GetFinishFlag, which must be set.
        /// </summary>
        public void SendData(string ip, int port, List<UpLoadData> updata, List<byte[]> sendBytes)
        {
            bool finish = false;
            System.Threading.Tasks.Task.Factory.StartNew(new Func<bool>(() =>
            {
                try
                {
                    int i = 0;
                    foreach (var uitem in updata)
                    {
                        bool? _obj = FunInterrupt?.Invoke();
                        // An interrupt ends the batch early but still reports true.
                        if (_obj ?? false) return true;
                        // Connect also runs for a null item. Nothing closes that socket and state
                        // stays 1, so the next item's Connect does nothing and that socket is
                        // reused.
                        Connect(ip, port);
                        if (uitem != null)
                        {
                            upData = uitem;
                            while (state >= 1)
                            {
                                if (state == 1)
                                {
                                    try
                                    {
                                        byte[] sendArr = GetCompleteSendByte(sendBytes[i]);
                                        var send = tcpClient.Send(sendArr);
                                        AddData("S", sendArr, sendArr.Length, " " + Encoding.ASCII.GetString(sendArr, 0, sendArr.Length), uitem);
                                        Debug.WriteLine(i);
                                        UpdateState("发送中");
                                        if (send > 0)
                                        {
                                            state = 2;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        UpdateState("发送异常");
                                        DuiHelperLog.WriteLog(" 发送异常:" + ex.Message);
                                        DuiHelperLog.WriteErrorLog(ex);
                                        state = 3;
                                    }
                                }
                                else if (state >= 2)
                                {
                                    Receive(uitem);
                                }
                                System.Threading.Thread.Sleep(1000);
                                if (state >= 3)
                                {
                                    DuiHelperLog.WriteLog(" 本次发送结束");
                                    if (state == 6) UpdateState("上传成功");
                                    else UpdateState("发送结束");
                                    state = 0;

                                    tcpClient.Close();
                                    // break leaves only the inner loop, so the batch goes on with
                                    // the next item.
                                    break;
                                }
                            }
                        }
                        // Advances for null items too, which keeps the index aligned with the
                        // positions in both lists.
                        i++;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                    return false;
                }
            })).ContinueWith(t =>
            {
                // The task body catches its own exceptions, so Result returns the bool here rather
                // than throwing.
                finish = t.Result;
                GetFinishFlag.Invoke(finish);
            });

        }


        /// <summary>
        /// Makes a single read of at most 4096 bytes with a 50-second timeout and always moves
        /// state from 2 to at least 3. Data or a closed connection give 3, which Analysis may raise
        /// to 4, 5 or 6. An exception gives state plus one, which from 2 is 3. Only this one read
        /// is parsed.
        /// </summary>
        public void Receive(UpLoadData updata)
        {

            if (tcpClient != null && tcpClient.Connected)
            {
                try
                {
                    byte[] ReceiveByte = new byte[4096];
                    tcpClient.ReceiveTimeout = 50000;
                    int recv = tcpClient.Receive(ReceiveByte);
                    if (recv > 0)
                    {
                        receiveSucess = true;
                        byte[] Receivebyte = new byte[recv];
                        Array.Copy(ReceiveByte, Receivebyte, recv);
                        // Set before Analysis, so a reply without a CN or ExeRtn token still ends
                        // the loop.
                        state = 3;
                        Analysis(Receivebyte, this.CurrentSendByteModle, updata);
                    }
                    else
                    {
                        state = 3;
                    }
                }
                catch (Exception)
                {
                    // Timeouts reach this catch as exceptions from Receive; updata must not be
                    // null because its SampleName is read below.
                    state++;
                    UpdateState("超时未收到回复");
                    AddData("R", null, 0, "样品名称:" + updata.SampleName + "超时未收到回复", updata);
                    DuiHelperLog.WriteLog("超时未收到回复");
                }
            }
            else
            {
                state = 3;
            }
        }
        string Logstr = string.Empty;
        /// <summary>
        /// Acts only when state is below 1, so a caller already at 1 or higher keeps the existing
        /// socket. It retries every second until connected or until FunInterrupt returns true,
        /// logging each failure. It returns 1 on success and a value below 1 otherwise.
        /// </summary>
        public int Connect(string ip, int port)
        {
            // 创建包含ip和port的网络节点对象  
            if (state < 1)
            {
                tcpClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // A malformed ip throws here, outside the retry loop, and SendData's outer catch
                // logs it.
                IPAddress IP = IPAddress.Parse(ip);
                EndPoint endPoint = new IPEndPoint(IP, port);
                Logstr = string.Format("开始连接:{0}", endPoint);
                DuiHelperLog.WriteLog(Logstr);
                while (!tcpClient.Connected && !(FunInterrupt?.Invoke() ?? false))
                {
                    // 连接到网络节点(服务端)  
                    try
                    {
                        // Failures are swallowed; the Connected check below decides whether to
                        // retry.
                        tcpClient.Connect(endPoint);
                    }
                    catch (Exception)
                    {
                    }
                    if (!tcpClient.Connected)
                    {
                        AddData("R", null, 0, string.Format("连接:{0}失败,请检查网络是否正常", endPoint), null);
                        DuiHelperLog.WriteLog(string.Format("连接:{0}失败,请检查网络是否正常", endPoint));
                        state = 0;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                if (!tcpClient.Connected) return state;
                DuiHelperLog.WriteLog(string.Format("连接成功"));
                state = 1;
            }
            return state;

        }
        #region 原文2.1
        /// <summary>
        /// Working fields of Analysis, overwritten on every call.
        /// </summary>
        string ASCIIStr = string.Empty;
        string[] StrList;
        string str = string.Empty;
        char[] ch = new char[] { ';', ',', '&' };
        int i = 0;
        /// <summary>
        /// Splits the ASCII reply on ';', ',' and '&amp;' and checks each token against every key
        /// independently, in reply order. A CN token sets state 4 and may lead CNDelegte to answer
        /// and set 5. QN, ST, PW and Flag tokens store the text after their key in
        /// recN7000UPloadData. An ExeRtn token marks sendByte as SendSucess and sets 6, so a later
        /// ExeRtn overrides the state set by a CN token.
        /// </summary>
        public void Analysis(byte[] ReceiveByte, SendByteModle sendByte, UpLoadData updata)
        {
            ASCIIStr = Encoding.ASCII.GetString(ReceiveByte);
            StrList = (ASCIIStr.Split(ch));
            for (i = 0; i < StrList.Length; i++)
            {
                str = StrList[i];
                if (str.Contains(N7000UploadDataReceiveOrder.CN))
                {
                    state = 4;
                    // The value starts after the first "CN=" in the token, shifted by the length
                    // of the CN key.
                    this.recN7000UPloadData.CN = str.Substring(str.IndexOf("CN=") + N7000UploadDataReceiveOrder.CN.Length);
                    action_RecCN?.Invoke(recN7000UPloadData.CN);
                    CNDelegte(this.recN7000UPloadData.CN, updata);
                }
                if (str.Contains(N7000UploadDataReceiveOrder.QN))
                {
                    this.recN7000UPloadData.QN = str.Substring(str.IndexOf(N7000UploadDataReceiveOrder.QN) + N7000UploadDataReceiveOrder.QN.Length);
                }
                if (str.Contains(N7000UploadDataReceiveOrder.ST))
                {
                    this.recN7000UPloadData.ST = str.Substring(str.IndexOf(N7000UploadDataReceiveOrder.ST) + N7000UploadDataReceiveOrder.ST.Length);
                }
                if (str.Contains(N7000UploadDataReceiveOrder.PW))
                {
                    this.recN7000UPloadData.PW = str.Substring(str.IndexOf(N7000UploadDataReceiveOrder.PW) + N7000UploadDataReceiveOrder.PW.Length);
                }
                if (str.Contains(N7000UploadDataReceiveOrder.Flag))
                {
                    this.recN7000UPloadData.Flag = str.Substring(str.IndexOf(N7000UploadDataReceiveOrder.Flag) + N7000UploadDataReceiveOrder.Flag.Length);
                }
                //接收ExeRtn命令
                if (str.Contains(N7000UploadDataReceiveOrder.ExeRtn))
                {
                    sendByte.sendModleEnum = SendModleEnum.SendSucess;
                    action_RecExeRtn?.Invoke(ASCIIStr);
                    AddData("R", ReceiveByte, ReceiveByte.Length, "", updata);
                    DuiHelperLog.WriteLog("接收返回数据" + ASCIIStr);
                    DuiHelperLog.WriteLog(" 上传数据包完成");
                    state = 6;
                }

            }
        }
        /// <summary>
        /// Factor for the ID 3 branch of MakeSendDataPack: ppm gives 0.001 (a float literal, about
        /// 0.0010000000475 as a double), μmol/mol gives 1000, and ppb, μg/m3, nmol/mol and any
        /// unlisted unit give 1.
        /// </summary>
        public double UnitChange()
        {
            double dResult = 1;
            switch (DisplayUnit)//当前单位
            {
                case "ppb":
                    dResult = 1;
                    break;
                case "ppm":
                    dResult = 0.001f;
                    break;
                case "μg/m3":
                    dResult = 1;
                    break;
                case "μmol/mol":
                    dResult = 1000;
                    break;
                case "nmol/mol":
                    dResult = 1;
                    break;
                default:
                    break;
            }
            return dResult;
        }
        /// <summary>
        /// When the parsed CN contains 9100 or 9014, answers on the open socket with a framed
        /// ExeRtn packet built from SendParamenters and sets state 5 if bytes went out. The 9100
        /// path first sets the stored Flag to 4, and a CN containing both substrings sends two
        /// answers. Send errors propagate to Receive's catch, which raises state by one and reports
        /// 超时未收到回复.
        /// </summary>
        private void CNDelegte(string str, UpLoadData updata)
        {
            DuiHelperLog.WriteLog("CNDelegte:" + str);
            if (str.Contains("9100"))
            {
                recN7000UPloadData.Flag = "4";
                byte[] sendExeRtn = MakeSendDataPack("N7000UploadExeRtn", SendParamenters);
                byte[] p = GetCompleteSendByte(sendExeRtn);
                var send = tcpClient.Send(p);
                AddData("S", p, p.Length, "发送ExeRtn中", updata);
                UpdateState("发送ExeRtn中");
                DuiHelperLog.WriteLog(" 发送ExeRtn中:" + Encoding.ASCII.GetString(p, 0, p.Length));

                if (send > 0)
                {
                    state = 5;
                }
                UpdateState("已发送");
                AddData("S", p, p.Length, "已发送", updata);
                DuiHelperLog.WriteLog(string.Format(" 已发送:{0}", send));
            }
            if (str.Contains("9014"))
            {
                byte[] sendExeRtn = MakeSendDataPack("N7000UploadExeRtn", SendParamenters);
                byte[] p = GetCompleteSendByte(sendExeRtn);
                var send = tcpClient.Send(p);
                AddData("S", p, p.Length, "发送ExeRtn中", updata);
                UpdateState("发送ExeRtn中");
                DuiHelperLog.WriteLog(" 发送ExeRtn中:" + Encoding.ASCII.GetString(p, 0, p.Length));
                if (send > 0)
                {
                    state = 5;
                }
                UpdateState("已发送");
                AddData("S", p, p.Length, "已发送", updata);
                DuiHelperLog.WriteLog(string.Format(" 已发送:{0}", send));
            }

        }
        List<byte> sendByte = new List<byte>();
        /// <summary>
        /// 上传给服务器时加包头包尾
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public byte[] GetCompleteSendByte(byte[] bytes)
        {
            // Frame layout: "##", the body length as at least four ASCII decimal digits, the body,
            // the CRC bytes that HelperCRC.GetCRC16 returns for the body alone, then CR LF. An
            // 85-byte body gets the length field 0085; 10000 bytes or more widen the field to five
            // digits. The shared buffer is cleared first, and a copy is returned.
            sendByte.Clear();
            ///##
            sendByte.Add(0x23);
            sendByte.Add(0x23);
            /// 数据长度
            string str = (string.Format("{0:0000}", bytes.Length));
            sendByte.AddRange(Encoding.ASCII.GetBytes(str));
            /// 数据段
            sendByte.AddRange(bytes);
            /// CRC
            sendByte.AddRange(Renrano.DuiHelpers.HelperCRC.GetCRC16(bytes, true));
            /// \r\n
            sendByte.Add(0x0D);
            sendByte.Add(0x0A);
            return sendByte.ToArray();
        }
        #endregion
    }
}

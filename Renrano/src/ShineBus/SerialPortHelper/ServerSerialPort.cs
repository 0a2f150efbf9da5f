/*
 * Wraps a SerialPort as a request/response link run by three background threads that live only
 * while the port is open. Incoming bytes go from the DataReceived handler (or, under Mono, a
 * polling thread) into a byte queue. Thread 1 groups them into chunks by size or idle gap, and
 * thread 2 hands each chunk to the Rx subjects, the hex log and EventSerialPortDataReceivedProcess
 * along with CurrentsendModel. Write calls only enqueue, and thread 3 sends one request at a time,
 * then waits for its State to become 已成功 or for waiteTimeout to pass. The received-data event must
 * be bound before openSerial, which refuses to open without it.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.SerialPortHelper;
using Renrano.Component.Cls;
using Renrano.Component.UploadData;

namespace ShineBus.SerialPortHelper
{
    public class ServerSerialPort
    {
        #region 变量
        /// <summary>
        /// 当前串口通信
        /// </summary>
        public string CurrentCommunityUIName { get; set; }
        /// <summary>
        /// 停止按钮激活
        /// </summary>
        public static Action Stop;

        private string port; //串口号
        private int boudRate = 115200; //波特率
        public int ReadingCount { get; set; } = 115200; //数据读取位数
        private int dataBit = 8; //数据位
        private StopBits stopBit = StopBits.One; //停止位
        private bool bIsConnected = false;
        #region 线程参数
        /// <summary>
        /// Default 20 ms sleep of threads 1 and 2 per pass. A pass of thread 1 that finds no new
        /// bytes closes the current chunk, so this also sets the idle gap that ends a frame.
        /// </summary>
        public const int SERIAL_RECEIVED_TIME_INTERVAL = 20;
        /// <summary>
        /// Default chunk size: thread 1 hands on a chunk as soon as it holds this many bytes, even
        /// in the middle of a frame.
        /// </summary>
        public const int SERIAL_RECEIVED_LENGTH_MAX = 128;
        /// <summary>
        /// Default pause of thread 3 after each pass, so requests start at most once per this
        /// interval plus the reply wait.
        /// </summary>
        public const int SERIAL_WRITE_TIME_INTERVAL = 100;
        #endregion

        #region 公共属性
        /// <summary>
        /// 被接收到的数据，保存到字符串
        /// </summary>
        public string RecvDataText { get; set; } = "";

        public int BoudRate
        {
            get { return boudRate; }
            set { boudRate = value; }
        }

        public int DataBit
        {
            get { return dataBit; }
            set { dataBit = value; }
        }

        /// <summary>
        /// StopBit only stores the value applied by the next ConfigSerialPort call, while StopBits
        /// below reads and writes the SerialPort directly.
        /// </summary>
        public StopBits StopBit
        {
            get { return stopBit; }
            set { stopBit = value; }
        }

        /// <summary>
        ///     串口名
        /// </summary>
        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// These settings are read on every loop pass, so changes take effect on a port that is
        /// already running.
        /// </summary>
        public int SerialReceviedTimeInterval { get => _serialReceviedTimeInterval; set => _serialReceviedTimeInterval = value; }
        public int SerialReceviedLengthMax { get => _serialReceviedLengthMax; set => _serialReceviedLengthMax = value; }
        public int SerialWriteTimeInterval { get => _serialWriteTimeInterval; set => _serialWriteTimeInterval = value; }
        public string SerialMark { get => _serialMark; set => _serialMark = value; }

        
        /// <summary>
        /// 是否连接
        /// </summary>
        public bool IsConnected { get { return bIsConnected; } set { bIsConnected = value; } }

        public Parity Parity
        {
            get { return serialPort.Parity; }
            set { serialPort.Parity = value; }
        }

        public StopBits StopBits
        {
            get { return serialPort.StopBits; }
            set { serialPort.StopBits = value; }
        }

        /// <summary>
        /// Reports the port's real state, whereas IsConnected is only a flag set by openSerial,
        /// closeSerial and CloseCom.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                if (this.serialPort == null) return false;
                else
                    return this.serialPort.IsOpen;
            }
        }
        #endregion
        #endregion

        #region 串口相关类

        /// <summary>
        ///     串口参数信息
        /// </summary>
        public struct ConfigComType
        {
            public string PortName; //串口号
            public int BaudRate; //波特率
            public int DataBits; //数据位
            public StopBits StopBits; //停止位
            public Parity Parity; //奇偶校验
        }
        #endregion

        #region 主要变量
        /// <summary>
        /// Reply wait in ms for thread 3, checked in 10 ms steps: 500 allows up to 50 checks.
        /// </summary>
        public int waiteTimeout { get; set; } = 500;//滞后获取数据时间
        public int OverTimeRepeatTimes { get; set; } = 3;//超时时重复次数
        private int _serialReceviedTimeInterval = SERIAL_RECEIVED_TIME_INTERVAL;
        private int _serialReceviedLengthMax = SERIAL_RECEIVED_LENGTH_MAX;
        private int _serialWriteTimeInterval = SERIAL_WRITE_TIME_INTERVAL;
        private string _serialMark = "";
        #endregion

        #region 线程变量
        private Thread threadSerialCacheReceived; //线程：当串口接收到数据时，缓存到队列
        private Thread threadSerialDataReceived; //线程：从队列中取出串口数据，通过事件，传递至ConnManage::DataReceivedProcess
        private Thread threadSerialDataWrite;     //线程：从ConnManage::DataReceivedProcess队列中取出发送数据

        /// <summary>
        /// Static, so every instance publishes its received chunks to the same subjects.
        /// </summary>
        public static ISubject<byte[]> _dataReceivedSubject = new Subject<byte[]>();
        public static ISubject<SubRecevied> _dataReceivedSubjectWithModel = new Subject<SubRecevied>();
        public static VM_CustomParaSettingExtension viewModel = new VM_CustomParaSettingExtension();
        
        /// <summary>
        /// Holds single bytes boxed as objects; filled by the receive handler and drained by thread
        /// 1.
        /// </summary>
        private Queue queueSerialCacheReceived; //队列，串口接收到的数据队列
        /// <summary>
        /// Holds byte[] chunks produced by thread 1 for thread 2.
        /// </summary>
        private Queue queueSerialDataReceived;   //队列，组包后的串口接收数据队列
        /// <summary>
        /// Not a synchronized wrapper, so every access locks its ICollection.SyncRoot.
        /// </summary>
        private Queue<CurrentModbusModel> queueSerialDataWrite;   //队列，发送需要写入的串口数据队列 
        #endregion

        #region 串口
        public SerialPort serialPort; //串口      
        #endregion

        #region 串口发送对象及数据
        /// <summary>
        /// Thread 3 sets 未发送, 已发送 and 已超时 itself. Nothing in this class sets 已成功, so a receive
        /// handler holding CurrentsendModel has to set it to end the wait early and count the
        /// request as answered.
        /// </summary>
        public enum SenderState
        {
            未发送,
            已发送,
            已成功,
            已超时,
            发送失败
        }

        /// <summary>
        /// Describes the single request in flight; thread 2 and the error events pass it along so
        /// handlers can match the reply and update State.
        /// </summary>
        public class SerialPortSendModel
        {
            #region 发送的数据
            public byte[] DateBtye { get; set; }//发送的数据信息

            public ushort Addr { get; set; }
            public ushort ReadCount { get; set; }
            /// <summary>
            /// 从机编号
            /// </summary>
            public ushort SlaveCode { get; set; }
            /// <summary>
            /// 模拟通讯数据包
            /// </summary>
            public ModbusModel CurrentModbusModel { get; set; }

            public CurrentModbusModel NewCurrentModbusModel { get; set; }
            #endregion

            #region 发送的数据状态
            public SenderState State = SenderState.未发送;
            public bool isReceivedErrorFlag = true;//判断是否接受到数据位发生异常的情况下，用于跳出循环使用
            #endregion

            #region 接受的数据
            /// <summary>
            /// 接受的数据包
            /// </summary>
            public StringBuilder ReceivedBytesStringBuilder { get; set; } = new StringBuilder();
            public List<byte> ReceivedDateBtye { get; set; } = new List<byte>();
            #endregion 
        }
        /// <summary>
        /// 当前发送的数据信息
        /// </summary>
        public SerialPortSendModel CurrentsendModel = new SerialPortSendModel();
        
        /// <summary>
        /// Taken only inside the write-queue lock in thread 3.
        /// </summary>
        private readonly object lockSender = new object();
        #endregion

        #region 委托和事件

        #region 串口接收后，数据处理完成 通信的协议解析
        /// <summary>
        /// 串口接收后，数据处理完成 通信的协议解析
        /// </summary>
        public delegate void DelegateSerialPortDataReceivedProcessEvent(object sender, byte[] arrDataReceived, SerialPortSendModel sendModel);
        public event DelegateSerialPortDataReceivedProcessEvent EventSerialPortDataReceivedProcess;
        /// <summary>
        /// 绑定事件，串口接收后，数据处理完成
        /// </summary>
        public void BindSerialPortDataReceivedProcessEvent(DelegateSerialPortDataReceivedProcessEvent  e)
        {
            // Assignment replaces any handler bound before, so there is one receiver at most.
            // openSerial refuses to open while it is null, and thread 2 invokes it without a null
            // check.
            this.EventSerialPortDataReceivedProcess = e;
        }
        #endregion

        #region 对于串口出现系统错误时
        /// <summary>
        /// 串口错误定义
        /// </summary>
        public enum enumSerialError
        {
            LinkError,//打开串口失败
            WriteError,//写串口失败           
            ReceivedError,//接受串口失败

        }
        /// <summary>
        /// 串口返回错误事件
        /// </summary>
        public delegate void DelegateSerialPortErrorEvent(object sender, enumSerialError enumError, string strError, SerialPortSendModel sendByteModle);
        public event DelegateSerialPortErrorEvent EventSerialPortError;
        /// <summary>
        /// 绑定事件，串口接收出现异常时
        /// </summary>
        public void BindSerialPortErrorEvent(DelegateSerialPortErrorEvent e)
        {
            // Replaces any earlier handler. The error paths invoke the event without a null check,
            // so it needs binding before any write or open.
            this.EventSerialPortError = e;
        }
        #endregion
        #endregion
        /// <summary>
        /// 显示当前发送的报文
        /// </summary>
        public Action<byte[]> OnShowSendByte;
        #region 构造函数
        /// <summary>
        /// 串口构造函数
        /// </summary>
        /// <param name="port">串口端口号</param>
        /// <param name="boudRate">波特率</param>
        /// <param name="dataBit">数据位</param>
        /// <param name="stopBit">停止位</param>
        public ServerSerialPort(string port, int boudRate, int dataBit, StopBits stopBit)
        {
            this.port = port;
            this.boudRate = boudRate;
            this.dataBit = dataBit;
            this.stopBit = stopBit;
            //初始化队列
            InitQueue();
            //初始化串口类
            InitSerialPort();
            //初始化线程
            InitThread();
        }
        /// <summary>
        /// 初始化串口
        /// </summary>
        private void InitSerialPort()
        {
            // Only the first call creates the port, and the receive handler is attached here; the
            // port settings are copied in by ConfigSerialPort.
            if (serialPort == null) serialPort = new SerialPort();
            serialPort.Parity = Parity.None; //设置奇偶校验:无
            serialPort.DataReceived += SerialDataReceivedEventFunction; //串口接收事件
            serialPort.DtrEnable = true;
            serialPort.RtsEnable = true;
            if (port != null)
            {
                //根据端口、波特率、数据位、停止位配置serialPort              
                ConfigSerialPort(port, boudRate, dataBit, stopBit, Parity.None);
                serialPort.Close();
            }
        }
        /// <summary>
        /// 取消监听
        /// </summary>
        public void clearDataReceiveed()
        {
            // openSerial clears DisabledToRead but does not attach the handler again, so after
            // this only the Mono polling thread still calls it.
            DisabledToRead = true;
            serialPort.DataReceived -= SerialDataReceivedEventFunction; //串口接收事件
        }     

        #endregion

        #region 线程相关操作

        #region 初始化线程
        /// <summary>
        /// 初始化线程
        /// </summary>
        private void InitThread()
        {
            //线程1：当串口接收到数据时，缓存到队列
            threadSerialCacheReceived = new Thread(ThreadSerialCacheReceivedFunction);
            // New Thread objects are needed for each open because a Thread that has run cannot be
            // started again, which is why OpenThread calls this first. Background threads do not
            // keep the process alive.
            threadSerialCacheReceived.IsBackground = true;
            //线程2：从队列中取出串口数据，通过事件，传递至ModbusProtocol::ReceivedModbusPackage
            threadSerialDataReceived = new Thread(ThreadSerialDataReceivedFunction);
            threadSerialDataReceived.IsBackground = true;
            //线程3：从ConnectManage::ReceivedModbusPackage队列中取出发送数据
            threadSerialDataWrite = new Thread(ThreadSerialDataWriteFunction);
            threadSerialDataWrite.IsBackground = true;
        }
        #endregion

        #region 初始化队列

        /// <summary>
        /// 初始化队列
        /// </summary>
        private void InitQueue()
        {
            // The two receive queues use Queue.Synchronized wrappers, and their SyncRoot locks
            // group several operations into one step. The write queue relies on explicit locks
            // only.
            queueSerialCacheReceived = Queue.Synchronized(new Queue());
            queueSerialDataReceived = Queue.Synchronized(new Queue());
            queueSerialDataWrite = new Queue<CurrentModbusModel>();
        }
        #endregion

        #region 串口接收
        /// <summary>
        /// 串口数据接收事件-当串口收到数据后，放到队列中
        /// </summary>
        private void SerialDataReceivedEventFunction(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (!DisabledToRead)
                {
                    // Reads only the bytes buffered at this moment, and Read returns how many it
                    // copied, so only that many are queued. While DisabledToRead is true nothing
                    // is read, and the bytes stay in the port's buffer.
                    byte[] data = new byte[serialPort.BytesToRead];
                    int amount = serialPort.Read(data, 0, data.Length);
                    lock (queueSerialCacheReceived.SyncRoot)
                    {
                        for (int i = 0; i < amount; i++)
                        {                           
                            queueSerialCacheReceived.Enqueue(data[i]);
                        }
                    }
                }

            }
            catch (TimeoutException ex)
            {
                // A read timeout is reported together with the request currently in flight.
                this.EventSerialPortError(this, enumSerialError.ReceivedError, ex.Message, CurrentsendModel);
            }
        }
        #endregion

        #region 打开线程
        /// <summary>
        /// 打开线程
        /// </summary>
        private void OpenThread()
        {
            // Threads are created anew and started after serialPort.Open has succeeded, since each
            // loop runs only while the port is open.
            InitThread();
            // 线程全部启动
            threadSerialCacheReceived.Start();
            threadSerialDataReceived.Start();
            threadSerialDataWrite.Start();
            if (Type.GetType("Mono.Runtime") != null)
                new Thread(ThreadSerialPollReceivedFunction) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Mono's SerialPort never raises DataReceived: there this reader runs the same handler
        /// whenever bytes are waiting, until the port closes.
        /// </summary>
        private void ThreadSerialPollReceivedFunction()
        {
            try
            {
                while (serialPort.IsOpen)
                {
                    // Sleeps 5 ms when idle; the handler is called with null event args, which it
                    // does not read.
                    if (serialPort.BytesToRead > 0)
                        SerialDataReceivedEventFunction(serialPort, null);
                    else
                        Thread.Sleep(5);
                }
            }
            catch (Exception)
            {
                // the port was closed while it was being read
            }
        }
        #endregion

        #region 线程1：当串口接收到数据时，缓存到队列

        /// <summary>
        /// 线程1：当串口接收到数据时，缓存到队列
        /// </summary>
        private void ThreadSerialCacheReceivedFunction()
        {
            try
            {
                // arrBuffer survives across passes. With the 128-byte limit, 300 bytes queued at
                // once give two chunks of 128 in this pass, and the last 44 go out on the next
                // pass that finds the queue empty. A pause inside a frame longer than one sleep
                // splits that frame into two chunks.
                List<byte> arrBuffer = new List<byte>();
                while (serialPort.IsOpen)
                {
                    int count = queueSerialCacheReceived.Count;
                    if (count > 0)
                    {

                        for (int i = 0; i < count; i++)
                        {
                            lock (queueSerialCacheReceived.SyncRoot)
                            {
                                // Count is checked again under the lock because count was read
                                // without it.
                                if (queueSerialCacheReceived.Count > 0)
                                    arrBuffer.Add((byte)queueSerialCacheReceived.Dequeue());
                            }
                            if (arrBuffer.Count >= SerialReceviedLengthMax)
                            {
                                //启动数据接受任务
                                lock (queueSerialCacheReceived.SyncRoot)
                                {
                                    queueSerialDataReceived.Enqueue(arrBuffer.ToArray());
                                }
                                arrBuffer.Clear();
                                continue;
                            }
                        }
                    }
                    else
                    {
                        //当已接受完整数据，启动数据接受任务
                        if (arrBuffer.Count > 0)
                        {
                            lock (queueSerialCacheReceived.SyncRoot)
                            {
                                queueSerialDataReceived.Enqueue(arrBuffer.ToArray());
                            }
                            arrBuffer.Clear();
                        }
                    }
                    Thread.Sleep(SerialReceviedTimeInterval);
                }
                // On close, cached bytes not yet read are dropped, and so is a partly filled
                // arrBuffer.
                queueSerialCacheReceived.Clear();
            }
            catch (Exception e)
            {
                e.WriteErrorLog(LogType.Normal);
                return;
            }
        }
        #endregion

        #region 线程2：从队列中取出串口数据，通过事件，传递至ModbusProtocol::ReceivedModbusPackage
        /// <summary>
        /// 线程2：从队列中取出串口数据，通过事件，传递至ModbusProtocol::ReceivedModbusPackage
        /// </summary>
        private void ThreadSerialDataReceivedFunction()
        {
            try
            {

                while (serialPort.IsOpen)
                {                    
                    // The event handler below runs on this thread inside this lock, so a slow
                    // handler also holds up thread 1 when it enqueues new chunks.
                    lock (queueSerialDataReceived.SyncRoot)
                    {
                        if (queueSerialDataReceived.Count > 0)
                        {
                            // 接收数据
                            var byteData = (byte[])queueSerialDataReceived.Dequeue();
                            // Subject subscribers run on a pool task, so they do not block this
                            // loop, and their order relative to the event or to other chunks is
                            // not fixed.
                            Task.Run(() =>
                            {
                                _dataReceivedSubject.OnNext(byteData);
                                _dataReceivedSubjectWithModel.OnNext(new SubRecevied(byteData, CurrentsendModel));
                            });
                            // Hex text of the chunk goes to the shared log hook before it is
                            // parsed.
                            ModbusHelperAction.OnReceivedSerialPort(byteData.ByteToHexStr(0, -1, ""));

                            //解析接收到的数据
                            EventSerialPortDataReceivedProcess(this, byteData, CurrentsendModel);
                            // Skipping the sleep lets queued chunks drain back to back.
                            continue; //继续循环
                        }
                    }
                    Thread.Sleep(SerialReceviedTimeInterval);

                }
                lock (queueSerialDataReceived.SyncRoot)
                {
                    queueSerialDataReceived.Clear();
                }
            }
            catch (Exception e)
            {
                e.WriteErrorLog(LogType.Normal);
                return;
            }
        }
        #endregion

        #region 线程3：从ConnManage::DataReceivedProcess队列中取出发送数据
        /// <summary>
        /// 线程3：从ConnManage::DataReceivedProcess队列中取出发送数据
        /// </summary>
        private void ThreadSerialDataWriteFunction()
        {
            try
            {
                while (serialPort.IsOpen)
                {

                    // This lock is held for the whole send and reply wait, so Write callers block
                    // until the current request finishes, up to waiteTimeout plus the write time.
                    lock (((ICollection)queueSerialDataWrite).SyncRoot)
                    {
                        SerialPortSendModel sendModel = null;
                        if (queueSerialDataWrite.Count > 0)
                        {
                            lock (lockSender)
                            {
                                var model = queueSerialDataWrite.Dequeue();
                                // Listeners see the frame before it is written.
                                ShinebusHelperMainUI.PublicReceivedMessage?.Invoke(model.serverSerialPort, model.ListToSendbytes, Renrano.Core.TypeCommunication.NormalSerialPort);
                                sendModel = new SerialPortSendModel()
                                {
                                    State = SenderState.未发送,
                                    DateBtye = model.ListToSendbytes,
                                    NewCurrentModbusModel = model,
                                };
                                // A parsed model is attached only when parsing the frame succeeds.
                                ModbusModel ModbusModel = ModbusModel.Ananylse(sendModel.DateBtye, true);
                                if (ModbusModel != null)
                                    sendModel.CurrentModbusModel = ModbusModel;
                                sendModel.Addr = (ushort)(sendModel.DateBtye.ByteToHighLow(2, 2));
                                sendModel.SlaveCode = (ushort)(sendModel.DateBtye.ByteToHighLow(0, 1));
                            }
                        }
                        if (sendModel != null)
                        {
                            CurrentsendModel = sendModel;
                            int timeoutRepeatTimes = 1;//超时后重试
                            // Each request is written once. Pass 1 sends, marks 已发送 and waits in
                            // 10 ms steps until State becomes 已成功, the port closes or waiteTimeout
                            // elapses (500 ms gives 50 steps). Pass 2 ends the loop. 已成功 notifies
                            // the view model, and 已超时 set from outside is reported as "OverTime 5s
                            // !". Any other state is reported as "[Overtime]" and marked 已超时.
                            while (true)
                            {
                                if (CurrentsendModel.State == SenderState.未发送)
                                {
                                    try
                                    {
                                        var writeByte1 = CurrentsendModel.DateBtye;
                                        serialPort.Write(writeByte1, 0, writeByte1.Length);
                                        OnShowSendByte?.Invoke(writeByte1);
                                        #region 报文管理
                                        if (HelpAction.OnAfterAddData != null)
                                        {
                                            // The monitor is fed only when OnAfterAddData has a
                                            // listener; the frame's second byte is passed to it as
                                            // text.
                                            DataMessageMonitor.AddData("S", writeByte1, 0, writeByte1[1].ToString(), false, this);
                                        }
                                        #endregion
                                    }
                                    catch (Exception ex)
                                    {
                                        this.EventSerialPortError(this, enumSerialError.WriteError, ex.Message, CurrentsendModel);
                                        // Returning ends this writer thread and releases the lock;
                                        // queued requests wait until openSerial starts new
                                        // threads.
                                        return;
                                    }
                                    CurrentsendModel.State = SenderState.已发送;
                                    int time = 0;
                                    while (serialPort.IsOpen)
                                    {
                                        time++;
                                        Thread.Sleep(10);
                                        if (CurrentsendModel.State == SenderState.已成功)
                                        {
                                            break;
                                        }
                                        if (time * 10 >= waiteTimeout)
                                        {
                                            break;
                                        }

                                    }
                        }
                                else
                                {                                    
                                    if (CurrentsendModel.State == SenderState.已成功)
                                    {
                                        viewModel.PropertityChangedAction?.Invoke(CurrentsendModel.State.ToString());
                                        break;
                                    }
                                    else if (CurrentsendModel.State == SenderState.已超时)
                                    {
                                        EventSerialPortError(this, enumSerialError.ReceivedError, "OverTime 5s !", CurrentsendModel);
                                        break;
                                    }
                                    EventSerialPortError(this, enumSerialError.ReceivedError, "[Overtime]", CurrentsendModel);
                                    CurrentsendModel.State = SenderState.已超时;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }
                    }
                    // Pause between passes, applied both after a finished request and after an
                    // idle poll.
                    Thread.Sleep(SerialWriteTimeInterval);

                }
                lock (((ICollection)queueSerialDataWrite).SyncRoot)
                {
                    queueSerialDataWrite.Clear();
                }
            }
            catch (Exception e)
            {
                e.WriteErrorLog(LogType.Normal);
                return;
            }
        }
        #endregion
        #endregion

        #region 串口操作部分
        /// <summary>
        /// Only arrData.Length is checked; the bytes actually sent are
        /// currentModbusModel.ListToSendbytes. An empty array sends nothing, and a missing or
        /// closed port raises LinkError. Exceptions, including one from a null array, are logged.
        /// </summary>
        public void Write(byte[] arrData, CurrentModbusModel currentModbusModel)
        {
            try
            {
                if (arrData.Length > 0)
                {
                    if (serialPort == null)
                    {
                        this.EventSerialPortError(this, enumSerialError.LinkError, "SerialPort Is Not Open!", CurrentsendModel);
                    }
                    else
                    {
                        if (serialPort.IsOpen)
                        {
                            lock (((ICollection)queueSerialDataWrite).SyncRoot)
                            {
                                queueSerialDataWrite.Enqueue(currentModbusModel);
                            }
                        }
                        else
                        {
                            this.EventSerialPortError(this, enumSerialError.LinkError, "SerialPort Is Not Open!", CurrentsendModel);
                        }                      
                    }
                }
            }
            catch (Exception e)
            {
                e.WriteErrorLog(LogType.Normal);
                return;
            }

        }
        /// <summary>
        /// 串口写入数据 字符串
        /// </summary>
        public void Write(string strData)
        {
            if (strData.Length > 0)
            {
                this.Write(SerialData.ToByteArray(strData), new CurrentModbusModel() { ListToSendbytes = SerialData.ToByteArray(strData) });
            }
        }

        /// <summary>
        ///     写入字节串口数据
        /// </summary>
        /// <param name="arrData">字节数据数组</param>
        public void WriteByte(byte[] arrData)
        {
            this.Write(arrData, new CurrentModbusModel() { ListToSendbytes = arrData });
        }

        /// <summary>
        /// 字符串数据
        /// </summary>
        public void WriteString(string strData)
        {
            this.Write(strData);
        }
        /// <summary>
        /// 16进制字符串
        /// </summary>
        public void WriteHexString(string hexData)
        {
            if (hexData.Length > 0)
            {
                this.Write(SerialData.ToHexByteArray(hexData), new CurrentModbusModel() { ListToSendbytes = SerialData.ToHexByteArray(hexData) }); ;
            }
        }
        #region 获得校验位
        /// <summary>
        /// Adds each two-character hex byte and keeps the sum mod 256, returned as lowercase hex
        /// without padding. "0102FF" gives 1+2+255=258, and 258%256=2, so the result is "2". An
        /// odd-length string makes the last Substring throw.
        /// </summary>
        public string FunctionGetSum(string Str_Source)
        {
            string str_Sum = string.Empty;
            int int_Sum = 0;
            for (int i = 0; i < Str_Source.Length; i = i + 2)
            {
                int_Sum = int_Sum + Convert.ToInt32(Str_Source.Substring(i, 2), 16);
            }
            int_Sum = int_Sum % 256;
            str_Sum = Convert.ToString(int_Sum, 16);
            return str_Sum;
        }
        #endregion
        #region 判断接收到的命令是否正确
        /// <summary>
        /// After spaces are removed, the text must end in "16" and have even length. The bytes from
        /// character 12 up to the last four characters are summed and compared with the two
        /// characters before the final "16". For example, "AABBCCDDEEFF" + "0102" + "03" + "16"
        /// sums 01+02=03 and is accepted. A shorter string that passes the first checks makes
        /// Substring throw.
        /// </summary>
        public bool FunctionGetCmdCorrect(string Str_Source)
        {
            bool IsCmdCorrect = false;
            Str_Source = Str_Source.Replace(" ", "");
            if (Str_Source != "")
            {
                if (Str_Source.Substring(Str_Source.Length - 2, 2) == "16")     //cmd end!
                {
                    if (Str_Source.Length % 2 == 0)
                    {
                        string strTemp = Str_Source.Substring(12, Str_Source.Length - 12 - 4);
                        // The result of FunctionGetSum is padded to two digits so it matches a
                        // checksum such as "0A".
                        if (FunctionGetSum(strTemp).PadLeft(2, '0').ToUpper() == Str_Source.Substring(Str_Source.Length - 4, 2).ToUpper())
                        {
                            IsCmdCorrect = true;
                        }
                    }
                }
            }
            return IsCmdCorrect;
        }
        #endregion

        /// <summary>
        /// 获取ModbusCRC校验码
        /// </summary>
        public static string[] crcHL(byte[] frameValue)
        {
            // Returns the high byte first, then the low byte, each as two lowercase hex digits;
            // for example hi 0x0A gives "0a".
            string[] data = new string[2];
            byte hi; // 创建要取出低8位的hi
            byte lo; // 创建要取出高8位的lo
            int i = 1; // 通讯协议解释中CRC-16/MODBUS校验：i=1

            //调用CRCHelper类中的方法取出CRC-16/MODBUS校验的校验码                 
            CRCHelper.RsCrc(frameValue, (ushort)i, out hi, out lo);

            // 判断所取出的数据的长度是否为2位的16进制
            // 如果长度为2位（即判断结果成立），则封装入数组中；
            // 如果长度为1位（即判断结果不成立），则在为其前加“0”后再封装入数组中；
            data[0] = (Convert.ToString(hi, 16).Length == 2 ? Convert.ToString(hi, 16) : "0" + Convert.ToString(hi, 16));
            data[1] = (Convert.ToString(lo, 16).Length == 2 ? Convert.ToString(lo, 16) : "0" + Convert.ToString(lo, 16));
            return data; // 返回值是一个含有2个元素的数组
        }

        /// <summary>
        /// 打开重连
        /// </summary>
        public bool openSerial()
        {
            try
            {
                // The order matters: re-enable reading, close the port, and wait up to 1 s for
                // each old worker to end. Only then is the port opened and new workers started.
                // The result is IsConnected, while an exception outside the inner try returns
                // false without changing the flag.
                DisabledToRead = false;
                if (serialPort != null)
                {

                    //检查串口是否被占用，以及串口是否存在
                    if (!DetectCom.IsCom(serialPort.PortName))
                    {
                        IsConnected = false;

                    }
                    else if (EventSerialPortDataReceivedProcess == null)
                    {
                        IsConnected = false;
                    }
                    else
                    {
                        //Before open serial port first close it 
                        this.CloseCom();
                        JoinThread(threadSerialCacheReceived);
                        JoinThread(threadSerialDataReceived);
                        JoinThread(threadSerialDataWrite);
                        //打开串口
                        try
                        {
                            serialPort.Open();
                            OpenThread();
                            IsConnected = true;
                        }
                        catch (Exception e)
                        {
                            //Set conn to false 
                            IsConnected = false;
                            e.WriteErrorLog();
                        }

                    }
                }
                else IsConnected = false;
                return IsConnected;
            }

            catch (Exception e1)
            {
                return false;
            }
        }
        // Bounded: a worker held in a handler that invokes onto the calling UI thread never ends.
        private void JoinThread(Thread thread)
        {
            // Skipping the calling thread keeps a thread from waiting on itself. After 1 s the old
            // thread may still be running alongside the new ones.
            if (thread != null && thread.IsAlive && thread != Thread.CurrentThread)
                thread.Join(1000);
        }
        /// <summary>
        /// 停止
        /// </summary>
        public bool closeSerial()
        {
            // Closing the port is what stops the workers: each loop exits at its next IsOpen
            // check, and thread 3 clears the write queue as it ends. The result is IsConnected,
            // false after a successful close; if Close throws, the flag keeps its old value.
            try
            {
                if (serialPort != null)
                {
                    if (serialPort.IsOpen)
                    {
                        DisabledToRead = true;
                        serialPort.Close();
                        // Stop is static, so closing any instance fires the same subscribers.
                        Stop?.Invoke();
                        queueSerialCacheReceived.Clear();
                        queueSerialCacheReceived.Clear();
                        queueSerialDataReceived.Clear();
                        IsConnected = false;
                    }
                }
                else IsConnected = false;
            }
            catch (Exception e1)
            {
                return IsConnected;
            }
            return IsConnected;
        }        
        /// <summary>
        ///     关闭当前串口
        /// </summary>
        public void CloseCom()
        {
            string result;
            try
            {
                // Unlike closeSerial, this leaves DisabledToRead, the queues and Stop untouched;
                // it only closes the port and clears IsConnected.
                if (serialPort == null)
                {
                    IsConnected = false;
                }
                else
                {

                    serialPort?.Close();
                    IsConnected = false;
                    result = "null";
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                ex.WriteErrorLog();
            }
        }

        /// <summary>
        ///     配置串口
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="boudRate">波特率</param>
        /// <param name="dataBit">数据位</param>
        /// <param name="stopBit">停止位</param>
        public void ConfigSerialPort(string port, int boudRate, int dataBit, StopBits stopBit, Parity parity)
        {

            // Stores the settings in the fields and copies them to the port. SerialPort throws
            // InvalidOperationException when PortName is set while open, and nothing here catches
            // it, so reconfigure only while closed.
            if (serialPort == null)
            {
                serialPort = new SerialPort();
            }
            this.port = port;
            this.boudRate = boudRate;
            this.dataBit = dataBit;
            this.stopBit = stopBit;
            Parity = parity;
            serialPort.PortName = this.port;
            serialPort.BaudRate = this.boudRate;
            serialPort.DataBits = this.dataBit;
            serialPort.StopBits = this.stopBit;
            serialPort.Parity = Parity;
        }
        #endregion
        /// <summary>
        /// 窗口跳出
        /// </summary>
        public bool ShowMessageDialog = false;


        /// <summary>
        /// 是否保存接收到的报文
        /// </summary>
        public bool bSaveReceivedStringToLog = true;


        /// <summary>
        /// 是否保存发送报文
        /// </summary>
        public bool bSaveSendStringToLog = true;


        public DateTime DateTime1 = DateTime.Now;

        /// <summary>
        /// Checked by the receive handler: while true, incoming bytes are left unread in the port
        /// buffer. Set by closeSerial and clearDataReceiveed, cleared by openSerial.
        /// </summary>
        public bool DisabledToRead = false;

        /// <summary>
        /// 定义数据读取的方式
        /// </summary>
        public Func<byte[], string> GetDataAction = null;
    } // End class ServerSerialPort
}

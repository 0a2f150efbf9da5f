/*
 * Reads WDF waveform files through a native library chosen per oscilloscope model, turns the raw
 * samples into voltages, and either draws them on the form or returns them as arrays. The file's
 * first line must hold "%WDF" and one of the model names. The model picks a DLL in a DLL folder,
 * found by cutting the executable path at "Sample". Each read loads that DLL, binds its exports to
 * the delegates by name, opens the file, and reads resolution, offset and block size. It then
 * copies the samples into a pinned buffer, scales them and frees the library. The remote methods
 * first ask the oscilloscope over TCP to save a file, download it over FTP into the fixed local
 * file SampleWDP.wdf and delete the remote copy, then read that local file; the drawing bitmap and
 * the byte cursor dataCount are shared form state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;

namespace SampleNet
{
/// <summary>
/// 横河波形文件读取
/// </summary>
public class FormWelbetor : System.Windows.Forms.Form
{


    #region 定义
    //DLM_WDF_AccessFunc.dll passing parameters
    public struct WDFAccessParam
    {
        public uint version;        // Fixed “1”
        public uint trace;          // Channel number (The first trace is "0")
        public uint block;          // Acquisition Count number
        public int start;           // Starting position of the waveform to read out (0 to n-1)
        public int count;           // Number of data to read data
        public int ppRate;          // The number of data points in a trace
        public int waveType;        // Waveform associated
        public int dataType;        // Data format of destination buffer
        public int cntOut;          // The number of output points of waveform obtained
        public IntPtr dst;          // Destination buffer storing waveform data
        public int box;             // Box waveform mode
        public int compMode;        // Compression mode
        public int rsv1;            // Reserved
        public int rsv2;            // Reserved
        public int rsv3;            // Reserved
        public int rsv4;            // Reserved
    }

    // Data format of destination buffer（read data format）
    public enum WDFVDataType
    {
        wdfDataTypeUINT16 = 16,
        wdfDataTypeSINT16 = 17,
        wdfDataTypeLOGIC16 = 20,
        wdfDataTypeUINT32 = 32,
        wdfDataTypeSINT32 = 33,
        wdfDataTypeFLOAT = 34,
        wdfDataTypeLOGIC32 = 36,
    }
    enum WDFDefaultValue   // ACSparam defaut value
    {
        WDF_DEFAULT_ACSPRM_VERSION = 1,    // ACSparam version defaut value
        WDF_DEFAULT_ACSPRM_PPRATE = 512,    // ppRate defaut value
        WDF_DEFAULT_ACSPRM_WAVETYPE = 0,    // waveType defaut value
        WDF_DEFAULT_ACSPRM_DATATYPE = 0,    // dataType defaut value
        WDF_DEFAULT_ACSPRM_COMPMODE = 0,    // compMode defaut value
    }
    const string WDF_EXTENSION_FORMAT = "WDF(*.WDF)|*.WDF";
    const string WDF_EXTENSION = "*.WDF";
    const string DLL_EXTENSION = ".dll";
    /// <summary>
    /// Marker that CheckFileFormat looks for in the file's first line.
    /// </summary>
    const string WDF_DATA_FORMAT_TYPE = "%WDF";
    /// <summary>
    /// Used both as the marker where GetSplitPath cuts a path and as the prefix of saved file
    /// names, so changing it affects both.
    /// </summary>
    const string TERGET_NAME = "Sample";
    /// <summary>
    /// Appended to the cut path, giving the folder that holds the model DLLs.
    /// </summary>
    const string ADD_FOLDERPATH = "DLL/";
    /// <summary>
    /// Relative to the cut path; GetDefultFilePath joins the two.
    /// </summary>
    const string SAMPLE_DATAPATH = "Sample/Sample_DLM/SampleData/sample_0001.WDF";
    const string OPEN_ERROR = "The file can not open.";
    const string NOT_TERGET_MODEL = "It is not the waveform file of terget object.";
    #endregion
    #region WdfAccessFunc.dll Delegate
    // WdfOpenFile delegate
    public delegate int WdfOpenFile(out int handle, string fileName);

    // WdfCloseFile delegate
    public delegate int WdfCloseFile(out int handle);

    // WdfGetTraceNumber delegate
    public delegate int WdfGetTraceNumber(int handle, out uint traceNumber);

    // WdfGetTraceName delegate
    public delegate int WdfGetTraceName(int handle, uint trace, System.Text.StringBuilder buff);

    // WdfGetVResolution() delegate
    public delegate int WdfGetVResolution(int handle, uint trace, uint block, out double vResolution);

    // WdfGetVOffset() delegate
    public delegate int WdfGetVOffset(int handle, uint trace, uint block, out double vOffset);

    // WdfGetVDataType() delegate
    public delegate int WdfGetVDataType(int handle, uint trace, uint block, out WDFVDataType vDataType);

    // WdfGetBlockSize() delegate
    public delegate int WdfGetBlockSize(int handle, uint trace, uint block, out int blockSize);

    // WdfGetScaleWave() WDFAccessParam delegate
    public delegate int WdfGetScaleWave(int handle, out WDFAccessParam param);
    #endregion WdfAccessFunc.dll Delegate

    #region KerenelBase.dll dll import
    // dll import,load libaray
    [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    internal static extern IntPtr LoadLibrary(string lpFileName);

    // dll import,free Libaray
    [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
    internal static extern bool FreeLibrary(IntPtr hModule);

    // dll improt,get delegate
    [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
    internal static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);
    #endregion KerenelBase.dll dll import

    /// <summary>
    /// One bitmap reused for every drawing. CreateBackground clears it and DrawWave draws on it
    /// through mGraphics, and both then hand it to the picture box.
    /// </summary>
    private System.Drawing.Bitmap mCanvas;
    private System.Drawing.Graphics mGraphics;
    private System.Windows.Forms.Button openButton;
    private System.Windows.Forms.Button closeButton;
    private System.Windows.Forms.PictureBox wavePictureBox;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Yellow line colour and black background colour for the canvas.
    /// </summary>
    private System.Drawing.Color WAVE_COLOR = System.Drawing.Color.FromArgb(255, 255, 0);
    private System.Drawing.Color WAVE_BLOCK = System.Drawing.Color.FromArgb(0, 0, 0);

    /// <summary>
    /// Checked in this order and the first match wins. Each HD name comes before the name it
    /// contains, so a header with "DLM3000HD" picks DLM3000HD.dll, not DLM3000.dll.
    /// </summary>
    private string[] modelType = new string[] { "DLM3000HD", "DLM3000", "DLM5000HD", "DLM5000" };
    /// <summary>
    /// Byte cursor into the raw sample buffer. GetPhysicalValue sets it to 0 and each GetWaveData16
    /// call moves it 2 bytes, so one conversion must finish before the next starts.
    /// </summary>
    int dataCount;

    public FormWelbetor()
    {
        InitializeComponent();
        // The canvas can take the picture box size only after InitializeComponent has created the
        // box; DrawWave scales to that same size.
        mCanvas = new System.Drawing.Bitmap(wavePictureBox.Width, wavePictureBox.Height);
        mGraphics = System.Drawing.Graphics.FromImage(mCanvas);
    }

    // 点击open按钮时打开文件并显示波形
    private void openbutton_Click(object sender, System.EventArgs e)
    {

        // The canvas is cleared before the dialog opens, so cancelling still leaves a blank black
        // picture.
        CreateBackground();

        using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
        {
            openFileDialog.Filter = WDF_EXTENSION_FORMAT;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {   // Get Dll global root path
                // Reads the chosen file's first line twice, once for the format marker and once
                // for the model, before any library is loaded.
                string dllPath = GetDLLPath(openFileDialog.FileName);

                // GetDLLPath returns empty when the format check fails or the model is unknown, and
                // it has already shown a message in that case.
                if (dllPath != string.Empty)
                {
                    DispWave(openFileDialog.FileName, dllPath);
                }

            }
        }

    }
    /// <summary>
    /// Reads channel 0 of one fixed local file and prints its peak, RMS, average and distortion
    /// result to the console. The dip analysis text goes only to the debug output.
    /// </summary>
    public void testChannel()
    {
        string filePath = @"C:\Users\labuser\Desktop\Sample20250325090217.wdf"; // 替换为实际文件路径
        var data = DispWave(filePath, 0);

        double samplingFrequency = 625000;  // 采样频率为 625kHz
        double f0 = 50;  // 电网频率为 50 Hz
        //电压值需要自己定义一个值  交流220V
        double expectedVoltage = 201; //低电压设置
        VoltageAnalysisToolUse voltageAnalysis = new VoltageAnalysisToolUse(data, samplingFrequency, f0);

        string judgeResul = string.Empty;

        // 低电压测试 测50% 测10% IntervalTime = 2000 5000 SamplingTime = 1000 
        var (vrmsList, isLowVoltage) = voltageAnalysis.LowVoltageDipAnalysis(expectedVoltage, 625000, 50, 2000);

        Debug.WriteLine(voltageAnalysis.StringBuilderPass.ToString());

        // 测试台请求采集数据
       double peakValue = voltageAnalysis.GetPeakValue(data);
       double rmsValue = voltageAnalysis.GetRMSValue(data);
       double averageValue = voltageAnalysis.GetAverageValue(data);

        bool isDistorted = voltageAnalysis.IsWaveformDistorted(peakValue, rmsValue, averageValue);

        Console.WriteLine($"峰值: {peakValue}");
        Console.WriteLine($"有效值: {rmsValue}");
        Console.WriteLine($"平均值: {averageValue}");
      Console.WriteLine($"波形是否畸变: {isDistorted}");

    }





    /// <summary>
    /// 获取模拟电源测试数据（电压、波形等等数据均在里面）
    /// </summary>
    /// <param name="IP">IP地址</param>
    /// <param name="port">IP端口号</param>
    /// <param name="samplingFrequencyExample">采样频率</param>
    /// <param name="f0">电网频率</param>
    /// <param name="volt">设置电压值</param>
    /// <param name="IntervalTime">间隔时间</param>
    /// <returns></returns>
    public VoltageAnalysisToolUse GetDispWaveCheck(string IP, int port, double samplingFrequencyExample, double f0, double volt, double  IntervalTime)
    {
        // The name is "Sample" plus a second-resolution timestamp, so two calls within the same
        // second ask for the same file name.
        string filename = TERGET_NAME + System.DateTime.Now.ToString("yyyyMMddHHmmss");
        try
        {
            // 获取模拟电压源
            WelbetorOscilloscopeTool welbetorOscilloscopeTool = new WelbetorOscilloscopeTool(IP, filename, port);
            // This only requests the save. If the download below fails, DispWaveFromFtp returns
            // null and the analysis below throws, so this returns null.
            welbetorOscilloscopeTool.ReadData();

            // Builds the directory URL. DispWaveFromFtp adds the name and ".wdf", so the saved
            // file must carry that extension.
            var data = DispWaveFromFtp(filename, "any", "123", "ftp://" + IP + "/Flash_Mem/", 0);

            VoltageAnalysisToolUse voltageAnalysis ;

            //采样频率
            double samplingFrequency = samplingFrequencyExample;
            //低电压设置
            VoltageAnalysisToolUse voltageAnalysisA = new VoltageAnalysisToolUse(data, samplingFrequency, f0);
            string judgeResul = string.Empty;
            voltageAnalysis = voltageAnalysisA;
            // 低电压测试 测50% 测10% IntervalTime = 2000 5000 SamplingTime = 1000 
            var (vrmsList, isLowVoltage) = voltageAnalysisA.LowVoltageDipAnalysis(volt, 625000, 50, (int)IntervalTime);

            return voltageAnalysis;
        }
        catch (Exception ex)
        {

            Console.WriteLine("操作失败: " + ex.Message);
            return null;
        }


    }
    /// <summary>
    /// 获取单个通道数据
    /// </summary>
    /// <param name="IP">IP地址</param>
    /// <param name="port">IP端口</param>
    /// <param name="ChannelNum">通道数</param>
    /// <returns>当前通道数据</returns>
    public double[] GetDispWaveWithChannelDataSingle(string IP, int port, int ChannelNum = 0)
    {
        string filename = TERGET_NAME + System.DateTime.Now.ToString("yyyyMMddHHmmss");
        try
        {
            // 获取模拟电压源
            WelbetorOscilloscopeTool welbetorOscilloscopeTool = new WelbetorOscilloscopeTool(IP, filename, port);
            // Asks the oscilloscope to save the file that the download below fetches by the same
            // name.
            welbetorOscilloscopeTool.ReadData();

            // Null comes back when the download, format check or file open fails. A thrown
            // exception, such as a refused TCP connection, also yields null.
            return DispWaveFromFtp(filename, "any", "123", "ftp://" + IP + "/Flash_Mem/", ChannelNum);
        }
        catch (Exception ex)
        {

            Console.WriteLine("操作失败: " + ex.Message);
            return null;
        }


    }
    /// <summary>
    /// 获取多通道数据
    /// </summary>
    /// <param name="IP">IP地址</param>
    /// <param name="port">IP端口</param>
    /// <param name="ChannelNumList">通道号列表</param>
    /// <returns>各通道数据</returns>
    public List<double[]> GetDispWaveWithChannelDataMultiple(string IP, int port, List<int> ChannelNumList)
    {
       List<double[]> doubles = new List<double[]>();
        // Downloads the remote file "Sample.wdf" without asking the oscilloscope to save first, so
        // it reads whatever file of that name is already there, and the remote copy is then
        // deleted.
        bool downloadState =  DownloadeFromFtp(TERGET_NAME, "any", "123", "ftp://" + IP + "/Flash_Mem/");
        if (downloadState==true)
        {
            //默认这个文件是自动保存的
            string defaultMeansData = "SampleWDP.wdf";
            // Each channel reloads the library and reopens the same local file. If the format
            // check fails no channel is added, and a channel whose open fails adds null, so list
            // positions can differ from ChannelNumList positions.
            foreach (var item in ChannelNumList)
            {
                //获取路径
                string dllPath = GetDLLPath(defaultMeansData);
                if (dllPath != string.Empty)
                {
                    doubles.Add(GetDispWave(defaultMeansData, dllPath, item));
                }
            }
        }
        // Empty when the download fails.
        return doubles;


    }
   /// <summary>
    /// 读取FTP上test文件
    /// </summary>
    public double[] DispWaveFromFtp(string filePath,string ftpUser = "any", string ftpPassword = "123", string ftpServer = "ftp://yourftpserveraddress/Flash_Mem/",int ChannelNum=0)

    {
       
        // The server string must end with a slash, because the name and ".wdf" are appended
        // directly.
        filePath = ftpServer + filePath + ".wdf"; // 替换为实际远程文件路径

        string remoteFilePath = filePath;// 替换为实际远程文件路径
        // Fixed name in the working directory, so every call overwrites the previous download and
        // concurrent calls share one file.
        string localFilePath = "SampleWDP.wdf"; // 替换为本地保存路径


        FtpHelper ftpHelper = new FtpHelper(ftpServer, ftpUser, ftpPassword);

        // After a successful call the remote file is gone, so a second call with the same name
        // fails and returns null.
        bool result = ftpHelper.DownloadAndDeleteFile(remoteFilePath, localFilePath);

        if (result)
        {
            Console.WriteLine("文件下载并删除成功。");
        }
        else
        {
            Console.WriteLine("文件下载或删除失败。");
            // A failed download gives no data, not a stale local file's.
            return null;
        }

        // Format and model are checked on the downloaded copy, not on the remote file.
        string dllPath = GetDLLPath(localFilePath);

        // Display waveform
        if (dllPath != string.Empty)
        {
          return  GetDispWave(localFilePath, dllPath,ChannelNum);
          

        }

        // Reached when GetDLLPath returned empty after showing its message box.
        return null;
    }
    /// <summary>
    /// 下载FTP上面录波文件
    /// </summary>
    public bool DownloadeFromFtp(string filePath, string ftpUser = "any", string ftpPassword = "123", string ftpServer = "ftp://yourftpserveraddress/Flash_Mem/")

    {

        // Same URL rule as DispWaveFromFtp: the server string needs a trailing slash.
        filePath = ftpServer + filePath + ".wdf"; // 替换为实际远程文件路径

        string remoteFilePath = filePath;// 替换为实际远程文件路径
        string localFilePath = "SampleWDP.wdf"; // 替换为本地保存路径


        FtpHelper ftpHelper = new FtpHelper(ftpServer, ftpUser, ftpPassword);

        bool result = ftpHelper.DownloadAndDeleteFile(remoteFilePath, localFilePath);

        if (result)
        {
            Console.WriteLine("文件下载并删除成功。");
        }
        else
        {
            Console.WriteLine("文件下载或删除失败。");
        }
        // True means the file is now in the local SampleWDP.wdf and has been deleted on the
        // server.
        return result;

    }

    /// <summary>
    /// Returns the selected channel's voltages without drawing. The type of the second argument
    /// decides whether this overload or the drawing one runs. Returns null when the format check
    /// fails or the library cannot open the file.
    /// </summary>
    private double[] DispWave(string filePath,int ChannelNum=0)
    {

        string dllPath = GetDLLPath(filePath);

        // Display waveform
        if (dllPath != string.Empty)
        {
            return GetDispWave(filePath, dllPath,ChannelNum);
        }
        return null;
    }


    // closebutton_Click 
    private void closeButton_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }

    // 绘制背景
    private void CreateBackground()
    {
        // Fills the whole bitmap with black; reassigning it makes the picture box show the cleared
        // canvas.
        mGraphics.Clear(this.WAVE_BLOCK);
        wavePictureBox.Image = mCanvas;
    }

    // 绘制波形
    private void DrawWave(double[] data, int dataPoints, double minValue, double maxValue)
    {
        System.Drawing.Point beforePoint = new System.Drawing.Point();
        System.Drawing.Point afterPoint = new System.Drawing.Point();

        Pen linePen = new Pen(WAVE_COLOR, 1);

        int canvasWidth = wavePictureBox.Width;
        // Maps maxValue to y=0 and minValue to the last row (height - 1), because screen y grows downward.
        // With height 250, min -300 and max 300, the gradient is -0.415 and the intercept is
        // 124.5, so 300→0, 0→124 and -300→249. Equal min and max divide by zero.
        double gradient = (wavePictureBox.Height - 1) / (minValue - maxValue);
        double intercept = (-gradient) * maxValue;
        int axisX = 0;

        beforePoint.X = axisX;
        beforePoint.Y = (int)(gradient * data[0] + intercept);

        // wave line
        for (int loop = 1; loop < dataPoints; loop++)
        {
            // X spreads the points over the full width with integer math. With width 460 and 1000
            // points, point 500 lands at 500*460/999 = 230 and the last point at 460. A single
            // point draws no line.
            afterPoint.X = loop * canvasWidth / (dataPoints - 1) + axisX;
            afterPoint.Y = (int)(gradient * data[loop] + intercept);
            mGraphics.DrawLine(linePen, beforePoint, afterPoint);
            beforePoint = afterPoint;
        }

        linePen.Dispose();
        // Reassigning the image makes the picture box show the new lines.
        wavePictureBox.Image = mCanvas;


    }

    // 获取DLL所在路径
    private string GetDLLPath(string filePath)
    {
        // An unrecognised model gives empty, after a message box.
        string localPath = "";
        string dllName = "";

        // 判断波形文件类型是否正确
        if (CheckFileFormat(filePath))
        {
            // 获取DLL名称
            GetDLLName(filePath, out dllName);
            if (dllName == string.Empty)
            {
                return localPath;
            }

            // The executable path, not the working directory, locates the DLL folder here.
            string appPath = System.Windows.Forms.Application.ExecutablePath;

            // 获取字符串（Samle）之前的路径
            GetSplitPath(appPath, out localPath);
            // For an executable under C:\Tools\SampleNet\bin, the cut gives C:\Tools\ and the
            // result C:\Tools\DLL/DLM5000.dll. The mixed separators are accepted by Windows.
            localPath = localPath + ADD_FOLDERPATH + dllName;
        }
        else
        {
            System.Windows.Forms.MessageBox.Show(NOT_TERGET_MODEL, "SampleNet");
        }
        return localPath;
    }

    // 判断是否为waveform的文件
    private bool CheckFileFormat(string filePath)
    {
        bool bRet = false;
        string str = "";
        // Only the first line is read. An empty file reads as an empty line, without the marker.
        GetStrData(filePath, out str);

        // Contains matches anywhere in the line, so extra text around the marker still passes.
        if (str.Contains(WDF_DATA_FORMAT_TYPE))
        {
            bRet = true;
        }
        return bRet;
    }

    // 获取DLL文件名
    private void GetDLLName(string filePath, out string dllName)
    {
        string str = "";
        dllName = "";
        
        GetStrData(filePath, out str);

        foreach (var item in modelType)
        {
            if (str.Contains(item))
            {
                dllName = item + DLL_EXTENSION;
                break;
            }
        }

        // The message box here is the only notice for an unknown model; GetDLLPath shows its own
        // only when the format check fails.
        if (dllName == string.Empty)
        {
            System.Windows.Forms.MessageBox.Show(NOT_TERGET_MODEL, "SampleNet");
        }

    }

    // 指定文件夹路径读取数据
    private void GetStrData(string filePath, out string str)
    {
        using (StreamReader sr = new StreamReader(filePath))
        {
            // Opening throws if the file cannot be read, and the exception passes to the caller.
            str = sr.ReadLine() ?? "";
            str.Contains(WDF_DATA_FORMAT_TYPE);
        }
    }

    // 拆分目标路径
    private void GetSplitPath(string path, out string newPath)
    {
        // Cuts at the first "Sample", which in a folder named SampleNet is the start of that
        // folder name. A path without it gives -1, and Remove then throws
        // ArgumentOutOfRangeException.
        int nPathEndIdx = path.IndexOf(TERGET_NAME);
        newPath = path.Remove(nPathEndIdx);
    }

    // 获取标准波形文件路径
    private void GetDefultFilePath(out string filePath)
    {
        // Unlike GetDLLPath, this starts from the working directory.
        GetSplitPath(Directory.GetCurrentDirectory(), out filePath);
        filePath = filePath + SAMPLE_DATAPATH;
    }

    // 绘制波形
    private void DispWave(string filePath, string dllPath)
    {
        // Load Function
        int handle;
        double maxValue = 0;
        double minValue = 0;
        // Always reads the first trace and first block, whatever channels the file holds.
        uint trace = 0;
        uint block = 0;
        double vResolution = 0;
        double vOffset = 0;
        int blockSize = 0;

        // param
        WDFAccessParam param = new WDFAccessParam();

        // 加载DLL
        IntPtr hm = LoadLibrary(dllPath);
        IntPtr dlgFunc;

        // If the library or export is missing, the pointer is zero and
        // GetDelegateForFunctionPointer throws ArgumentNullException, which this method does not
        // catch.
        dlgFunc = GetProcAddress(hm, "WdfOpenFile");
        WdfOpenFile wdfOpenFunc = (WdfOpenFile)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfOpenFile));
        int nRet = wdfOpenFunc(out handle, filePath);
        // Only this return code changes the flow. A failed open shows a message, unloads the
        // library and leaves the cleared canvas.
        if (nRet != 0)
        {
            System.Windows.Forms.MessageBox.Show(OPEN_ERROR, "SampleNet");
            FreeLibrary(hm);
            return;
        }

        // Get Channel number
        dlgFunc = GetProcAddress(hm, "WdfGetTraceNumber");
        uint traceNumber;
        WdfGetTraceNumber wdfGetTraceNumber = (WdfGetTraceNumber)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetTraceNumber));
        nRet = wdfGetTraceNumber(handle, out traceNumber);

        dlgFunc = GetProcAddress(hm, "WdfGetVResolution");
        WdfGetVResolution wdfGetVResolution = (WdfGetVResolution)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetVResolution));
        nRet = wdfGetVResolution(handle, trace, block, out vResolution);

        dlgFunc = GetProcAddress(hm, "WdfGetVOffset");
        WdfGetVOffset wdfGetVOffset = (WdfGetVOffset)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetVOffset));
        nRet = wdfGetVOffset(handle, trace, block, out vOffset);

        dlgFunc = GetProcAddress(hm, "WdfGetBlockSize");
        WdfGetBlockSize wdfGetBlockSize = (WdfGetBlockSize)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetBlockSize));
        nRet = wdfGetBlockSize(handle, trace, block, out blockSize);



        // The struct tells WdfGetScaleWave which trace and block to read and how many points,
        // starting at point 0 for the full block size.
        param.version = (uint)WDFDefaultValue.WDF_DEFAULT_ACSPRM_VERSION;
        param.trace = trace;
        param.block = block;
        param.start = 0;
        param.count = blockSize;
        param.ppRate = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_PPRATE;
        param.waveType = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_WAVETYPE;
        param.dataType = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_DATATYPE;
        param.cntOut = 0;
        param.box = 0;
        param.compMode = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_COMPMODE;

        // Four bytes per point are allocated; the conversion reads two bytes per point from the
        // start.
        byte[] data = new byte[blockSize * 4];
        System.Runtime.InteropServices.GCHandle gch;
        // Pinned so the garbage collector cannot move the array while the native library holds its
        // address. The pin is released only after the file is closed.
        gch = System.Runtime.InteropServices.GCHandle.Alloc(data, System.Runtime.InteropServices.GCHandleType.Pinned);
        IntPtr ptr = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(data, 0);
        param.dst = ptr;

        double[] physicalValue = new double[blockSize];

        dlgFunc = GetProcAddress(hm, "WdfGetScaleWave");
        WdfGetScaleWave wdfGetScaleWave = (WdfGetScaleWave)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetScaleWave));
        // Writes the samples into the buffer that param.dst points at.
        nRet = wdfGetScaleWave(handle, out param);
        // Each 16-bit sample becomes raw * vResolution + vOffset. With raw 1000, resolution 0.01
        // and offset -5, the voltage is 5.
        GetPhysicalValue(data, blockSize, vOffset, vResolution, ref physicalValue);
        // The min and max set the vertical scale in DrawWave.
        GetMinMaxData(physicalValue, blockSize, out minValue, out maxValue);

        // Display
        DrawWave(physicalValue, blockSize, minValue, maxValue);

        dlgFunc = GetProcAddress(hm, "WdfCloseFile");
        WdfCloseFile wdfCloseFile = (WdfCloseFile)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfCloseFile));
        nRet = wdfCloseFile(out handle);
        gch.Free();
        FreeLibrary(hm);
    }

    // 读取指定通道的波形物理量
    private double[] GetDispWave(string filePath, string dllPath, int ChannelNum = 0)
    {
        int handle;
        double maxValue = 0;
        double minValue = 0;
        // The channel number is the trace index, with the first trace at 0. A negative number
        // wraps, so -1 becomes 4294967295.
        uint trace = (uint)ChannelNum;
        uint block = 0;
        double vResolution = 0;
        double vOffset = 0;
        int blockSize = 0;

        WDFAccessParam param = new WDFAccessParam();

        // 加载DLL并打开波形文件
        IntPtr hm = LoadLibrary(dllPath);
        IntPtr dlgFunc = GetProcAddress(hm, "WdfOpenFile");
        WdfOpenFile openFile = (WdfOpenFile)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfOpenFile));
        int nRet = openFile(out handle, filePath);
        if (nRet != 0)
        {
            // Unlike the drawing overload, a failed open shows no message and returns null.
            FreeLibrary(hm);
            return null;
        }

        // 通道数
        uint traceNumber;
        dlgFunc = GetProcAddress(hm, "WdfGetTraceNumber");
        WdfGetTraceNumber getTraceNumber = (WdfGetTraceNumber)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetTraceNumber));
        getTraceNumber(handle, out traceNumber);

        // 电压比、电平偏移、数据点数
        dlgFunc = GetProcAddress(hm, "WdfGetVResolution");
        WdfGetVResolution getVResolution = (WdfGetVResolution)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetVResolution));
        getVResolution(handle, trace, block, out vResolution);

        dlgFunc = GetProcAddress(hm, "WdfGetVOffset");
        WdfGetVOffset getVOffset = (WdfGetVOffset)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetVOffset));
        getVOffset(handle, trace, block, out vOffset);

        dlgFunc = GetProcAddress(hm, "WdfGetBlockSize");
        WdfGetBlockSize getBlockSize = (WdfGetBlockSize)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetBlockSize));
        getBlockSize(handle, trace, block, out blockSize);

        param.version = (uint)WDFDefaultValue.WDF_DEFAULT_ACSPRM_VERSION;
        param.trace = trace;
        param.block = block;
        param.start = 0;
        param.count = blockSize;
        param.ppRate = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_PPRATE;
        param.waveType = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_WAVETYPE;
        param.dataType = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_DATATYPE;
        param.cntOut = 0;
        param.box = 0;
        param.compMode = (int)WDFDefaultValue.WDF_DEFAULT_ACSPRM_COMPMODE;

        // 固定缓冲区供DLL写入波形数据
        byte[] rawData = new byte[blockSize * 4];
        System.Runtime.InteropServices.GCHandle pinned = System.Runtime.InteropServices.GCHandle.Alloc(rawData, System.Runtime.InteropServices.GCHandleType.Pinned);
        param.dst = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(rawData, 0);

        double[] physicalValue = new double[blockSize];

        dlgFunc = GetProcAddress(hm, "WdfGetScaleWave");
        WdfGetScaleWave getScaleWave = (WdfGetScaleWave)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfGetScaleWave));
        nRet = getScaleWave(handle, out param);
        GetPhysicalValue(rawData, blockSize, vOffset, vResolution, ref physicalValue);
        GetMinMaxData(physicalValue, blockSize, out minValue, out maxValue);

        // 关闭文件并释放资源
        dlgFunc = GetProcAddress(hm, "WdfCloseFile");
        WdfCloseFile closeFile = (WdfCloseFile)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(dlgFunc, typeof(WdfCloseFile));
        closeFile(out handle);
        pinned.Free();
        FreeLibrary(hm);

        // Holds blockSize voltages, one per point of block 0 of the chosen trace.
        return physicalValue;
    }

    // 获取物理量
    private void GetPhysicalValue(byte[] data, int dataPoints, double vOffset, double vResolution, ref double[] physicalValue)
    {
        // Resetting here makes point i read bytes 2i and 2i+1, so point 3 reads bytes 6 and 7.
        dataCount = 0;

        for (int i = 0; i < dataPoints; i++)
        {
            physicalValue[i] = GetWaveData16(data) * vResolution + vOffset;  // 数据 * 电压比 + 电平偏移
        }
    }

    // 获取电压数据的最大、最小值
    private void GetMinMaxData(double[] data, int dataPoints, out double minValue, out double maxValue)
    {
        // Both start at 0, so the range always includes zero. Samples between 10 and 20 give min 0
        // and max 20, and DrawWave then puts 0 at the bottom row.
        minValue = 0.0;
        maxValue = 0.0;

        for (int i = 0; i < dataPoints; i++)
        {
            double physicalData = data[i];
            if (physicalData > maxValue)
            {
                maxValue = physicalData;
            }

            if (physicalData < minValue)
            {
                minValue = physicalData;
            }
        }
    }

    // 获取int16的波形数据
    private Int16 GetWaveData16(byte[] mpBuff)
    {
        Int16 data16;
        // Reads the two bytes at dataCount in the machine's byte order, which is little-endian on
        // x86 and x64.
        data16 = BitConverter.ToInt16(mpBuff, dataCount);
        dataCount += 2;
        return data16;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out the two buttons and the 460 by 250 picture box and wires their Click handlers.
    /// ControlBox is off, so the Close button is the way to shut the form.
    /// </summary>
    private void InitializeComponent()
    {
        this.openButton = new System.Windows.Forms.Button();
        this.closeButton = new System.Windows.Forms.Button();
        this.wavePictureBox = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.wavePictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // openButton
        // 
        this.openButton.Location = new System.Drawing.Point(316, 268);
        this.openButton.Name = "openButton";
        this.openButton.Size = new System.Drawing.Size(75, 23);
        this.openButton.TabIndex = 0;
        this.openButton.Text = "Open";
        this.openButton.UseVisualStyleBackColor = true;
        this.openButton.Click += new System.EventHandler(this.openbutton_Click);
        // 
        // closeButton
        // 
        this.closeButton.Location = new System.Drawing.Point(397, 268);
        this.closeButton.Name = "closeButton";
        this.closeButton.Size = new System.Drawing.Size(75, 23);
        this.closeButton.TabIndex = 1;
        this.closeButton.Text = "Close";
        this.closeButton.UseVisualStyleBackColor = true;
        this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
        // 
        // wavePictureBox
        // 
        this.wavePictureBox.Location = new System.Drawing.Point(10, 10);
        this.wavePictureBox.Name = "wavePictureBox";
        this.wavePictureBox.Size = new System.Drawing.Size(460, 250);
        this.wavePictureBox.TabIndex = 2;
        this.wavePictureBox.TabStop = false;
        // 
        // FormWelbetor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(484, 301);
        this.ControlBox = false;
        this.Controls.Add(this.wavePictureBox);
        this.Controls.Add(this.closeButton);
        this.Controls.Add(this.openButton);
        this.Name = "Form";
        this.Text = "SampleNet";
        ((System.ComponentModel.ISupportInitialize)(this.wavePictureBox)).EndInit();
        this.ResumeLayout(false);
    }
}
}

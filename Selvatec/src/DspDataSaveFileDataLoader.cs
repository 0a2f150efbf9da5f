/*
 * Converts a DSP sample text file into one binary buffer file per requested signal. GetFileStruct
 * parses only the header line into a DspDataSaveFileStruct holding the sample frequency and each
 * signal's address and type. Load calls it and checks the requested signal indices against it. It
 * then creates one file per index and rereads the source past the header, appending a three-byte
 * record per data line to each file. Apart from the argument checks, both methods log failures and
 * return null rather than throwing, and Load closes every stream it opened before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selvatec.Logging;

namespace Selvatec
{
    /// <summary>
    /// 用于加载Dsp采样数据的文件，将其转码为PC可以直接使用的通道数据文件
    /// 文件格式：第一行格式：sample_frequency,data_signal_addr(16进制)#信号类型,.../第2+n行为采样数据
    /// 第一行#号之间不得包含空格
    /// </summary>
    internal class DspDataSaveFileDataLoader
    {
        /// <summary>
        /// Source text file path, set once by the constructor and reopened by every GetFileStruct
        /// and Load call.
        /// </summary>
        private String filepath;

        public DspDataSaveFileDataLoader(String filepath)
        {
            // An empty path is rejected the same way as a null one, both with
            // ArgumentNullException.
            if (String.IsNullOrEmpty(filepath))
            {
                throw new ArgumentNullException("filepath");
            }
            this.filepath = filepath;
        }

        /// <summary>
        /// 从文件中读入存储的相关信号格式
        /// </summary>
        /// <returns></returns>
        public DspDataSaveFileStruct GetFileStruct()
        {
            // A missing file is logged and reported as null, which Load treats as a failed header.
            if (!File.Exists(filepath))
            {
                InternalLoggerFactory.Logger.Error(String.Format("file:{0} is not exist", filepath));
                return null;
            }
            try
            {
                DspDataSaveFileStruct fileStruct = new DspDataSaveFileStruct();
                using (StreamReader sr = new StreamReader(filepath, Encoding.ASCII))
                {
                    // Only the first line is read here; an empty file makes ReadLine return null,
                    // the Split then throws, and the catch turns that into a null result.
                    String firstLine = sr.ReadLine();
                    String[] splits = firstLine.Split(',');
                    // Field 0 is the sample frequency in decimal; each later comma field describes
                    // one signal, in the same order as the value columns of the data lines.
                    fileStruct.SampleFrequency = Int32.Parse(splits[0]);
                    for (int i = 1; i < splits.Length; i++)
                    {
                        String[] signalM = splits[i].Split('#');
                        SignalInfo signal = new SignalInfo();
                        // Example: the field "1A2#SignedAnalog" gives Address 0x1A2 (418) and,
                        // because the enum match ignores case, Type SignedAnalog; a field without
                        // '#' throws on signalM[1] and the whole header comes back null.
                        signal.Address = Int32.Parse(signalM[0], System.Globalization.NumberStyles.HexNumber);
                        signal.Type = (Selvatec.CurveDataType)Enum.Parse(typeof(Selvatec.CurveDataType), signalM[1], true);
                        fileStruct.Signals.Add(signal);
                    }
                }
                return fileStruct;
            }
            catch (Exception ex)
            {
                InternalLoggerFactory.Logger.Error(String.Format("file:{0} load error", filepath), ex);
                return null;
            }
        }

        /// <summary>
        /// 加载存储的DSP采样数据，将通道需要的变量按编号存储到指定的文件中，以供通道使用
        /// </summary>
        /// <param name="dataSNs">加载文件中的数据在信号中的编号</param>
        /// <returns>如果加载成功，则返回通道数据文件，否则为NULL</returns>
        public List<ChannelBufferFile> Load(int[] dataSNs)
        {
            // A null array and an empty array are rejected alike, both with ArgumentNullException.
            if (dataSNs == null || dataSNs.Length == 0)
            {
                throw new ArgumentNullException("dataSNs");
            }
            DspDataSaveFileStruct fileStruct = GetFileStruct();
            if (fileStruct == null)
            {
                InternalLoggerFactory.Logger.Error(String.Format("file:{0} struct load error", filepath));
                return null;
            }
            //数据在通道信号中的编号，超出范围表明错误
            foreach (int i in dataSNs)
            {
                // Each index must name a parsed signal; one bad index aborts before any directory
                // or output file is created.
                if (i >= fileStruct.Signals.Count || i < 0)
                {
                    InternalLoggerFactory.Logger.Error(String.Format("data sn {0} error", i));
                    return null;
                }
            }
            //对应通道数据文件名：通道数据文件存储在内部数据目录下，(通道编号)_(date)_(guid)
            List<ChannelBufferFile> retFileList = new List<ChannelBufferFile>();
            try
            {
                //创建存储目录
                if (!Directory.Exists(SystemSetting.INTERNAL_DATA_DIR))
                {
                    Directory.CreateDirectory(SystemSetting.INTERNAL_DATA_DIR);
                }
                //创建分离后的通道对应的数据文件，并且写入文件信息：采样频率(2),0,0,信号类型(2)
                for (int i = 0; i < dataSNs.Length; i++)
                {
                    ChannelBufferFile bufferFile = new ChannelBufferFile();
                    // ChSN is one-based, which makes it equal to this signal's column in each data
                    // line because column 0 is the leading field; the reading loop relies on this
                    // for both the column and the signal type.
                    bufferFile.ChSN = dataSNs[i] + 1;
                    // A unique suffix keeps files created in the same second with the same ChSN
                    // apart, so File.Create never overwrites an earlier one.
                    bufferFile.Filepath = String.Format("{0}\\{1}_{2}_{3}", SystemSetting.INTERNAL_DATA_DIR,
                        bufferFile.ChSN.ToString(), DateTime.Now.ToString("yyyyMMddHHmmss"), Guid.NewGuid().ToString("N"));
                    retFileList.Add(bufferFile);
                    try
                    {
                        bufferFile.Filestream = File.Create(bufferFile.Filepath);
                        //写入采样频率
                        bufferFile.Filestream.WriteByte((byte)((fileStruct.SampleFrequency >> 8) & 0xFF));
                        bufferFile.Filestream.WriteByte((byte)(fileStruct.SampleFrequency & 0xFF));
                        bufferFile.Filestream.WriteByte(0x0);
                        bufferFile.Filestream.WriteByte(0x0);
                        //写入通道类型
                        Int32 signalType = (Int32)fileStruct.Signals[dataSNs[i]].Type;
                        bufferFile.Filestream.WriteByte((byte)((signalType >> 8) & 0xFF));
                        bufferFile.Filestream.WriteByte((byte)(((Int32)(fileStruct.Signals[dataSNs[i]].Type)) & 0xFF));
                    }
                    catch (Exception ex)
                    {
                        // The wrapper adds the path, the outer catch logs it and returns null, and
                        // the finally still closes the files opened so far.
                        throw new Exception(String.Format("open file: {0} failed", bufferFile.Filepath), ex);
                    }
                }

                //将原文件中各数据拆分后存储于指定通道文件中
                using (StreamReader sr = new StreamReader(filepath, Encoding.ASCII))
                {
                    //跳过第一行定义
                    sr.ReadLine();
                    while (true)
                    {
                        String lineData = sr.ReadLine();
                        // Reading stops at end of file or at the first blank line, so any lines
                        // after a blank line are ignored.
                        if (String.IsNullOrEmpty(lineData))
                        {
                            break;
                        }
                        String[] lineSplit = lineData.Split(',');
                        //每行格式为：首列/各信号数据....
                        if (lineSplit.Length != fileStruct.Signals.Count + 1)
                        {
                            // Every data line must hold exactly one field per header signal plus
                            // the leading field; otherwise the whole load fails.
                            throw new Exception(String.Format("file {0} format error", filepath));
                        }
                        //写入0，0，0
                        if (String.IsNullOrEmpty(lineSplit[0]))
                        {
                            // An empty leading field gives every channel a record of three zero
                            // bytes, where the last byte 0x00 differs from the 0x01 of a real
                            // sample; the line's other fields are not parsed.
                            foreach (ChannelBufferFile bufferFile in retFileList)
                            {
                                bufferFile.Filestream.WriteByte(0x0);
                                bufferFile.Filestream.WriteByte(0x0);
                                bufferFile.Filestream.WriteByte(0x0);
                            }
                            continue;
                        }
                        //写入对应通道的值
                        foreach (ChannelBufferFile bufferFile in retFileList)
                        {
                            UInt16 data;
                            // Signed channels are parsed as Int16 and reinterpreted bit for bit,
                            // so -1 becomes 0xFFFF and is written as 0xFF, 0xFF; other types must
                            // fit 0..65535 or the parse throws and the load returns null.
                            if (fileStruct.Signals[bufferFile.ChSN - 1].Type == CurveDataType.SignedAnalog)
                            {
                                data = (UInt16)Int16.Parse(lineSplit[bufferFile.ChSN]);
                            }
                            else
                            {
                                data = UInt16.Parse(lineSplit[bufferFile.ChSN]);
                            }
                            bufferFile.Filestream.WriteByte((byte)((data >> 8) & 0xFF));
                            bufferFile.Filestream.WriteByte((byte)(data & 0xFF));
                            bufferFile.Filestream.WriteByte(0x01);
                        }
                    }
                }
                // The finally runs before the caller receives the list, so every Filestream in it
                // is already closed and null.
                return retFileList;
            }
            catch (Exception ex)
            {
                InternalLoggerFactory.Logger.Error(String.Format("load file {0} error", filepath), ex);
                return null;
            }
            finally
            {
                //将通道所装载的数据文件进行关闭
                if (retFileList != null && retFileList.Count > 0)
                {
                    // This runs on success and on every failure after the list exists, closing
                    // whichever streams were opened, including when File.Create failed partway
                    // through.
                    foreach (ChannelBufferFile bufferFile in retFileList)
                    {
                        if (bufferFile.Filestream != null)
                        {
                            bufferFile.Filestream.Close();
                            bufferFile.Filestream = null;
                        }
                    }
                }
            }
        }

    }


}

/*
 * Turns a raw frame into a readable log message and passes it to the HelpAction.OnAfterAddData
 * handler. AddData hex-encodes the bytes and takes the second byte as the command number. It then
 * picks the message text from the direction type ("R" for received), defaultOutPut and the command
 * code, decoding register address and value for 03/04/06 frames and header fields for 0C frames.
 * The result goes into a seven-item tuple with a timestamp and the caller's serial-port object,
 * and any exception is logged instead of thrown.
 */
using Renrano.Component.Cls;
using Renrano.DuiHelpers;
using System;
using System.Windows.Forms;

namespace Renrano.Component.UploadData
{
  public static  class DataMessageMonitor
    {
        public static void AddData(string type, byte[] data, int length, string msg, bool defaultOutPut = false, object serverSerialPort = null)
        {
            try
            {
                var ModuleTypeName = type;
                var CommandNo = "";
                // The timestamp is taken when the message is built, down to fractions of a second.
                var CurrentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fffff");
                var UserMsg = msg;
                var FullBytes = "";
                // A null frame raises no event at all, and a frame shorter than two bytes throws
                // at data[1] and ends in the catch log.
                if (data != null)
                {
                    // With an empty separator the hex string is contiguous, two characters per
                    // byte, which the 0C branch relies on when slicing by character offset.
                    FullBytes += DuiHelperConvert.BytesToHexStringSplitByChar(data, "");
                    var commandtype = data[1].ToString("X2");
                    CommandNo = commandtype;
                    if (defaultOutPut == true && type == "R")
                    {
                        UserMsg = commandtype + "已接收";
                    }
                    else if (commandtype == "86" || commandtype == "83" || commandtype == "84" || commandtype == "90")
                    {
                        UserMsg = "已接收:" + FullBytes;
                    }

                    else
                    {
                        if (type == "R")
                        {
                            UserMsg = commandtype + "已接收," + FullBytes;

                        }
                        else
                        {
                            // For sent frames, a leading 0xFF byte takes precedence over the
                            // command-specific decoding below.
                            if (data[0] == 0xFF)
                            {
                                UserMsg = commandtype + "已发送";
                            }
                            else if (commandtype == "03" || commandtype == "06" || commandtype == "04")
                            {
                                // These are big-endian 16-bit fields, so bytes 01 2C give an
                                // address of 300.
                                var addr = data[2] * 256 + data[3];
                                var value = data[4] * 256 + data[5];
                                var valStr = "Length";
                                if (commandtype == "06" || commandtype == "10")
                                {
                                    valStr = "设置值";
                                }
                                UserMsg = string.Format("{0}:已发送-Addr:{1}-{2}:{3} ", commandtype, addr, valStr, value);
                            }
                            else if (commandtype=="0C")
                            {
                                // Offsets count hex characters, not bytes, so Substring(4, 4)
                                // covers bytes 2–3 and Substring(12, 16) covers bytes 6–13.
                                var frameByteCount= DuiHelperConvert.TwoByteToInt(FullBytes.Substring(4, 4));
                                var chipId = DuiHelperConvert.TwoHexCharsToByte(FullBytes.Substring(8, 2));
                                var waveSerialNo = DuiHelperConvert.TwoHexCharsToByte(FullBytes.Substring(10, 2));
                                var waveIds = DuiHelperConvert.ByteToLstInt(FullBytes.Substring(12, 16));
                                var waveIdText = string.Format("{0}_{1}_{2}_{3}", waveIds[0], waveIds[1], waveIds[2], waveIds[3]);
                                var sampleRate = DuiHelperConvert.TwoByteToInt(FullBytes.Substring(28, 4));
                                var wavePointCount = DuiHelperConvert.TwoByteToInt(FullBytes.Substring(32, 4));
                                UserMsg = string.Format("{0}:已发送-Addr:帧字节:{1}-芯片ID:{2}-波形序列号:{3}-WaveID集合:{4}-采样率:{5}-波形点数:{6}", commandtype, frameByteCount, chipId, waveSerialNo, waveIdText, sampleRate, wavePointCount);
                            }

                        }
                    }
                    var addedData = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName", ModuleTypeName, CommandNo, CurrentTime, FullBytes, UserMsg, serverSerialPort);

                    // Nothing is delivered if no handler is attached.
                    HelpAction.OnAfterAddData?.Invoke(addedData);
                }
            }
            catch (Exception exc)
            {

                DuiHelperLog.WriteErrorLog(exc, LogType.System, 1);
            }

        }
    }

}

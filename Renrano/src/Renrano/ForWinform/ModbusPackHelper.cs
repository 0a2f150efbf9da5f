/*
 * Re-frames a Modbus byte frame into fixed 8-byte transport frames, each beginning with a control
 * byte. Pack1 emits a start frame with a 12-bit total length and the first six data bytes. It
 * follows this with continuation frames of up to seven bytes, tagged with a 4-bit sequence number
 * from CreateData0. Pack2 emits a single frame tagged by CreateData1. Short frames end in zero
 * bytes up to eight, and the class holds no state.
 */
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ConstrainedExecution;

namespace Renrano.ForWinform
{
    public class ModbusPackHelper
    {
        public ModbusPackHelper()
        {
        }
        /// <summary>
        /// 拆分为8字节数据帧
        /// </summary>
        /// <param name="modbusData"></param>
        /// <returns></returns>
        public static List<byte[]> Pack1(byte[] modbusData)
        {
            List<byte[]> encapsulatedFrames = EncapsulateModbusData(modbusData);
            return encapsulatedFrames;
        }
        /// <summary>
        /// Data0 Data1 
        /// </summary>
        /// <returns></returns>
        public static List<byte[]> Pack2(byte[] modbusData)
        {
            List<byte[]> frameData = GetFixDatas(modbusData.Length, modbusData);
            for (int i = 0; i < frameData.Count; i++)
            {
                // Debug.WriteLine calls are compiled only in DEBUG builds, so release builds log
                // nothing here.
                Debug.WriteLine($"Frame {i + 1}: {BitConverter.ToString(frameData[i]).Replace("-", " ")}");
            }
            return frameData;
        }
        private static List<byte[]> EncapsulateModbusData(byte[] modbusData)
        {
            var frames = new List<byte[]>();
            int frameSize = 8;

            // 构建Data0帧
            int totalLength = modbusData.Length;
            byte[] data0Frame = new byte[frameSize];
            // Control byte 0x1N, where N is bits 8-11 of the length, followed by the low 8 bits;
            // lengths up to 4095 fit and higher bits are dropped. Example: 9 bytes gives 10 09.
            data0Frame[0] = (byte)(1 << 4 | (totalLength >> 8 & 0x0F));
            data0Frame[1] = (byte)(totalLength & 0xFF);
            // The first six bytes are copied by index, so input shorter than six bytes throws
            // IndexOutOfRangeException.
            data0Frame[2] = modbusData[0];
            data0Frame[3] = modbusData[1];
            data0Frame[4] = modbusData[2];
            data0Frame[5] = modbusData[3];
            data0Frame[6] = modbusData[4];
            data0Frame[7] = modbusData[5];
            frames.Add(data0Frame);

            // 剩余的数据
            int remainingLength = totalLength - 6;
            int frameNumber = 1;
            int dataIndex = 6;

            // 构建后续的Data1帧
            while (remainingLength > 0)
            {
                byte[] frame = new byte[frameSize];
                // Sequence numbers run 1 to 15 and then 0 to 15 again; the reset has to come
                // before CreateData0, which throws for values above 15.
                if (frameNumber > 15)
                {
                    //重新计数
                    frameNumber = 0;
                }
                frame[0] = CreateData0(frameNumber);
                // Each continuation frame holds up to seven data bytes after its control byte;
                // e.g. 20 input bytes give the start frame plus two frames of seven.
                int chunkLength = Math.Min(remainingLength, frameSize - 1);
                Array.Copy(modbusData, dataIndex, frame, 1, chunkLength);
                for (int i = chunkLength + 1; i < frameSize; i++)
                {
                    frame[i] = 0x00; // 填充未使用的字节
                }
                frames.Add(frame);
                dataIndex += chunkLength;
                remainingLength -= chunkLength;
                frameNumber++;
            }
            return frames;
        }
        public static List<byte[]> GetFixDatas(int totalLength, byte[] modbusData)
        {

            var frames = new List<byte[]>();
            int frameSize = 8;
            // 剩余的数据
            int remainingLength = 5;
            int frameNumber = 0;
            int dataIndex = 0;

            // 构建后续的Data1帧
            while (remainingLength > 0)
            {
                byte[] frame = new byte[8];
                frame[0] = CreateData1(frameNumber);
                int chunkLength = Math.Min(remainingLength, frameSize - 1);
                Array.Copy(modbusData, dataIndex, frame, 1, chunkLength);
                for (int i = chunkLength + 1; i < frameSize; i++)
                {
                    frame[i] = 0x00; // 填充未使用的字节
                }
                frames.Add(frame);
                dataIndex += chunkLength;
                remainingLength -= chunkLength;
                frameNumber++;
            }
            return frames;
        }

        public static byte CreateData0(int frameNumber)
        {
            if (frameNumber < 0 || frameNumber > 15)
            {
                throw new ArgumentOutOfRangeException(nameof(frameNumber), "数据帧编号必须在0到15之间");
            }

            // The result is 0x20 | n; e.g. frame 1 gives 0x21, and after the range check the 0x0F
            // mask leaves accepted values unchanged.
            byte data0 = 0b0010_0000; // 数据开始 0010 0000
            byte data2 = (byte)(frameNumber & 0x0F); // 数据帧编号是4位
            return (byte)(data0 | data2);
        }
        public static byte CreateData1(int frameNumber)
        {
            if (frameNumber < 0 || frameNumber > 15)
            {
                throw new ArgumentOutOfRangeException(nameof(frameNumber), "数据帧编号必须在0到15之间");
            }

            // With no flag bits set, the result equals frameNumber, from 0x00 to 0x0F.
            byte data0 = 0b0000_0000; // 数据延续 0000 0000
            byte data2 = (byte)(frameNumber & 0x0F); // 数据帧编号是4位
            return (byte)(data0 | data2);
        }
    }
}

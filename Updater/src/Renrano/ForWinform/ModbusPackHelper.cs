/*
 * Splits a byte buffer into 8-byte frames, each led by a header byte. EncapsulateModbusData builds
 * a first frame carrying a 12-bit length and the first six bytes, then carries the rest in 7-byte
 * chunks whose headers come from CreateData0. GetFixDatas packs five bytes into a single frame
 * whose header comes from CreateData1. Pack1 and Pack2 are the public entry points to these two
 * methods, and Pack prints sample output from both.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrano.ForWinform
{
    public class ModbusPackHelper
    {
        public ModbusPackHelper()
        {
        }

        public static List<byte[]> Pack1(byte[] modbusData, string str = "发送")
        {
            return EncapsulateModbusData(modbusData);
        }
        public static List<byte[]> Pack2(byte[] modbusData)
        {
            return GetFixDatas(modbusData.Length, modbusData);
        }
        /// <summary>
        /// Builds a 1025-byte buffer whose values wrap at 256 and a 5-byte buffer holding 0..4,
        /// packs both, and prints every frame as space-separated hex; the 1025-byte input yields 1
        /// + ceil(1019 / 7) = 147 frames.
        /// </summary>
        private void Pack()
        {
            //1025模拟长度
            byte[] modbusData = Enumerable.Range(0, 1025).Select(i => (byte)i).ToArray();

            // 假设有一个长度为5的数组，每一个对应数值就是0，1，2，3，4
            byte[] modbusData2 = Enumerable.Range(0, 5).Select(i => (byte)i).ToArray();
            List<byte[]> frames2 = GetFixDatas(modbusData2.Length, modbusData2);
            List<byte[]> frames = EncapsulateModbusData(modbusData);

            for (int i = 0; i < frames.Count; i++)
            {
                Console.WriteLine(string.Format("Frame {0}: {1}", (i + 1), BitConverter.ToString(frames[i]).Replace("-", " ")));
            }
            Console.WriteLine(Environment.NewLine);
            Console.WriteLine(Environment.NewLine);
            Console.WriteLine(Environment.NewLine);

            for (int i = 0; i < frames2.Count; i++)
            {
                Console.WriteLine(string.Format("Frame {0}: {1}", (i + 1), BitConverter.ToString(frames2[i]).Replace("-", " ")));
            }
        }
        static List<byte[]> EncapsulateModbusData(byte[] modbusData)
        {
            List<byte[]> frames = new List<byte[]>();
            // A null input or one shorter than six bytes throws inside this try, and the empty
            // catch returns the frames collected so far, which is none, because the first frame is
            // added only after all six reads.
            try
            {
                int frameSize = 8; // 每帧大小为8字节
                int remainingLength = modbusData.Length; // 剩余数据帧的数据总长度
                // The first header byte has 0x1 in its high nibble and bits 8-11 of the total
                // length in its low nibble, and the next byte holds the low 8 bits; bits above 11
                // are masked off. For 1025 (0x401) this gives 0x14, 0x01.
                byte[] firstFrame = new byte[frameSize]; // 第一帧数据
                // 根据Modbus协议，构建第一帧数据
                firstFrame[0] = (byte)(0x10 | ((remainingLength >> 8) & 0x0F));
                firstFrame[1] = (byte)(remainingLength & 0xFF);
                firstFrame[2] = modbusData[0]; // 设备地址 直接传入进来
                firstFrame[3] = modbusData[1]; // 功能码 直接传入进来
                firstFrame[4] = modbusData[2]; // 起始地址-高字节 直接传入进来
                firstFrame[5] = modbusData[3]; // 起始地址-低字节 直接传入进来
                firstFrame[6] = modbusData[4]; // 数据-高字节 直接传入进来
                firstFrame[7] = modbusData[5]; // 数据-低字节 直接传入进来

                frames.Add(firstFrame);

                // The six bytes in the first frame count toward the length, and only the rest goes
                // into numbered frames. For 20 input bytes, 14 remain and become two frames headed
                // 0x21 and 0x22 with 7 bytes each.
                int remainingModbusDataLength = remainingLength - 6; // 可以封装数据的总长度
                int frameNumber = 1; // 数据帧编号初始为1，超过15后从0循环

                int currentIndex = 6; // 更新起始索引位置，跳过已处理的数据
                while (remainingModbusDataLength > 0)
                {
                    byte[] frame = new byte[frameSize];

                    // 帧编号
                    if (frameNumber > 15)
                    {
                        // Numbers run 1..15 and then 0..15 repeatedly, which keeps each value
                        // inside the range CreateData0 accepts, so it does not throw.
                        frameNumber = 0;
                    }
                    frame[0] = CreateData0(frameNumber); // 第一字节为数据帧编号

                    // 计算当前帧数据长度，除第一字节外
                    int currentFrameLength = Math.Min(remainingModbusDataLength, frameSize - 1);

                    // 直接复制发送数据数据
                    Array.Copy(modbusData, currentIndex, frame, 1, currentFrameLength);

                    // 填充剩余部分（以0填充）
                    for (int i = currentFrameLength + 1; i < frameSize; i++)
                    {
                        frame[i] = 0x00;
                    }

                    // The last frame may hold fewer than 7 data bytes, and its unused tail stays
                    // 0x00.
                    frames.Add(frame);

                    currentIndex += currentFrameLength; // 更新起始索引位置
                    remainingModbusDataLength -= currentFrameLength;
                    frameNumber++;
                }
            }
            catch (Exception)
            {

            }
            return frames;
        }
        public static List<byte[]> GetFixDatas(int totalLength, byte[] modbusData)
        {
            List<byte[]> frames = new List<byte[]>();
            try
            {
                int frameSize = 8; // 每帧大小为8字节
                // The copy length is fixed at five, below the 7-byte capacity, so the loop runs
                // once. The frame is CreateData1(0) = 0x00, then bytes 0..4, then two zero bytes,
                // e.g. 00 00 01 02 03 04 00 00 for the sample input. An input shorter than five
                // bytes makes Array.Copy throw, and the catch returns an empty list.
                int remainingLength = 5; // 剩余数据帧的总长度
                int frameNumber = 0; // 数据帧编号初始为0
                int currentIndex = 0; // 当前索引位置
                while (remainingLength > 0)
                {
                    byte[] frame = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
                    frame[0] = CreateData1(frameNumber); // 第一字节为数据帧编号

                    // 计算当前帧数据长度，除第一字节外
                    int currentFrameLength = Math.Min(remainingLength, frameSize - 1);

                    // 直接复制发送数据数据
                    Array.Copy(modbusData, currentIndex, frame, 1, currentFrameLength);

                    // 填充剩余部分（以0填充）
                    for (int i = currentFrameLength + 1; i < frameSize; i++)
                    {
                        frame[i] = 0x00;
                    }

                    frames.Add(frame);

                    currentIndex += currentFrameLength; // 更新起始索引位置
                    remainingLength -= currentFrameLength;
                    frameNumber++;
                }
            }
            catch (Exception)
            {

            }
            return frames;
        }

        /// <summary>
        /// Builds a continuation-frame header by joining 0x20 in the high nibble with the frame
        /// number, so 3 gives 0x23; numbers outside 0..15 throw instead of spilling into the type
        /// bits.
        /// </summary>
        public static byte CreateData0(int frameNumber)
        {
            if (frameNumber < 0 || frameNumber > 15)
            {
                throw new ArgumentOutOfRangeException(nameof(frameNumber), "数据帧编号必须在0到15之间");
            }

            byte dataType = 0x20; // 数据类型为数据帧
            byte frameNumberBits = (byte)(frameNumber & 0x0F); // 低4位为数据帧编号

            return (byte)(dataType | frameNumberBits);
        }
        /// <summary>
        /// Uses the same range check as CreateData0 but with type 0x00, so the header equals the
        /// frame number itself; for example, 0 gives 0x00.
        /// </summary>
        public static byte CreateData1(int frameNumber)
        {
            if (frameNumber < 0 || frameNumber > 15)
            {
                throw new ArgumentOutOfRangeException(nameof(frameNumber), "数据帧编号必须在0到15之间");
            }

            byte dataType = 0x00; // 数据类型为数据帧
            byte frameNumberBits = (byte)(frameNumber & 0x0F); // 低4位为数据帧编号

            return (byte)(dataType | frameNumberBits);
        }
    }
}

// Stand-in for TI's hex conversion tool hex2000.exe, which can't be had here. It does only what
// Selvatec's Out2Hex asks of it and CoffParser reads back:
//
//   hex2000.exe "firmware.out" -a -boot -sci8 -o "name.hex"
//
// It reads the initialized, loaded sections of a COFF2 object file (C28x, little-endian, 16-bit
// words) and writes them as a boot table in hex text, two hex digits a byte, each 16-bit word low
// byte first: key 0x08AA, 8 reserved words, the entry point (high word, then low word), then per
// section its word count, load address (high word, then low word) and words, ending with a word
// count of 0. The output path is taken from the working directory. Exit code 0 on success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Hex2000
{
    public static class Program
    {
        private const ushort CoffVersion2 = 0x00C2;
        private const uint NotLoaded = 0x01 | 0x02 | 0x10 | 0x80; // DSECT, NOLOAD, COPY, BSS

        public static int Main(string[] args)
        {
            string input = null, output = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-o" && i + 1 < args.Length)
                {
                    output = args[++i];
                }
                else if (!args[i].StartsWith("-"))
                {
                    input = args[i];
                }
            }
            if (input == null || output == null)
            {
                Console.Error.WriteLine("usage: hex2000.exe FILE.out -a -boot -sci8 -o FILE.hex");
                return 1;
            }
            try
            {
                List<ushort> table = BootTable(File.ReadAllBytes(input));
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < table.Count; i++)
                {
                    text.AppendFormat("{0:X2} {1:X2}", table[i] & 0xFF, table[i] >> 8);
                    text.Append(i % 8 == 7 ? "\r\n" : " ");
                }
                File.WriteAllText(output, text.ToString(), Encoding.ASCII);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("hex2000: " + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// File header (22 bytes): version, section count, time, symbol table, symbol count,
        /// optional header size, flags, target. The optional header holds the entry point at 16.
        /// Section headers (48 bytes): name, physical (load) address, virtual address, size in
        /// words, raw data offset, ..., flags at 40.
        /// </summary>
        private static List<ushort> BootTable(byte[] coff)
        {
            if (BitConverter.ToUInt16(coff, 0) != CoffVersion2)
            {
                throw new InvalidDataException("not a COFF2 file");
            }
            int sectionCount = BitConverter.ToUInt16(coff, 2);
            int optionalSize = BitConverter.ToUInt16(coff, 16);
            uint entry = optionalSize >= 20 ? BitConverter.ToUInt32(coff, 22 + 16) : 0;

            List<ushort> table = new List<ushort> { 0x08AA, 0, 0, 0, 0, 0, 0, 0, 0 };
            table.Add((ushort)(entry >> 16));
            table.Add((ushort)entry);
            for (int s = 0; s < sectionCount; s++)
            {
                int header = 22 + optionalSize + s * 48;
                uint address = BitConverter.ToUInt32(coff, header + 8);
                int size = (int)BitConverter.ToUInt32(coff, header + 16);
                int data = (int)BitConverter.ToUInt32(coff, header + 20);
                uint flags = BitConverter.ToUInt32(coff, header + 40);
                if (size == 0 || data == 0 || (flags & NotLoaded) != 0)
                {
                    continue;
                }
                // A block's word count is 16 bits: a longer section goes out in several blocks.
                for (int done = 0; done < size; done += 0xFFFF)
                {
                    int count = Math.Min(0xFFFF, size - done);
                    uint at = address + (uint)done;
                    table.Add((ushort)count);
                    table.Add((ushort)(at >> 16));
                    table.Add((ushort)at);
                    for (int w = 0; w < count; w++)
                    {
                        table.Add(BitConverter.ToUInt16(coff, data + (done + w) * 2));
                    }
                }
            }
            table.Add(0);
            return table;
        }
    }
}

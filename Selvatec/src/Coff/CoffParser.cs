/*
 * Turns a compiled .out file into a Coffile. Out2Hex first converts the .out file to a hex text
 * file, which is then read back as an entry point and a chain of sections. ReadNextByte turns two
 * hex digits into one byte, and ReadNextWord and ReadNextDword combine those bytes into larger
 * values. A negative return anywhere means the input ran out, and the callers turn that into null.
 */
namespace Selvatec.Coff
{
	using System;
	using System.IO;

	public class CoffParser
	{
		private Stream stream;
		/// <summary>
		/// Scratch buffers are shared by all reads, so one parser must not be used from two threads
		/// at once.
		/// </summary>
		private char[] chrArray = new char[2];
		private byte[] bytArray = new byte[4];

		private CoffParser(Stream stream)
		{
			this.stream = stream;
		}

		private static CoffParser Open(Stream stream)
		{
			return new CoffParser(stream);
		}

		private static CoffParser Open(string filename)
		{
			return Open(new FileStream(filename, FileMode.Open, FileAccess.Read));
		}

		private void Close()
		{
			if (this.stream != null)
			{
				this.stream.Close();
				this.stream = null;
			}
		}

		/// <summary>
		/// A missing file, any failure, or a name that does not end in .out (in any letter case)
		/// gives null.
		/// </summary>
		public static Coffile GetCoffile(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return null;
			}

			try
			{
				if (fileName.EndsWith(".out", true, null))
				{
					string hexfile = null;
					hexfile = Out2Hex.Convert(fileName);

					if (string.IsNullOrEmpty(hexfile))
					{
						return null;
					}

					CoffParser parser = Open(hexfile);

					try
					{
						long entryPoint = parser.ReadEntryPoint();

						if (entryPoint < 0)
						{
							return null;
						}

						var file = new Coffile((uint)entryPoint);

						// Sections are read until one has size zero; that section is the
						// terminator, and it is added to the file as well.
						while (true)
						{
							CoffSection section = parser.ReadNextSection();

							if (section == null)
							{
								return null;
							}

							file.AddSection(section);

							if (section.Size == 0)
							{
								break;
							}
						}

						return file;
					}
					finally
					{
						// Runs on every exit, so the temporary hex file is deleted even when
						// parsing fails.
						parser.Close();

						if (!string.IsNullOrEmpty(hexfile) && File.Exists(hexfile))
						{
							File.Delete(hexfile);
						}
					}
				}

				if (fileName.EndsWith(".bin", true, null))
				{
					return null;
				}

				return null;
			}
			catch
			{
				return null;
			}
		}

		private long ReadEntryPoint()
		{
			for (int i = 0; i < 18; ++i)
			{
				var address = ReadNextByte(stream);
				if (address < 0)
				{
					return -1;
				}
			}

			return ReadNextDword(stream);
		}

		private CoffSection ReadNextSection()
		{
			var size = ReadNextWord(stream);

			if (size < 0)
			{
				return null;
			}

			// A zero size marks the end of the table and has no address after it.
			if (size == 0)
			{
				return new CoffSection(0, 0);
			}
			else
			{
				long address = ReadNextDword(stream);

				if (address < 0)
				{
					return null;
				}

				var section = new CoffSection((ushort)size, (uint)address);

				for (int i = 0; i < size; ++i)
				{
					int code = ReadNextWord(stream);

					if (code < 0)
					{
						return null;
					}

					section.WriteWord((ushort)code);
				}

				return section;
			}
		}

		private long ReadNextDword(Stream stream)
		{
			for (int i = 0; i < 4; ++i)
			{
				int value = ReadNextByte(stream);

				if (value < 0)
				{
					return -1;
				}

				this.bytArray[i] = (byte)value;
			}

			// The value comes in as two little-endian words, high word first, so 34 12 78 56 gives
			// 0x12345678; the long mask keeps results of 0x80000000 and up positive.
			return ((this.bytArray[0] & 0xff) << 16 | (this.bytArray[1] & 0xff) << 24 | this.bytArray[2] & 0xff | (this.bytArray[3] & 0xff) << 8) & 0xFFFFFFFFL;
		}

		private int ReadNextWord()
		{
			return this.ReadNextWord(stream);
		}

		private int ReadNextWord(Stream stream)
		{
			for (int i = 0; i < 2; ++i)
			{
				int value = this.ReadNextByte(stream);

				if (value < 0)
				{
					return -1;
				}

				this.bytArray[i] = (byte)value;
			}

			return (this.bytArray[0] & 0xff | (this.bytArray[1] & 0xff) << 8) & 0xffff;
		}

		private int ReadNextByte()
		{
			return this.ReadNextByte(stream);
		}

		private int ReadNextByte(Stream stream)
		{
			int count = 0;

			// Skips any character that is not an ASCII letter or digit, such as a space or line
			// break, and parses the two kept characters as hex, so "1F" gives 31.
			while (count < 2)
			{
				int b = stream.ReadByte();
				if (b < 0)
				{
					return -1;
				}

				if ((b >= 48 && b <= 57) || (b >= 65 && b <= 90) || (b >= 97 && b <= 122))
				{
					chrArray[count] = (char)b;
					++count;
				}
			}

			return byte.Parse(new string(chrArray), System.Globalization.NumberStyles.HexNumber);
		}
	}
}

/*
 * Holds one section's start address and a fixed-size buffer of 16-bit words that WriteWord fills
 * in order.
 */
namespace Selvatec.Coff
{
	public class CoffSection
	{
		private ushort size;
		private uint startAddress;
		private ushort[] contents;
		private int offset;

		public CoffSection(ushort size, uint startAddress)
		{
			this.size = size;
			this.startAddress = startAddress;
			this.contents = new ushort[size];
			this.offset = 0;
		}

		public ushort Size
		{
			get
			{
				return this.size;
			}
		}

		public uint StartAddress
		{
			get
			{
				return this.startAddress;
			}
		}

		public ushort[] Contents
		{
			get
			{
				return this.contents;
			}
		}

		/// <summary>
		/// Returns false once the buffer already holds Size words.
		/// </summary>
		public bool WriteWord(ushort value)
		{
			if (this.offset >= this.contents.Length)
			{
				return false;
			}

			this.contents[this.offset++] = value;
			return true;
		}

		public int GetBlockCount(int blockWordSize)
		{
			// Rounds up, so 10 words in blocks of 4 give 2 + 1 = 3; a block size of zero throws.
			int blockCount = (this.size / blockWordSize) +
				((this.size % blockWordSize) > 0 ? 1 : 0);

			return blockCount;
		}
	}
}

/*
 * Holds an entry point and the sections in the order they were added; Sections returns the live
 * list, not a copy.
 */
namespace Selvatec.Coff
{
	using System.Collections.Generic;

	public class Coffile
	{
		private uint entryPoint;
		private List<CoffSection> sections;

		public Coffile(uint entryPoint)
		{
			this.entryPoint = entryPoint;
			this.sections = new List<CoffSection>();
		}

		public uint EntryPoint
		{
			get
			{
				return this.entryPoint;
			}
		}

		public List<CoffSection> Sections
		{
			get
			{
				return this.sections;
			}
		}

		public void AddSection(CoffSection sec)
		{
			this.sections.Add(sec);
		}

		public int GetBlockCount(int blockWordSize)
		{
			int blockCount = 0;

			// Sums each section's rounded-up count, so sizes 10 and 4 in blocks of 4 give 3 + 1 =
			// 4.
			foreach (CoffSection sec in this.sections)
			{
				blockCount += sec.GetBlockCount(blockWordSize);
			}

			return blockCount;
		}
	}
}

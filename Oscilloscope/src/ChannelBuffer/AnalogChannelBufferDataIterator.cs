/*
 * Walks a filled sample array for the curve generator and thins the resulting pixels. Next and
 * PeekNext skip entries whose IsValid is false and give each valid sample the time start plus
 * index times interval. SetNewPoint collects points that fall in the same whole-pixel column. When
 * a new column starts, it returns the previous column reduced to its lowest and highest Y in
 * arrival order, and GetPoint flushes the last column. Initialize must run before either pass, and
 * it resets both.
 */
using System.Drawing;

namespace Oscilloscope.ChannelBuffer
{
	internal class AnalogChannelBufferDataIterator : IChannelBufferDataIterator
	{
		//使用的变量定义

		//数据项指派辅助变量定义
		private PointF? pMin = null;
		private PointF? pMax = null;
		private int? xLoc = null;

		//迭代器相关变量定义
		private int iteratorNextIndex;
		/// <summary>
		/// Advances with the index over invalid entries too, which keeps each sample's time equal
		/// to the start time plus index times interval.
		/// </summary>
		private double iteratorNextTime;
		private double iteratorTimeInterval;
		private int dataBufferValidCount;
		private ChannelBufferData[] dataBuffer;

		//点指派相关变量定义
		//记录当前列中点，数组中索引（非下标），记录此列中所有数据的点数
		//pMin为当前列的数据最低点；pMax为当前列的数据最高点；pointCountOfSameXloc记录此列的数据点数
		private int pMinIndex;
		private int pMaxIndex;
		private int pointCountOfSameXloc;

		public void Initialize(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime, double timeInterval, int bitIndex)
		{
			//迭代器相关变量
			this.iteratorNextIndex = 0;
			this.iteratorNextTime = dataBufferStartTime;
			this.iteratorTimeInterval = timeInterval;
			this.dataBufferValidCount = dataBufferValidCount;
			this.dataBuffer = dataBuffer;
			//数据项指派辅助变量
			this.pointCountOfSameXloc = 0;
			this.xLoc = null;
			this.pMin = null;
			this.pMinIndex = 0;
			this.pMax = null;
			this.pMaxIndex = 0;
		}

		/// <summary>
		/// Returns the first valid sample at or after the cursor and moves the cursor past it. When
		/// none is left it returns false and leaves value and time unchanged.
		/// </summary>
		public bool Next(ref double value, ref double time)
		{
			while (iteratorNextIndex < dataBufferValidCount)
			{
				if (dataBuffer[iteratorNextIndex].IsValid)
				{
					value = dataBuffer[iteratorNextIndex].Data;
					time = iteratorNextTime;
					iteratorNextIndex++;
					iteratorNextTime += iteratorTimeInterval;
					return true;
				}
				iteratorNextIndex++;
				iteratorNextTime += iteratorTimeInterval;
			}
			return false;
		}

		/// <summary>
		/// Runs the same search as Next without moving the cursor.
		/// </summary>
		public bool PeekNext(ref double value, ref double time)
		{
			double peekNextTime = iteratorNextTime;
			for (int i = iteratorNextIndex; i < dataBufferValidCount; i++)
			{
				if (dataBuffer[i].IsValid)
				{
					value = dataBuffer[i].Data;
					time = peekNextTime;
					return true;
				}
				peekNextTime += iteratorTimeInterval;
			}
			return false;
		}

		/// <summary>
		/// Columns are keyed by x truncated to int, so 3.2 and 3.9 share column 3. Take points
		/// (3.2,10), (3.7,40) and (3.9,5), then (4.1,20). The lowest Y is 5 at position 2 and the
		/// highest is 40 at position 1, so the call for (4.1,20) returns (3.7,40) then (3.9,5),
		/// keeping arrival order. Equal Y values keep the earlier point.
		/// </summary>
		public PointF[] SetNewPoint(float x, float y)
		{
			PointF[] pointsInSameXloc = null;
			// xLoc starts null, so the first point after Initialize or GetPoint always opens a
			// column and returns null.
			if (!(this.xLoc == (int)x))
			{
				//将已有的同列点信息输出
				if (pointCountOfSameXloc > 0)
				{
					// A column whose first point stayed both lowest and highest yields a single
					// point.
					if (pMinIndex == pMaxIndex)
					{
						pointsInSameXloc = new PointF[] { new PointF(pMin.Value.X, pMin.Value.Y) };
					}
					else if (pMinIndex < pMaxIndex)
					{
						pointsInSameXloc = new PointF[] { new PointF(pMin.Value.X, pMin.Value.Y), new PointF(pMax.Value.X, pMax.Value.Y) };
					}
					else
					{
						pointsInSameXloc = new PointF[] { new PointF(pMax.Value.X, pMax.Value.Y), new PointF(pMin.Value.X, pMin.Value.Y) };
					}
				}
				//记录下一列的值
				pointCountOfSameXloc = 0;
				xLoc = (int)x;
				pMin = new PointF(x, y);
				pMinIndex = pointCountOfSameXloc;
				pMax = new PointF(x, y);
				pMaxIndex = pointCountOfSameXloc;
				pointCountOfSameXloc++;
			}
			else
			{
				//检查是否需要更新本列的最大值和最小值
				if (y > pMax.Value.Y)
				{
					pMax = new PointF(x, y);
					pMaxIndex = pointCountOfSameXloc;
				}
				if (y < pMin.Value.Y)
				{
					pMin = new PointF(x, y);
					pMinIndex = pointCountOfSameXloc;
				}
				pointCountOfSameXloc++;
			}
			return pointsInSameXloc;
		}


		/// <summary>
		/// Flushes the pending column the same way and clears the column state; it returns null
		/// when nothing is pending.
		/// </summary>
		public PointF[] GetPoint()
		{
			PointF[] pointsInSameXloc = null;
			if (pointCountOfSameXloc > 0)
			{
				if (pMinIndex == pMaxIndex)
				{
					pointsInSameXloc = new PointF[] { new PointF(pMin.Value.X, pMin.Value.Y) };
				}
				else if (pMinIndex < pMaxIndex)
				{
					pointsInSameXloc = new PointF[] { new PointF(pMin.Value.X, pMin.Value.Y), new PointF(pMax.Value.X, pMax.Value.Y) };
				}
				else
				{
					pointsInSameXloc = new PointF[] { new PointF(pMax.Value.X, pMax.Value.Y), new PointF(pMin.Value.X, pMin.Value.Y) };
				}
			}
			pointCountOfSameXloc = 0;
			xLoc = null;
			pMin = null;
			pMinIndex = 0;
			pMax = null;
			pMaxIndex = 0;
			return pointsInSameXloc;
		}
	}
}

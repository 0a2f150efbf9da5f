/*
 * Holds one oscilloscope channel's display settings (time window, time and value scale grades,
 * canvas size, baseline offset, line colour and width, bit mask) and turns the samples of the
 * matching channel buffer into drawing and pointer readouts. On each use the buffer is looked up
 * by channel number through the screen's channel buffer manager. A redraw first calls
 * PrepareDataOfCurve, which copies the window's samples into a reusable array, and then
 * PreparePointOfCurve, which hands that array to the curve generator. DrawCurve and DrawVPosArrow
 * then paint what the generator built. GetDataFromChannelBuffer reads the same array to find the
 * value under the mouse.
 */
using System;
using System.Drawing;
using Oscilloscope.Screen;
using Oscilloscope.Adjust;
using Oscilloscope.Curve;
using System.Windows.Forms;
using Oscilloscope.Util;
using Oscilloscope.ChannelBuffer;

namespace Oscilloscope.Channel
{
	internal class Channel : IChannel
	{
		/// <summary>
		/// When a fetch needs more room, the sample array grows in steps of 5000 entries. It
		/// shrinks by 1000 entries once 10 fetches since the last resize have each left more than
		/// 1000 entries unused.
		/// </summary>
		private static readonly int DATA_BUFFER_INC_STEP = 5000;
		private static readonly int DATA_BUFFER_DEC_STEP = 1000;
		private static readonly int BUFFER_SIZE_ADJUST_THRESHOLD = 10;
		protected double startTime;
		private double endTime;
		protected int timePerCellGrade;
		protected int valuePerCellGrade;
		protected Rectangle canvasSize;
		protected double baseLineValue;
		private Color lineColor;
		private float lineWidth;
		private int channelSN;
		private ushort bitMask;
		/// <summary>
		/// Time of the first entry in dataBuffer, written by the channel buffer's GetData; entry i
		/// lies at this time plus i times the buffer's time interval.
		/// </summary>
		protected double dataBufferStartTime;
		/// <summary>
		/// Number of leading entries of dataBuffer filled by the last fetch; entries past it are
		/// left over from earlier fetches, and the array may be much longer.
		/// </summary>
		protected int dataBufferValidCount;
		protected ChannelBufferData[] dataBuffer;
		/// <summary>
		/// Counts underused fetches since the array was last grown or shrunk. A fetch that fills
		/// the array does not reset it, so the counted fetches need not be consecutive.
		/// </summary>
		private int dataCountLessThanBufferCapcityCount;
		private ICurveGenerator curveGenerator;

		private IOscilloscopeScreen oscs;

		public Channel(int channelSN, IOscilloscopeScreen oscs)
		{
			if (oscs == null)
			{
				throw new ArgumentNullException("oscs");
			}

			this.channelSN = channelSN;
			this.oscs = oscs;
			this.startTime = 0.0;
			this.endTime = 0.0;
			this.timePerCellGrade = 0;
			this.canvasSize = new Rectangle(0, 0, 0, 0);
			this.valuePerCellGrade = 0;
			this.baseLineValue = 0.0;
			this.lineColor = Color.White;
			this.lineWidth = 1;
			this.bitMask = 65535;
			this.dataBufferStartTime = 0.0;
			this.dataBufferValidCount = 0;
			this.dataBuffer = null;
			// The generator is given this channel; RefreshChannelBuffer disposes it and builds a
			// new one the same way.
			this.curveGenerator = CurveGeneratorFactory.CurveGenerator(this);
		}

		public IOscilloscopeScreen GetOscilloscopeScreen()
		{
			return this.oscs;
		}

		public int GetChannelSN()
		{
			return this.channelSN;
		}

		/// <summary>
		/// Each curve keeps one point array and a list of segments that index into it by StartIndex
		/// and PointCount. Every segment is drawn as a chain of lines between consecutive points,
		/// and segments are never joined to each other, so gaps between them stay open. For
		/// example, a segment with StartIndex 10 and PointCount 3 draws lines from 10 to 11 and
		/// from 11 to 12.
		/// </summary>
		public void DrawCurve(Graphics g)
		{

			Curve.Curve[] curves = this.curveGenerator.GetCurves();

			if (curves == null || curves.Length == 0)
			{
				return;
			}

			Pen pen = new Pen(this.lineColor, this.lineWidth);
			// 绘图API不会轻易抛例外，暂时略过例外处理
			for (int i = 0; i < curves.Length; i++)
			{
				if (curves[i] != null &&
					curves[i].CurveSegments != null &&
					curves[i].CurveSegmentCount >= 1 &&
					curves[i].CurvePoints != null)
				{
					for (int j = 0; j < curves[i].CurveSegmentCount; j++)
					{
						// A single point cannot form a line, so one-point segments draw nothing.
						if (curves[i].CurveSegments[j].PointCount >= 2)
						{
							for (int k = 0; k < curves[i].CurveSegments[j].PointCount - 1; k++)
							{
								g.DrawLine(pen,
									curves[i].CurvePoints[curves[i].CurveSegments[j].StartIndex + k],
									curves[i].CurvePoints[curves[i].CurveSegments[j].StartIndex + k + 1]);
							}
						}
					}
				}
			}
			pen.Dispose();
		}

		/// <summary>
		/// For each vertical position indicator from the generator, draws an 8 by 8 arrow at the
		/// right edge and the indicator text at the left edge, both in the channel colour. An
		/// indicator above the canvas is pinned 6 pixels below the top with a north arrow, and one
		/// below it is pinned 6 pixels above the bottom with a south arrow; a Y of -20, for
		/// example, is drawn at 6. Inside the canvas the arrow points east.
		/// </summary>
		public void DrawVPosArrow(Graphics g, int canvasWidth, int canvasHeight, Font font)
		{
			// 绘制垂直位置指示
			Curve.CurveVerPosIndicator[] cvpis = this.curveGenerator.GetCurveVerPosIndicators();
			if (cvpis == null || cvpis.Length == 0)
			{
				return;
			}

			/*这个函数只管调用绘图函数，可以不处理例外，让上层函数处理*/
			SolidBrush brush = new SolidBrush(this.GetColor());
			float waveStartLocX = canvasWidth-8;
			for (int i = 0; i < cvpis.Length;i++)
			{
				if (cvpis[i] != null)
				{
					float mappedPosY = cvpis[i].YLocInCanvas;
					Cursor arrow = null;
					if (mappedPosY < 0)
					{
						mappedPosY = 6;
						arrow = Cursors.PanNorth;
					}
					else if (mappedPosY > canvasHeight)
					{
						mappedPosY = canvasHeight - 6;
						arrow = Cursors.PanSouth;
					}
					else
					{
						arrow = Cursors.PanEast;
					}
					// The arrow box is centred vertically on the position, reaching 4 pixels above
					// and below it.
					InternalUtils.DrawArrow(g, new RectangleF(waveStartLocX, mappedPosY-4, 8, 8), arrow, brush);
					//对波形备注文字进行绘制
					g.DrawString(cvpis[i].Text, font, brush, 0, mappedPosY - 6);

				}

			}
			brush.Dispose();
		}


		/// <summary>
		/// Both times must be non-negative, and the start must not exceed the end; an empty span
		/// with equal times is accepted.
		/// </summary>
		public void SetTimeSpan(double startTime, double endTime)
		{
			if (startTime < 0 || endTime < 0 || startTime > endTime)
			{
				throw new ArgumentOutOfRangeException();
			}

			this.startTime = startTime;
			this.endTime = endTime;
		}

		public void GetTimeSpan(out double startTime, out double endTime)
		{
			startTime = this.startTime;
			endTime = this.endTime;
		}

		/// <summary>
		/// The grade is an index into TimePerCellAdjustGrade and must be less than its grade count.
		/// </summary>
		public void SetTimePerCellGrade(int timePerCellGrade)
		{
			if (timePerCellGrade >= TimePerCellAdjustGrade.Instance.GradeCount)
			{
				throw new Exception.NotSupportGradeException();
			}
			this.timePerCellGrade = timePerCellGrade;
		}

		public int GetTimePerCellGrade()
		{
			return this.timePerCellGrade;
		}

		/// <summary>
		/// Only the width and height are stored; the origin stays at 0,0, which is also what
		/// GetCanvasSize returns.
		/// </summary>
		public void SetCanvasSize(int width, int height)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			this.canvasSize.Width = width;
			this.canvasSize.Height = height;
		}

		public Rectangle GetCanvasSize()
		{
			return new Rectangle(0, 0, this.canvasSize.Width, this.canvasSize.Height);
		}

		public void SetValuePerCellGrade(int valuePerCellGrade)
		{
			if (valuePerCellGrade >= ValuePerCellAdjustGrade.Instance.GradeCount)
			{
				throw new Exception.NotSupportGradeException();
			}
			//同步调整基线位置
			float posOfBaseline = (float)(this.baseLineValue / (ValuePerCellAdjustGrade.Instance.GetValueOfGrade(this.valuePerCellGrade) * 8));
			// The baseline keeps the same offset, as a share of the canvas height, when the scale
			// grade changes. For example, a baseline of 2 and a full range of 8 give a quarter of
			// the height; at a range of 16 that becomes a baseline of 4, at any canvas height.
			this.baseLineValue = posOfBaseline * (ValuePerCellAdjustGrade.Instance.GetValueOfGrade(valuePerCellGrade) * 8);
			// The new grade is stored only after the baseline has been rescaled, because the line
			// above reads the old grade.
			this.valuePerCellGrade = valuePerCellGrade;
		}

		public int GetValuePerCellGrade()
		{
			return this.valuePerCellGrade;
		}

		public void SetBaseLineValue(double value)
		{
			this.baseLineValue = value;
		}

		public double GetBaseLineValue()
		{
			return this.baseLineValue;
		}
		/// <summary>
		/// Converts the baseline value to a canvas Y: the canvas centre minus the height times the
		/// baseline's share of the full range (eight cells of the current value grade). With height
		/// 400, value per cell 1 and baseline 2, the range is 8 and the result is 200 - 400 × 0.25
		/// = 100. Positive baselines lie above the centre because Y grows downward.
		/// </summary>
		public float GetBaseLinePos()
		{
			int heightOfCanvas = this.GetCanvasSize().Height;
			float positionOfCanvasY = heightOfCanvas / 2f;
			return (float)(positionOfCanvasY - heightOfCanvas * (this.GetBaseLineValue() / (ValuePerCellAdjustGrade.Instance.GetValueOfGrade(this.GetValuePerCellGrade()) * 8)));
		}

		/// <summary>
		/// Each of the movingTimes steps adds one step of the current value grade when the baseline
		/// is an exact multiple of that step. Otherwise the baseline is replaced by the result of
		/// InternalUtils.GetIntegralMultipleOfStepBaseValueOf instead of moving a full step. A
		/// count of zero leaves the baseline unchanged, and a negative count throws.
		/// </summary>
		public void MoveWaveUp(int movingTimes)
		{
			if (movingTimes < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			for (int i = 0; i < movingTimes; i++)
			{
				if (this.baseLineValue >= 0)
				{
					//baseLineValue在value=0的上方
					//检查刚好能被整除
					if (InternalUtils.IsXbeDivByYwithNoRemainder(this.baseLineValue, ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade)))
					{
						baseLineValue += ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade);
					}
					else //baseLineValue不能被整除
					{
						baseLineValue = InternalUtils.GetIntegralMultipleOfStepBaseValueOf(baseLineValue, ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade), true);
					}

				}
				else
				{
					//baseLineValue在value=0的下方
					//检查刚好能被整除
					if (InternalUtils.IsXbeDivByYwithNoRemainder(this.baseLineValue, ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade)))
					{
						baseLineValue += ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade);
					}
					else //baseLineValue不能被整除
					{
						// For a negative baseline the helper receives the magnitude and its result
						// is negated, so the flag passed is the opposite of the one used for a
						// positive baseline moving the same way.
						baseLineValue = -InternalUtils.GetIntegralMultipleOfStepBaseValueOf(Math.Abs(baseLineValue), ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade), false);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors MoveWaveUp: exact multiples drop by one step, and other values go through the
		/// same helper with the flags swapped.
		/// </summary>
		public void MoveWaveDown(int movingTimes)
		{
			if (movingTimes < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			for (int i = 0; i < movingTimes; i++)
			{
				if (this.baseLineValue >= 0)
				{
					//baseLineValue在value=0的上方
					//检查刚好能被整除
					if (InternalUtils.IsXbeDivByYwithNoRemainder(this.baseLineValue, ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade)))
					{
						baseLineValue -= ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade);
					}
					else //baseLineValue不能被整除
					{
						baseLineValue = InternalUtils.GetIntegralMultipleOfStepBaseValueOf(baseLineValue, ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade), false);
					}

				}
				else
				{
					//baseLineValue在value=0的下方
					//检查刚好能被整除
					if (InternalUtils.IsXbeDivByYwithNoRemainder(this.baseLineValue, ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade)))
					{
						baseLineValue -= ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade);
					}
					else //baseLineValue不能被整除
					{
						baseLineValue = -InternalUtils.GetIntegralMultipleOfStepBaseValueOf(Math.Abs(baseLineValue), ValuePerCellAdjustGrade.Instance.GetStepOfGrade(this.valuePerCellGrade), true);
					}
				}
			}
		}

		/// <summary>
		/// Disposes the current curve generator before creating a replacement for this channel, so
		/// nothing built from earlier data carries over.
		/// </summary>
		public void RefreshChannelBuffer()
		{
			//刷新曲线数据缓冲
			if (this.curveGenerator != null)
			{
				this.curveGenerator.Dispose();
			}
			this.curveGenerator = CurveGeneratorFactory.CurveGenerator(this);
		}

		/// <summary>
		/// Asks the manager on every call; the channel keeps no buffer reference of its own.
		/// </summary>
		public IChannelBuffer GetChannelBuffer()
		{
			return this.oscs.GetChannelBufferManager().GetChannelBuffer(channelSN);
		}

		public void SetColor(Color color)
		{
			this.lineColor = color;
		}

		public Color GetColor()
		{
			return this.lineColor;
		}

		public void SetLineWidth(float lineWidth)
		{
			if (lineWidth <= 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			this.lineWidth = lineWidth;
		}

		public void SetBitMask(ushort bitMask)
		{
			this.bitMask = bitMask;
		}

		public ushort GetBitMask()
		{
			return this.bitMask;
		}

		/// <summary>
		/// Copies the samples of the current time span from the channel buffer into dataBuffer from
		/// index 0, recording the start time and the valid count. The count is queried first so the
		/// array can be grown before GetData writes into it. Afterwards the count goes to
		/// PreviousDataCount, so an array that stays oversized is trimmed.
		/// </summary>
		public void PrepareDataOfCurve()
		{
			int dataCount = oscs.GetChannelBufferManager().GetChannelBuffer(this.channelSN).GetDataCount(this.startTime, this.endTime);
			// With no samples the valid count is zeroed, but the array is kept and the shrink
			// counter is not advanced.
			if (dataCount <= 0)
			{
				this.dataBufferValidCount = 0;
				return;
			}
			//缓冲开辟足够大
			EnsureDataBufferCapcity(dataCount);
			//获取更多符合条件的缓冲数据
			this.dataBufferValidCount = oscs.GetChannelBufferManager().GetChannelBuffer(this.channelSN).GetData
				(this.startTime,
				this.endTime,
				this.dataBuffer,
				0,
				ref this.dataBufferStartTime);
			//判断缓冲数据量是否充足
			PreviousDataCount(this.dataBufferValidCount);
		}

		public void PreparePointOfCurve()
		{
			// Passes the valid count along with the array, so the generator knows how many leading
			// entries come from the last fetch.
			this.curveGenerator.PrepareCurve(dataBuffer, dataBufferValidCount, dataBufferStartTime);
		}

		/// <summary>
		/// Hit-tests the mouse against the analog curve. It finds the sample index under the mouse
		/// time, locates the nearest valid samples at or before it and after it, maps each
		/// candidate to canvas pixels, and accepts it if the mouse lies within 3 pixels. The sample
		/// nearer in time is tried first, then the linear interpolation between the two samples at
		/// the mouse time. On success, data gets the value and isInterpolation says which kind it
		/// is; on failure both are left as passed.
		/// </summary>
		public bool GetDataFromChannelBuffer(double mouseMoment, Point mousePoint, ref double data, ref bool isInterpolation)
		{
			//如果没有获取数据，直接返回
			if (this.dataBuffer == null)
			{
				return false;
			}
			//通道缓冲是数字信号则也直接返回
			if (oscs.GetChannelBufferManager().GetChannelBuffer(this.channelSN).GetSignalType() == SignalType.DigitalSingle ||
				oscs.GetChannelBufferManager().GetChannelBuffer(this.channelSN).GetSignalType() == SignalType.DigitalMultiple)
			{
				return false;
			}
			//计算鼠标位置下，通道缓冲相邻两个数据项
			double timeInterval = oscs.GetChannelBufferManager().GetChannelBuffer(this.channelSN).GetTimeInterval();
			double xOffset = mouseMoment - this.dataBufferStartTime;
			// The index is the floor of offset over interval: start 1.0, interval 0.01 and mouse
			// time 1.037 give index 3. Mouse times before the start give a negative index, which
			// is rejected below.
			int derivedIndex = Convert.ToInt32(Math.Floor(xOffset / timeInterval));
			//判断缓冲数据是否满足
			if (derivedIndex >= this.dataBufferValidCount || derivedIndex < 0)
			{
				return false;
			}

			//鼠标附近点信息
			bool isMovingAscendPointValid = false;
			bool isMovingDescendPointValid = false;
			double movingAscendPointTime = 0.0;
			double movingDescendPointTime = 0.0;
			double movingAscendPointValue = 0.0;
			double movingDescendPointValue = 0.0;
			float movingAscendPointX = 0.0f;
			float movingAscendPointY = 0.0f;
			float movingDescendPointX = 0.0f;
			float movingDescendPointY = 0.0f;
			//其他需要辅助的信息
			double range = Oscilloscope.Adjust.ValuePerCellAdjustGrade.Instance.GetValueOfGrade(this.valuePerCellGrade) * 8;
			float referenceBasePositionInPixel = (float)(this.canvasSize.Height * (this.oscs.GetChannelBufferManager().GetChannelBuffer(this.channelSN).GetReferenceValue() / range));
			float baseLinePositionInPixel = (float)((this.canvasSize.Height / 2f) - (this.canvasSize.Height * (this.baseLineValue / range)));
			double timeLength = Oscilloscope.Adjust.TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timePerCellGrade) * 10;
			//鼠标显示位置处，数据的 time 和 value 以及换算到画布上的 X 和 Y 坐标
			for (int i = derivedIndex; i >= 0; i--)
			{
				if (this.dataBuffer[i].IsValid)
				{
					isMovingAscendPointValid = true;
					movingAscendPointTime = this.dataBufferStartTime + i * timeInterval;
					movingAscendPointValue = this.dataBuffer[i].Data;
					movingAscendPointX = (float)(this.canvasSize.Width * ((movingAscendPointTime - this.startTime) / timeLength));
					// With height 400, range 8, reference 0 and baseline 0, the baseline sits at
					// 200, and a value of 2 lands at Y = 0 - 100 + 200 = 100.
					movingAscendPointY = (float)(referenceBasePositionInPixel - this.canvasSize.Height * (movingAscendPointValue / range) + baseLinePositionInPixel);
					break;
				}
			}
			// The search starts after derivedIndex, so the two searches never return the same
			// sample.
			for (int i = derivedIndex + 1; i < this.dataBufferValidCount; i++)
			{
				if (this.dataBuffer[i].IsValid)
				{
					isMovingDescendPointValid = true;
					movingDescendPointTime = this.dataBufferStartTime + i * timeInterval;
					movingDescendPointValue = this.dataBuffer[i].Data;
					movingDescendPointX = (float)(this.canvasSize.Width * ((movingDescendPointTime - this.startTime) / timeLength));
					movingDescendPointY = (float)(referenceBasePositionInPixel - this.canvasSize.Height * (movingDescendPointValue / range) + baseLinePositionInPixel);
					break;
				}
			}

			//判断鼠标指针是否在曲线的点上，在取整数的范围目测是比较接近的
			if (isMovingAscendPointValid && isMovingDescendPointValid)
			{
				if (Math.Abs(mouseMoment - movingAscendPointTime) <= Math.Abs(mouseMoment - movingDescendPointTime))
				{
					if (InternalUtils.GetNormalizedRectangle(movingAscendPointX - 3, movingAscendPointY - 3, movingAscendPointX + 3, movingAscendPointY + 3).Contains(mousePoint.X, mousePoint.Y))
					{
						data = movingAscendPointValue;
						isInterpolation = false;
						return true;
					}
				}
				else
				{
					if (InternalUtils.GetNormalizedRectangle(movingDescendPointX - 3, movingDescendPointY - 3, movingDescendPointX + 3, movingDescendPointY + 3).Contains(mousePoint.X, mousePoint.Y))
					{
						data = movingDescendPointValue;
						isInterpolation = false;
						return true;
					}
				}
				//鼠标是否指在两点插值
				double value;
				// Guards the division below against a zero time difference.
				if (movingAscendPointTime == movingDescendPointTime)
				{
					value = movingAscendPointValue;
				}
				else
				{
					// Samples of 2 at 1.03 and 4 at 1.04 with mouse time 1.037 give 0.7 × 2 + 2 =
					// 3.4.
					value = (mouseMoment - movingAscendPointTime) / (movingDescendPointTime - movingAscendPointTime) * (movingDescendPointValue - movingAscendPointValue) + movingAscendPointValue;
				}
				float pointX = (float)(this.canvasSize.Width * ((mouseMoment - this.startTime) / timeLength));
				float pointY = (float)(referenceBasePositionInPixel - this.canvasSize.Height * (value / range) + baseLinePositionInPixel);
				if (InternalUtils.GetNormalizedRectangle(pointX - 3, pointY - 3, pointX + 3, pointY + 3).Contains(mousePoint.X, mousePoint.Y))
				{
					data = value;
					isInterpolation = true;
					return true;
				}
			}
			else
			{
				//只有一侧存在点时的处理（不知道这种情况会不会存在）
				if (isMovingAscendPointValid)
				{
					// With only one neighbour no interpolation is possible, so only that sample is
					// tested.
					if (InternalUtils.GetNormalizedRectangle(movingAscendPointX - 3, movingAscendPointY - 3, movingAscendPointX + 3, movingAscendPointY + 3).Contains(mousePoint.X, mousePoint.Y))
					{
						data = movingAscendPointValue;
						isInterpolation = false;
						return true;
					}
				}
				else
					if (isMovingDescendPointValid)
					{
						if (InternalUtils.GetNormalizedRectangle(movingDescendPointX - 3, movingDescendPointY - 3, movingDescendPointX + 3, movingDescendPointY + 3).Contains(mousePoint.X, mousePoint.Y))
						{
							data = movingDescendPointValue;
							isInterpolation = false;
							return true;
						}
					}
			}
			return false;
		}

		/// <summary>
		/// 确保数据缓存能放得下指定长度的数据项
		/// </summary>
		/// <param name="capcity">指定的数据个数</param>
		protected void EnsureDataBufferCapcity(int capcity)
		{
			//开辟数据空间
			if (this.dataBuffer == null)
			{
				// The first use allocates one growth step even when less is needed.
				this.dataBuffer = new ChannelBufferData[Channel.DATA_BUFFER_INC_STEP];
			}
			//将数据能放得下
			int newCapcity = this.dataBuffer.Length;
			// Grows by whole steps, so a 5000-entry array that must hold 12000 becomes 15000. A
			// request within the current length leaves the array as it is.
			while (newCapcity < capcity)
			{
				newCapcity += Channel.DATA_BUFFER_INC_STEP;
			}
			if (newCapcity != dataBuffer.Length)
			{
				ChannelBufferData[] tempBufferData = dataBuffer;
				dataBuffer = new ChannelBufferData[newCapcity];
				Array.Copy(tempBufferData, dataBuffer, tempBufferData.Length);
				// Growing restarts the count of underused fetches.
				this.dataCountLessThanBufferCapcityCount = 0;
			}
		}

		/// <summary>
		/// 检查缓冲是否过大（回收内存）
		/// </summary>
		/// <param name="previousDataCount">上次获取数据有效数据项大小</param>
		protected void PreviousDataCount(int previousDataCount)
		{
			if (this.dataBuffer == null)
			{
				return;
			}
			//判断本次数据大小是否多于缓冲大小一个阈值
			if (dataBuffer.Length - Channel.DATA_BUFFER_DEC_STEP > previousDataCount)
			{
				// A fetch counts as underused when it leaves more than 1000 entries empty, such as
				// 3000 samples in a 10000-entry array.
				this.dataCountLessThanBufferCapcityCount++;
			}
			//如果连续达到信号阈值个数，减小缓冲大小一个阈值
			if (this.dataCountLessThanBufferCapcityCount >= Channel.BUFFER_SIZE_ADJUST_THRESHOLD)
			{
				// The counter reaches the threshold only on an underused fetch, so the valid
				// entries still fit in an array 1000 entries shorter, and copying its first Length
				// - 1000 entries keeps them. A 10000-entry array becomes 9000: one step per
				// threshold, however oversized the array is.
				ChannelBufferData[] tempBufferData = this.dataBuffer;
				if (tempBufferData.Length - Channel.DATA_BUFFER_DEC_STEP >= 0)
				{
					this.dataBuffer = new ChannelBufferData[tempBufferData.Length - Channel.DATA_BUFFER_DEC_STEP];
					Array.Copy(tempBufferData, this.dataBuffer, tempBufferData.Length - Channel.DATA_BUFFER_DEC_STEP);
				}
				this.dataCountLessThanBufferCapcityCount = 0;
				// Forces a full garbage collection after the larger array is released.
				GC.Collect();
			}
		}


	}
}

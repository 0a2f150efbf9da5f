/*
 * Writes test sample files. Each starts with a six-byte header: the sample rate as a big-endian
 * 16-bit value, three zero bytes and a curve type byte. Then come rate × seconds samples of three
 * bytes each, a big-endian 16-bit value followed by a validity byte of 1.
 */
namespace Selvatec.VirtualOscilloscope
{
	using System;
	using System.IO;
	using log4net;

	internal class TestDataGenerator
	{
		private TestDataGenerator()
		{
		}

		public static void GenerateSineCurve(string resultFile, int curveFrenquency, int sampleFrenquency, double curveStartRadian, double dataAmpFactor, int totalSeconds)
		{
			// The rate must be a whole multiple of the curve frequency, and at most 65535 so it
			// fits in the two header bytes; a curve frequency of zero throws on the modulo.
			if (sampleFrenquency % curveFrenquency != 0)
			{
				throw new ArgumentException();
			}

			if (sampleFrenquency > 65535)
			{
				throw new ArgumentException();
			}

			if (File.Exists(resultFile))
			{
				File.Delete(resultFile);
			}

			// For example, sampling a 50 Hz curve at 1000 Hz gives 20 samples per period, so x
			// steps by 2π/20.
			int samplesPerPeriod = sampleFrenquency / curveFrenquency;
			double factor = Math.PI * 2 / samplesPerPeriod;
			int pointCount = totalSeconds * sampleFrenquency;
			bool isValid = true;
			double x = curveStartRadian;
			int value;

			using (FileStream stream = File.Create(resultFile))
			{
				stream.WriteByte((byte)(sampleFrenquency >> 8 & 0xff));
				stream.WriteByte((byte)(sampleFrenquency & 0xff));
				stream.WriteByte(0);
				stream.WriteByte(0);
				stream.WriteByte(0);
				// Type 2 matches CurveDataType.SignedAnalog.
				stream.WriteByte(2);

				for (int i = 0; i < pointCount; ++i)
				{
					// Scales the sine into 0 to amp, then shifts it down by amp/2. With amp 1000,
					// a peak gives 500 and a trough gives -500, which is written as 0xFE0C in
					// 16-bit two's complement.
					value = (int)((Math.Sin(x) + 1) * 0.5 * dataAmpFactor);
					value -= (int)(dataAmpFactor / 2);
					x += factor;

					stream.WriteByte((byte)(value >> 8 & 0xff));
					stream.WriteByte((byte)(value & 0xff));
					stream.WriteByte((byte)(isValid ? 1 : 0));
				}
			}
		}

		/// <summary>
		/// Writes a square wave of 0 and 1 whose level flips at random; curveFrenquency is used
		/// only in the divisibility check.
		/// </summary>
		public static void GenerateSingleDigitalCurve(string resultFile, int curveFrenquency, int sampleFrenquency, int totalSeconds)
		{
			if (sampleFrenquency % curveFrenquency != 0)
			{
				throw new ArgumentException();
			}

			if (sampleFrenquency > 65535)
			{
				throw new ArgumentException();
			}

			if (File.Exists(resultFile))
			{
				File.Delete(resultFile);
			}

			var random = new Random();

			int pointCount = totalSeconds * sampleFrenquency;
			bool isPositive = true;
			bool isValid = true;
			int value;

			using (FileStream stream = File.Create(resultFile))
			{
				stream.WriteByte((byte)(sampleFrenquency >> 8 & 0xff));
				stream.WriteByte((byte)(sampleFrenquency & 0xff));
				stream.WriteByte(0);
				stream.WriteByte(0);
				stream.WriteByte(0);
				stream.WriteByte(0);

				for (int i = 0; i < pointCount; ++i)
				{
					// Each sample has a 10 in 1000 chance of flipping the level.
					if (random.Next(1000) < 10)
					{
						isPositive = !isPositive;
					}

					value = isPositive ? 1 : 0;

					stream.WriteByte((byte)(value >> 8 & 0xff));
					stream.WriteByte((byte)(value & 0xff));
					stream.WriteByte((byte)(isValid ? 1 : 0));
				}
			}
		}

		public static void GenerateMultipleDigitalCurve(string resultFile, int curveFrenquency, int sampleFrenquency, int totalSeconds)
		{
			if (sampleFrenquency % curveFrenquency != 0)
			{
				throw new ArgumentException();
			}

			if (sampleFrenquency > 65535)
			{
				throw new ArgumentException();
			}

			if (File.Exists(resultFile))
			{
				File.Delete(resultFile);
			}

			var random = new Random();

			int pointCount = totalSeconds * sampleFrenquency;
			bool isPositive = true;
			bool isValid = true;
			int value;

			using (FileStream stream = File.Create(resultFile))
			{
				stream.WriteByte((byte)(sampleFrenquency >> 8 & 0xff));
				stream.WriteByte((byte)(sampleFrenquency & 0xff));
				stream.WriteByte(0);
				stream.WriteByte(0);
				stream.WriteByte(0);
				// Type 1 matches CurveDataType.MultipleDigital, and each sample sets all 16 bits
				// high or low together.
				stream.WriteByte(1);

				for (int i = 0; i < pointCount; ++i)
				{
					if (random.Next(1000) < 10)
					{
						isPositive = !isPositive;
					}

					value = isPositive ? 0xffff : 0;

					stream.WriteByte((byte)(value >> 8 & 0xff));
					stream.WriteByte((byte)(value & 0xff));
					stream.WriteByte((byte)(isValid ? 1 : 0));
				}
			}
		}
	}
}

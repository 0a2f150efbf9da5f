/*
 * Declares a callback type for a finished file load and two enums of numeric codes, one for curve
 * data types and one for flash update targets.
 */
namespace Selvatec
{
	using System.Windows.Forms;
	using Selvatec.Coff;

	internal delegate void LoadProcessFinishedEventHandler(DspDataSaveFileDataLoader fileloader);

	internal enum CurveDataType : int
	{
		UnsignedAnalog = 3,
		SignedAnalog = 2,
		MultipleDigital = 1,
	}

	public enum FlashUpdateType : uint
	{
		REC_DSP = 0x01,
		REC_FPGA = 0x02,
		INV_DSP = 0x03,
		INV_FPGA = 0x04,
		BP_DSP = 0x05,
		BP_FPGA = 0x06,
		DRV_DSP = 0x07,
		DRV_FPGA = 0x08,
	}
}

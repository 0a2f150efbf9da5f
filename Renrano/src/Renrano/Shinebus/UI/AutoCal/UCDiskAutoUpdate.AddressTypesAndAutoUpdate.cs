
/*
 * Defines the register-address and device-type enumerations for this UI control, starts a
 * timestamped traffic log on each connected bus channel when a run begins, and exports the results
 * afterward. autoupdateAsync replaces the shared StringBuilderOutput buffer and records each log
 * name on the current DiskAutoUpdateModel. It then sends a fixed CAN frame to one or both PM CAN
 * channels, depending on the PM count. ExportAutoOutput proceeds only when StringBuilderOutput
 * holds data. It renders the on-screen log to a colour-coded PDF, writes the buffer as CSV, and
 * passes the CSV to an Excel template together with each row's log file paths.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.SQLite;
using ShineBus.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Text;

namespace Renrano.Shinebus.UI.AutoCal
{
	public partial class UCDiskAutoUpdate : BaseUI
	{
		/// <summary>
		/// Addresses are stored as ushort, so every value must fit in 0–65535; the largest here is
		/// 19918. BMsystemAddressBattery and BMInternalAddressBattery share 0x2710, so converting
		/// that number back to the enum yields only one of the two names.
		/// </summary>
		public enum AddressTypeEnum : ushort
		{
			//告诉我INV PM内部计算功率 
			PMBAaddressCountINV = 0xB8,
			//电池 PM内部计算功率 
			PMBMAddressCountBattery = 0xC28,
			//告诉我INV 以AFCIVbus 增加了AFCI相关 
			AFCITL = 0xCC5,
			//告诉我INV3 以AFCIVbus 增加了AFCI相关 
			AFCITL3 = 0xF7,
			//检查升级进度 --系统
			ProgressStatus = 0x1f,
			//检查错误码 --系统
			ErrorCode = 0x64,
			//以PM为地址，告诉我INV 单机 
			PM_SystemINVSingle = 0xC0D,
			//以PM为地址，告诉我INV 单机 
			PM_InteriorINVSingle = 0xC5D,
			//以PM为地址，告诉我INV 系统 
			PMSystemINVMulti = 0x1388,
			//以PM为地址，告诉我INV 系统 
			PMInteriorINVMulti = 0xFA8,
			//以PM为地址，告诉我BM 系统 
			BMsystemAddressINV = 0x1518,
			//以PM为地址，告诉我BM 内部
			BMInternalAddressINV = 0x13D8,
			//检查升级进度--INV
			INVStatusTL = 0xBB8,
			//检查升级进度--INV3
			INVStatusTL3 = 0,
			//SAFE_M0地址
			SAFE_M0 = 3278,
			//0x4DC / 1244--BCU_DSP地址
			BCU_DSP = 1244,
			//0x4DF / 1247--BCU_M3地址
			BCU_M3 = 1247,
			//0x1980 / 6528--SM_M3地址
			SM_M3 = 6528,
			//以PM为地址，告诉我INV 单机 （全局控制指令）
			EMStartFirstAddressINV = 15016,
			//以PM为地址，告诉我INV 单机 （全局控制指令）
			EMStartSecondAddressINV = 15018,
			//以PM为地址，告诉我INV 单机 （全局控制指令）
			EMStartFirstAddressBattery = 19916,
			//以PM为地址，告诉我INV 单机 （全局控制指令）
			EMStartSecondAddressBattery = 19918,
			//以PM为地址，告诉我电池 系统 
			BMsystemAddressBattery = 0x2710,
			//以工装板为地址，告诉我电池 （电池内部） 
			BMInternalAddressBattery = 0x2710,
			//将电池单机或者PM单机地址，设置为BMS_DSP地址 SPA3000====SPH3000 
			DSPverAddress = 0x52,

			//将PM单机地址，设置为BMS_M3地址 SPA3000====SPH3000 
			M3verAddress = 0x0C,
		}

		/// <summary>
		/// Values run consecutively from 0 to 13, so an integer casts straight to a member;
		/// reordering members would change which member a given integer casts to.
		/// </summary>
		public enum DeviceTypeName
		{
			PCS_DSP = 0,
			PCS_M3 = 1,
			CM_BCU = 2,
			CM_M3 = 3,
			BM_DSP = 4,
			BM_M3 = 5,
			PCS_DSP2 = 6,
			PCS_AFCI = 7,
			EM_M3 = 8,
			INV_CPLD = 9,
			SAFE_M0 = 10,
			BCU_DSP = 11,
			BCU_M3 = 12,
			SM_M3 = 13,

		}


		/// <summary>
		/// As async void it cannot be awaited, and callers never see its failures. All work is
		/// inside one try block, whose catch logs the error and then issues a 485 RxCtsTx call.
		/// </summary>
		private async void autoupdateAsync()
		{
			var dataUpdateModel = autoUpdateModelCurrent;
			// Always ends up with five entries, in slot order: PM1 CAN2-or-485, PM1 CAN, PM2
			// CAN2-or-485, PM2 CAN, work-board 485. Any slot with no connection gets the
			// placeholder 无.
			List<string> listFile = new List<string>();

			toolStripLabel4.Text = "";
			StringBuilderOutput = new StringBuilder("");

			try
			{
				groupBox1.Text = "输出信息:";
				// CAN2 takes precedence over the PM1 485 port: if both report connected, only the
				// CAN2 log is started.
				if (uC_PCan2_PM1.ShowConnect())
				{
					// Name example: RegisterAddress A1 yields A1PCan2_PM1_ followed by 17 digits,
					// running from year to milliseconds.
					var saveName = dataUpdateModel.RegisterAddress + "PCan2_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_PCan2_PM1.StartLog_title(saveName, "Logs");
					dataUpdateModel.MeaasgebCanPM1 = saveName;
					listFile.Add(saveName);
				}
				else if (uC_485.ShowConnect())
				{
					var saveName = dataUpdateModel.RegisterAddress + "PM1_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_485.StartLog_title(saveName, "Logs");
					dataUpdateModel.MeaasgeSubCanPM2 = saveName;
					listFile.Add(saveName);
				}
				else
				{
					listFile.Add("无");
				}

				if (uC_PCan_PM1.ShowConnect())
				{
					var saveName = dataUpdateModel.RegisterAddress + "PCan_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_PCan_PM1.StartLog_title(saveName, "Logs");
					dataUpdateModel.MeaasgeSubCanPM1 = saveName;
					listFile.Add(saveName);

				}
				else listFile.Add("无");
				if (uC_PCan2_PM2.ShowConnect())
				{
					var saveName = dataUpdateModel.RegisterAddress + "PCan2_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_PCan2_PM2.StartLog_title(saveName, "Logs");
					// The PM2 channels write to the same model properties as their PM1
					// counterparts, so when both are connected the PM2 log name is the one that
					// remains.
					dataUpdateModel.MeaasgebCanPM1 = saveName;
					listFile.Add(saveName);
				}
				else if (uC_485_PM2.ShowConnect())
				{
					var saveName = dataUpdateModel.RegisterAddress + "PM2_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_485_PM2.StartLog_title(saveName, "Logs");
					dataUpdateModel.MeaasgeSubCanPM2 = saveName;
					listFile.Add(saveName);
				}
				else
				{
					listFile.Add("无");
				}

				if (uC_PCan_PM2.ShowConnect())
				{
					var saveName = dataUpdateModel.RegisterAddress + "PCan_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_PCan_PM2.StartLog_title(saveName, "Logs");
					dataUpdateModel.MeaasgeSubCanPM1 = saveName;
					listFile.Add(saveName);
				}
				else listFile.Add("无");

				if (uC_485_Workplace.ShowConnect())
				{
					var saveName = dataUpdateModel.RegisterAddress + "连接工装板_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
					uC_485_Workplace.StartLog_title(saveName, "Logs");
					// This replaces any 485 log name stored earlier in MeaasgeSubCanPM2.
					dataUpdateModel.MeaasgeSubCanPM2 = saveName;
					listFile.Add(saveName);
				}
				else listFile.Add("无");

                // For a count of 1 the frame goes to the PM1 CAN channel, and for 2 to both PM
                // channels, each only if connected. A count of 3 or any other value sends nothing.
                // The return value is always an empty string.
                string sendString(int CurrentPMcount)
				{
					switch (CurrentPMcount)
					{
						case 1:
							if (uC_PCan_PM1.ShowConnect())
							{
								uC_PCan_PM1.WriteFrame(new byte[] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));
							}
							break;
						case 2:
							if (uC_PCan_PM1.ShowConnect())
							{
								uC_PCan_PM1.WriteFrame(new byte[] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));
							}
							if (uC_PCan_PM2.ShowConnect())
							{
								uC_PCan_PM2.WriteFrame(new byte[] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));
							}
							break;
						case 3:
							break;

					}
					return "";
				}
				// int.Parse throws on a null or non-numeric PMCout; the frames are then skipped
				// and control lands in the catch.
				sendString(int.Parse(dataUpdateModel.PMCout));

			}
			catch (Exception ex)
			{
				DuiHelperLog.WriteErrorLog(ex);
				// Uses the PM1 485 address from the model; the output rt485 is discarded.
				uC_485.RxCtsTx(dataUpdateModel.PM1_RS485Communicationaddress, out var rt485, false, 100); //B=57600
			}
		}

		/// <summary>
		/// Shared across runs: autoupdateAsync replaces it with an empty builder. ExportAutoOutput
		/// treats a non-empty buffer as the sign that a task ran, and writes its text verbatim as
		/// the CSV.
		/// </summary>
		public StringBuilder StringBuilderOutput = new StringBuilder();

		/// <summary>
		/// 自动升级后
		/// </summary>
		private async Task<bool> ExportAutoOutput(bool IsInterupt = false)
		{
			// Stays false when the buffer is empty or any step throws; the exception is logged
			// rather than rethrown.
			bool result = false;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("固件升级U盘日志");
			sb.AppendLine(richTextBox1.Text);
			try
			{
				// 记录输出
				if (StringBuilderOutput.Length > 0)
				{
					if (StringBuilderOutput.Length > 0)
					{
						await Task.Run(() =>
						{
							string value = sb.ToString();
							// Splitting only on \n fixes the line list before the UI callback
							// runs, so the PDF holds the header plus the rich text box contents as
							// of this point.
							string[] lines = value.Split(new[] { "\n" }, StringSplitOptions.None);
							var lineList = new List<string>(lines);

							HelperWin.UpdateUI(this, () =>
							{
								sb.AppendLine();
								var helper = new PDFControler();
								helper.GetInstance("固件升级U盘日志", document =>
								{
									var bf = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);
									foreach (string line in lineList)
									{
										// Branches are tested in order and the first match wins.
										// For example, a line 故障码-(3) contains ( and is printed
										// blue, never reaching the red fault/alarm branch.
										if (line.Contains("状态机") || line.Equals("升级前:") || line.Equals("升级后:") || line.Contains("当前总BM数量") || line.Contains("(") || line.Contains("数量"))
										{
											Font psTitleFont = new Font(bf, 12f, iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
											document.Add(HeaderAndFooterEvent.AddParagraph(line ?? "", 0, 2, 0, 1.5f, psTitleFont));


										}
										else if (line.Contains("故障码-") || line.Contains("告警码-") || line.Contains("故障子码-") || line.Contains("故障码主码-") || line.Contains("告警子码-") || line.Contains("告警码主码-"))
										{
											Font psTitleFont = new Font(bf, 12f, iTextSharp.text.Font.NORMAL, BaseColor.RED);
											document.Add(HeaderAndFooterEvent.AddParagraph(line ?? "", 0, 2, 0, 1.5f, psTitleFont));
										}
										else if (line.Contains("当前升级序号"))
										{
											// Progress-sequence lines get a fresh font with no
											// colour set and a plain Paragraph without the spacing
											// arguments the other branches pass.
											var psTitleFont = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);
											var fonts = new Font(psTitleFont, 12f, iTextSharp.text.Font.UNDEFINED);
											var para = new Paragraph(line, fonts);
											document.Add(para);
										}
										else if (line.Contains("EM1") || line.Contains("EM2"))
										{
											Font psTitleFont = new Font(bf, 12f, iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
											document.Add(HeaderAndFooterEvent.AddParagraph(line ?? "", 0, 2, 0, 1.5f, psTitleFont));
										}
										else if (line.Contains("*****************************"))
										{
											Font psTitleFont = new Font(bf, 12f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
											document.Add(HeaderAndFooterEvent.AddParagraph(line ?? "", 0, 2, 0, 1.5f, psTitleFont));
										}
										else
										{
											Font psTitleFont = new Font(bf, 12f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
											document.Add(HeaderAndFooterEvent.AddParagraph(line ?? "", 0, 2, 0, 1.5f, psTitleFont));
										}
									}
									// A single blank paragraph closes the document after all
									// lines.
									document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2, 0, 1.5f));
								}
		   , "固件升级U盘日志", Path.Combine(Path.Combine(Service.ProgramDesktop ?? "", "Logs", $"固件升级U盘日志_{DateTime.Now:yyyyMMddHHmmssfff}.pdf")), ShinebusHelperMainUI.GetShinebusVersion());
							});
						});
					}

					// All three working files sit in the program's Config folder, so each export
					// overwrites the previous CSV and xlsx there.
					string tempPath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "autoOUTPUT.CSV");
					string tempPathxlsx = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "autoOUTPUT.xlsx");
					string tempPathModual = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "U盘自动升级模板.xlsx");

					DuiHelperFile.WriteBatFileutf(tempPath, StringBuilderOutput.ToString());
					List<string> listdatastrings = new List<string>();
					List<(int, int, string)> list = new List<(int, int, string)>();
					// Rows are collected up to the current model. Once that model is reached past
					// the first row and still has no actual result, it and every later row are
					// skipped.
					for (int i = 0; i < modelSettingSource.Count; i++)
					{
						DiskAutoUpdateModel dataitem = modelSettingSource[i];
						var isSame1 = dataitem == autoUpdateModelCurrent;
						if (isSame1 && i > 0 && string.IsNullOrEmpty(dataitem.MeaasgeResultActual))
						{
							break;
						}

						if (dataitem.allFileName != null)
						{
							// Each $-separated name gets .csv appended; an empty segment becomes
							// just .csv and is filtered out.
							for (int CC = 0; CC < dataitem.allFileName.Split('$').Length; CC++)
							{
								var dat = dataitem.allFileName.Split('$')[CC] + ".csv";

								var cout = typeof(DiskAutoUpdateModel).GetAllProperties().Select(o => o.Name ?? "").Count();
								// The column is counted back from the model's property count. With
								// 30 properties, the first file (CC 0) gives 30 - 8 + 0 = 22, and
								// adding 6 places it in column 28 of row i + 1.
								int indexColumn = cout - 8 + CC;
								if (dat.Length > 0 && dat != "空" && !string.IsNullOrEmpty(dat) && dat != ".csv")
									list.Add((i + 1, indexColumn + 3 + 3, Path.Combine(Path.Combine(Service.ProgramDesktop ?? "", "Logs"), dat)));
							}
						}
					}
					// Receives the CSV path, the output xlsx path, the (row, column, path) list
					// and the template path.
					ExcelExample.ExcelHelperUtility.Main(tempPath, tempPathxlsx, list, tempPathModual);
					// Both branches copy to the desktop Logs\AutoUpdateVerSecDirectory folder
					// under a timestamped name; only the prefix differs. File.Copy without
					// overwrite throws if that name already exists, and the catch logs it.
					if (!IsInterupt)//终止时，不覆盖上次的结果文件
					{
						File.Copy(tempPathxlsx, Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory", "auto_output_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
					}
					else
					{
						File.Copy(tempPathxlsx, Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory", "autoOUTPUT" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
					}
					result = true;
				}
				else
				{
					ShinebusHelpWin.ShowMessage("请先开始任务!");
					result = false;
				}
			}
			catch (Exception ex)
			{
				DuiHelperLog.WriteErrorLog(ex);
			}
			return result;
		}
	}
}

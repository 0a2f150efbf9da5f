/*
 * Reads live values from the device picked in CommonHelper.DeviceNow and shows them on the form,
 * choosing one display routine per model string. setFlowTL3_Xchart reads register blocks through
 * getdataTL3_XPowerAsync, builds power values from register pairs in listDataFlowTL3, and paints
 * the flow labels and arrow images on the UI thread. setFlow and CountFlowchart store the same
 * kind of flow values in dicSetFlowchart, keyed by value name and then by the parsed device
 * address, so each address keeps its own set. rundataShow moves onto the UI thread, dispatches to
 * a model routine, calls setArray, and writes the collected arrays through DBHelper once its
 * counter passes InsertSQLCount. getdata125 sends a 125-register Modbus read and returns the data
 * part of the hex reply only when length and CRC check out.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Base;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Properties;
using Renrano.SQLite;
using Renrano.ThirdPartAssistantProcess;
using Newtonsoft.Json;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
	public partial class MainForm : Form, IApplication
	{
		/// <summary>
		/// Builds the TL3-X energy-flow picture: it reads the needed register blocks, turns each
		/// high/low register pair into a power string, then sets the flow labels and arrow images
		/// on the UI thread. Any failure while reading or indexing is logged by the catch block,
		/// and the labels are then left unchanged.
		/// </summary>
		private async Task setFlowTL3_Xchart()
		{
			try
			{
				var sPpv = "";
				var sPtouser = 0;
				var sPtogrid = 0;
				var sPreverse = "";
				var sPchr = "";
				var sPdischr = "";
				var sPload = "";

				// Joins a high and a low register as high * 65536 + low, divides by 10 and formats
				// with one decimal. Example: high 1, low 200 gives 65736 / 10 = "6573.6". The
				// format follows the current culture, which is why the zero checks below also
				// accept "0,0".
				Func<int, int, string> action = (firstData, SecondData) =>
				{
					var res = Convert.ToDouble(firstData * 256 * 256 + SecondData) / 10d;
					return res.ToString("#0.0");
				};

				// Same join without scaling, so the to-user and to-grid values can be subtracted
				// as whole numbers before the result is divided by 10.
				Func<int, int, int> funGetInt = (firstData, SecondData) =>
				{
					return firstData * 256 * 256 + SecondData;
				};

				// The branch below reads register 3084 from listDataFlowTL3 after this call, so
				// this read must come first.
				await this.getdataTL3_XPowerAsync(3, 3000+ 84, "9");//状态

                // With an empty dictionary no value is computed, and the UI is painted with the
                // start values "" and 0.
                if (this.listDataFlowTL3.Count > 0)
				{
					//是否有BATT
					if (this.listDataFlowTL3.ContainsKey(3084) && this.listDataFlowTL3[3084] == 1)
					{
						// When register 3084 holds 1, every value comes from the block that starts
						// at 3325, read with function code 4. Each value takes two registers, high
						// word first.
						await this.getdataTL3_XPowerAsync(4, 3000+325, "9");
						sPpv = action.Invoke(this.listDataFlowTL3[3325], this.listDataFlowTL3[3326]);
						sPtouser = funGetInt.Invoke(this.listDataFlowTL3[3327], this.listDataFlowTL3[3328]);
						sPtogrid = funGetInt.Invoke(this.listDataFlowTL3[3329], this.listDataFlowTL3[3330]);
						// Export minus import, scaled after the subtraction. Example: touser 1500,
						// togrid 3200 gives -1700 / 10 = "-170.0", so the sign carries the
						// direction.
						sPreverse = Convert.ToDouble((sPtouser - sPtogrid) / 10d).ToString("#0.0");
						sPload = action.Invoke(this.listDataFlowTL3[3340], this.listDataFlowTL3[3341]);
						sPchr = action.Invoke(this.listDataFlowTL3[3331], this.listDataFlowTL3[3332]);
						sPdischr = action.Invoke(this.listDataFlowTL3[3334], this.listDataFlowTL3[3335]);
					}
					else
					{
						// Without that flag, three separate blocks are read. If any register
						// indexed below is missing from the dictionary, the lookup throws and the
						// catch block ends the method.
						await this.getdataTL3_XPowerAsync(4, 3041, "9");
						await this.getdataTL3_XPowerAsync(4, 1, "9");
						await this.getdataTL3_XPowerAsync(4, 3178, "9");
						sPpv = action.Invoke(this.listDataFlowTL3[1], this.listDataFlowTL3[2]);
						sPtouser = funGetInt.Invoke(this.listDataFlowTL3[3041], this.listDataFlowTL3[3042]);
						sPtogrid = funGetInt.Invoke(this.listDataFlowTL3[3043], this.listDataFlowTL3[3044]);
						sPreverse = Convert.ToDouble((sPtouser - sPtogrid) / 10d).ToString("#0.0");
						sPchr = action.Invoke(this.listDataFlowTL3[3180], this.listDataFlowTL3[3181]);
						// In this layout discharge sits at 3178–3179 and charge at 3180–3181, the
						// reverse of the battery-block order above.
						sPdischr = action.Invoke(this.listDataFlowTL3[3178], this.listDataFlowTL3[3179]);
						sPload = action.Invoke(this.listDataFlowTL3[3045], this.listDataFlowTL3[3046]);
					}

				}

				// The lambda runs through HelperWin.UpdateUI so the controls are touched on the
				// form's thread. sStatus and sPloadR are form fields, not locals, so they show
				// whatever the last parse stored.
				HelperWin.UpdateUI(this, () => {

					this.label671.Text = sStatus;//状态

					// For these four model strings the PV figure and its arrow are always shown,
					// even when the value is zero.
					if (ShineBus.Model.CommonHelper.DeviceNow == "MAX" || ShineBus.Model.CommonHelper.DeviceNow == "MAX-1500V" ||
					ShineBus.Model.CommonHelper.DeviceNow == "TL3-X" || ShineBus.Model.CommonHelper.DeviceNow == "WIT系列")
					{
						this.labelTop.Text = sPpv + "W";
						pictureBox8.Image = Renrano.Shinebus.Properties.Resources.system_solor_arrow1;
					}
					else
					{
						// A value counts as zero if it is null, empty, "0", "0.0" or "0,0". The
						// last form covers cultures that use a comma as the decimal mark.
						if (sPpv != null && sPpv != "" && sPpv != "0" && sPpv != "0.0" && sPpv != "0,0")
						{
							this.labelTop.Text = sPpv + "W";
							pictureBox8.Image = Renrano.Shinebus.Properties.Resources.system_solor_arrow1;
						}

						else
						{
							// The number is still shown, but with no arrow, so a zero reading has
							// no flow drawn.
							this.labelTop.Text = sPpv + "W";
							pictureBox8.Image = null;
						}
					}

					if (sPload != null && sPload != "" && sPload != "0" && sPload != "0.0" && sPload != "0,0")
					{
						this.labelright.Text = sPload + "W";//负载
						pictureBox10.Image = Renrano.Shinebus.Properties.Resources.system_load_arrow1;

					}
					else
					{
						// A zero load reading from the registers falls back to the sPloadR field
						// before the arrow is hidden.
						if (sPloadR != null && sPloadR != "" && sPloadR != "0" && sPloadR != "0.0" && sPloadR != "0,0")
						{
							this.labelright.Text = sPloadR + "W";//负载
							pictureBox10.Image = Renrano.Shinebus.Properties.Resources.system_load_arrow1;
						}
						else
						{
							this.labelright.Text = sPload + "W";//负载
							pictureBox10.Image = null;
						}

					}

					// The empty check above makes Substring(0, 1) safe. A leading minus is removed
					// so the label shows the size, and the arrow image shows the direction.
					// Example: "-170.0" shows "170.0W" with the solar arrow.
					if (sPreverse != null && sPreverse != "" && sPreverse.Substring(0, 1) == "-")//上网负数表示电网给的
					{
						this.label682.Text = sPreverse.Remove(0, 1) + "W";//上网
						pictureBox7.Image = Renrano.Shinebus.Properties.Resources.system_solor_arrow1;
					}

					else
					{
						this.label682.Text = sPreverse + "W";//上网
						pictureBox7.Image = Renrano.Shinebus.Properties.Resources.system_grid_arrow1;
					}

					// Charge wins over discharge. When both are zero, the label still shows the
					// discharge text, but with no image.
					if (sPchr != null && sPchr != "" && sPchr != "0" && sPchr != "0.0" && sPchr != "0,0")
					{
						this.label683.Text = sPchr + "W";//电池
						pictureBox9.Image = Renrano.Shinebus.Properties.Resources.system_tobat_arrow3;
					}
					else if (sPdischr != null && sPdischr != "" && sPdischr != "0" && sPdischr != "0.0" && sPdischr != "0,0")
					{
						this.label683.Text = sPdischr + "W";//电池
						pictureBox9.Image = Renrano.Shinebus.Properties.Resources.system_bat_arrow3;
					}
					else
					{
						this.label683.Text = sPdischr + "W";//电池
						pictureBox9.Image = null;
					}
				});
			}
			catch (Exception ex)
			{
				// Missing dictionary keys, failed reads and UI errors all end here and are only
				// logged.
				DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
			}
		}

		/// <summary>
		/// Copies the current flow values into dicSetFlowchart for the active device address, using
		/// CountFlowchart. Each .ToString() call needs its field to be non-null, and sPpvs must
		/// have at least one entry.
		/// </summary>
		private void setFlow()
		{

			this.CountFlowchart("sIoffR", this.sIoffR.ToString());
			this.CountFlowchart("sPoffR", this.sPoffR.ToString());
			this.CountFlowchart("sPchr", this.sPchr.ToString());
			this.CountFlowchart("sPdischr", this.sPdischr.ToString());
			this.CountFlowchart("sPpvs", this.sPpvs[0].ToString());
			this.CountFlowchart("sEdaypv1", this.sEdaypv1.ToString());
			this.CountFlowchart("sEpv1", this.sEpv1.ToString());
			this.CountFlowchart("sPload", this.sPload.ToString());
			this.CountFlowchart("sStatus", this.sStatus.ToString());//状态

			string sPpvOnlyOne;
			if (ShineBus.Model.CommonHelper.DeviceNow == "MAX" || ShineBus.Model.CommonHelper.DeviceNow == "MAX-1500V" || ShineBus.Model.CommonHelper.DeviceNow == "TL3-X" || ShineBus.Model.CommonHelper.DeviceNow == "WIT系列")
			{
				sPpvOnlyOne = sPpv + "W";
			}
			else
			{
				if (sPpv != null && sPpv != "" && sPpv != "0" && sPpv != "0.0" && sPpv != "0,0")
				{
					sPpvOnlyOne = sPpv + "W";
				}

				else
				{
					sPpvOnlyOne = sPpv + "W";
				}
			}//光伏总功率
            // Trim removes every 'W' at either end, so only the bare number is stored. Example:
            // "6573.6W" becomes "6573.6".
            string trimmedStrPpv = sPpvOnlyOne.Trim(new char[] { 'W' });
			this.CountFlowchart("sPpv", trimmedStrPpv);

			string sPloadOnlyOne;
			if (sPload != null && sPload != "" && sPload != "0" && sPload != "0.0" && sPload != "0,0")
			{
				sPloadOnlyOne = sPload + "W";
			}
			else
			{
				if (sPloadR != null && sPloadR != "" && sPloadR != "0" && sPloadR != "0.0" && sPloadR != "0,0")
				{
					sPloadOnlyOne = sPloadR + "W";
				}
				else
				{
					sPloadOnlyOne = sPload + "W";
				}
			}//负载
            string trimmedStrPload = sPloadOnlyOne.Trim(new char[] { 'W' });
			// Stored under the key "sPloadR", even though the value comes from sPload, with
			// sPloadR used only as the fallback.
			this.CountFlowchart("sPloadR", trimmedStrPload);
			string sPpreverseOnlyOne;
			// Every model except TL-X takes the grid value from sPgrid. TL-X uses sPreverse. In
			// both cases a leading minus is dropped, so the stored value has no sign.
			if (ShineBus.Model.CommonHelper.DeviceNow != "TL-X")
			{
				if (sPgrid != null && sPgrid != "" && sPgrid != "0" && sPgrid != "0.0" && sPgrid != "0,0")
				{
					if (sPgrid.Substring(0, 1) == "-")
					{
						sPpreverseOnlyOne = sPgrid.Remove(0, 1) + "W";
					}
					else
					{
						sPpreverseOnlyOne = sPgrid + "W";
					}
				}
				else
				{
					sPpreverseOnlyOne = sPgrid + "W";
				}
			}
			else
			{
				if (sPreverse != null && sPreverse != "" && sPreverse.Substring(0, 1) == "-")
				{
					sPpreverseOnlyOne = sPreverse.Remove(0, 1) + "W";
				}
				else
				{
					sPpreverseOnlyOne = sPreverse + "W";
				}
			}//上网
            string trimmedStrPpreverse = sPpreverseOnlyOne.Trim(new char[] { 'W' });
			this.CountFlowchart("sPreverse", trimmedStrPpreverse);

			string sPpv4OnlyOne;
			if (sPchr != null && sPchr != "" && sPchr != "0" && sPchr != "0.0" && sPchr != "0,0")
			{
				sPpv4OnlyOne = sPchr + "W";
			}
			else if (sPdischr != null && sPdischr != "" && sPdischr != "0" && sPdischr != "0.0" && sPdischr != "0,0")
			{
				sPpv4OnlyOne = sPdischr + "W";
			}
			else
			{
				sPpv4OnlyOne = sPdischr + "W";
			}//电池
            string trimmedStrPpv4 = sPpv4OnlyOne.Trim(new char[] { 'W' });
			// The battery figure, charge first and then discharge, is stored under the key
			// "sPpv4".
			this.CountFlowchart("sPpv4", trimmedStrPpv4);
		}
		/// <summary>
		/// Inserts or overwrites val in a two-level map: outer key is the value name, inner key is
		/// CommonHelper.DeviceAdd parsed as a byte. DeviceAdd must be a decimal string from 0 to
		/// 255, or byte.Parse throws.
		/// </summary>
		private void CountFlowchart(string KeyName, string val)
		{
			if (!dicSetFlowchart.ContainsKey(KeyName))
			{
				Dictionary<int, string> dicTemp = new Dictionary<int, string>();
				dicTemp.Add(byte.Parse(ShineBus.Model.CommonHelper.DeviceAdd), val);
				dicSetFlowchart.Add(KeyName, dicTemp);
			}
			else
			{
				if (!dicSetFlowchart[KeyName].ContainsKey(byte.Parse(ShineBus.Model.CommonHelper.DeviceAdd)))
					dicSetFlowchart[KeyName].Add(byte.Parse(ShineBus.Model.CommonHelper.DeviceAdd), val);
				else
					dicSetFlowchart[KeyName][byte.Parse(ShineBus.Model.CommonHelper.DeviceAdd)] = val;
			}
		}
		/// <summary>
		/// Empties the five flow-value labels. The arrow images are not changed.
		/// </summary>
		private void clearFlowchart()
        {
            label671.Text = "";
            labelTop.Text = "";
            labelright.Text = "";
            label682.Text = "";
            label683.Text = "";
		}
		/// <summary>
		/// Entry point for showing a fresh set of readings. It picks the model display routine and
		/// periodically saves the collected data to SQLite.
		/// </summary>
		public void rundataShow()
		{
			//主动端口需要解析多个机器
			if (this.label9.InvokeRequired)
			{
				// When called from a worker thread, it calls itself again on the UI thread through
				// Invoke and waits. The else branch then runs in that second call, and the outer
				// call does nothing more.
				MainForm.setText method = rundataShow;
				Invoke(method);
			}
			else
			{
				FirmwareVersion = sVersion + sVersionIn;
				// TL-X and TL3-X share tlxRunDataShow. MAX, WIT系列 and MAX-1500V share
				// maxRunDataShow. Any other model string falls back to sphRunDataShow.
				switch (ShineBus.Model.CommonHelper.DeviceNow)
				{
					case "TL-X":
						this.tlxRunDataShow();
						break;
					case "TL3-X":
						tlxRunDataShow();
						break;
					case "SPH":
						this.sphRunDataShow();
						break;
					case "MAX":
					case "WIT系列":
						this.maxRunDataShow();
						break;
					case "MAX-1500V":
						this.maxRunDataShow();
						break;
					case "Inverter":
						this.inverterRunDataShow();
						break;
					default:
						this.sphRunDataShow();
						break;
				}
				this.setArray();
				// The counter goes up on every call, even when currentClass is null. It is reset
				// only after a database pass.
				this.insertSqlt_cnt++;
				if (currentClass != null)//20240116 增加判空语句。
				{
					if (insertSqlt_cnt > currentClass.InsertSQLCount)
					{
						var dBHelpers = new DBHelper();
						bool hasValue = false;
						// Data is written only if at least one pDay entry is non-empty. The
						// counter is reset either way, so an empty pass waits another full cycle.
						for (int i = 0; i < this.pDay.Length; i++)
						{
							if (this.pDay[i] != null && this.pDay[i] != "")
							{
								hasValue = true;
								break;
							}
						}
						if (hasValue)
						{
							int n0 = dBHelpers.insertToSqlPday(this.pDay);
							int n = dBHelpers.insertToSql(this.runData);
							int n2 = dBHelpers.updateToSqlEmonth(this.eMonth);
							int n3 = dBHelpers.updateToSqlEyear(this.eYear);
							int n4 = dBHelpers.updateToSqlEtotal(this.eTotal);
							// A zero return from the total update is taken to mean no row was
							// updated, so the totals are inserted instead.
							if (n4 == 0)
							{
								n4 = dBHelpers.insertToSqlEtotal(this.eTotal);
							}
						}
						this.insertSqlt_cnt = 0;
					}
				}
			}
		}
		/// <summary>
		/// Fills the TL-X/TL3-X run-data page. Like rundataShow, it re-enters itself on the UI
		/// thread when needed and then returns.
		/// </summary>
		private void tlxRunDataShow()
		{
			if (this.label77.InvokeRequired)
			{
				MainForm.setText method = tlxRunDataShow;
				Invoke(method);
				return;
			}
			label2006.Text = sPreverse;
			// The serial from sSn30 is used when it is non-empty; otherwise sSn10 is used.
			sSn = ((sSn30 == "" || sSn30 == null) ? sSn10 : sSn30);
			if (ShineBus.Model.CommonHelper.DeviceNow == "TL3-X")
            {
				// For TL3-X the status word is renamed in the field itself, so later readers such
				// as setFlowTL3_Xchart show the new word.
				if (sStatus == "Checking")
				{
					sStatus = "Normal";
				}
				else if (sStatus == "Standby")
                {
					sStatus = "Waiting";
				}
                else if (sStatus == "Error")
                {
					sStatus = "Fault";
				}
            }
			this.label_dspSoftdebugVersion.Text = this.dspSoftDebugVersionValue.ToString();
			this.label_M3Debug.Text = this.M3DebugSoftDebugVersionValue.ToString();


			this.label59.Text = this.sSn;
			this.label60.Text = this.sVersion + this.sVersionIn;
			this.label61.Text = this.sModbusVersion;
			this.label62.Text = this.sInvModule;

			label8.Text = this.sBDC_OF;
			this.label63.Text = this.sStatus;
			this.textBox_mode.Text = this.sInvModule;//20230818设备型号同步
			this.textBox35_sn.Text = this.sSn;//20230818SN同步

			//初始化界面显示数据
			if (ShineBus.Model.CommonHelper.DeviceNow != "TL3-X")
				this.setFlowchart();
			// sVpv, sIpv and sPpvs are read at indexes 0 to 3, so each needs at least four
			// entries.
			this.label84.Text = this.sVpv[0];
			this.label94.Text = this.sIpv[0];
			this.label763.Text = this.sPpvs[0];
			this.label92.Text = this.sVpv[1];
			this.label88.Text = this.sIpv[1];
			this.label762.Text = this.sPpvs[1];
			this.label755.Text = this.sVpv[2];
			this.label756.Text = this.sIpv[2];
			this.label760.Text = this.sPpvs[2];
			this.label757.Text = this.sVpv[3];
			this.label758.Text = this.sIpv[3];
			this.label759.Text = this.sPpvs[3];
			this.label206.Text = this.sTrackerModel;
			this.label207.Text = this.sWarn + " (" + this.sSubWarn + ")";
			this.label208.Text = this.sFac;
			this.label7.Text = this.sVacR;
			this.label81.Text = this.sVacS;
			this.label83.Text = this.sVacT;
			this.label55.Text = this.sIacR;
			this.label82.Text = this.sIacS;
			this.label93.Text = this.sIacT;
			this.label209.Text = this.sPacR;
			this.label210.Text = this.sPacS;
			this.label211.Text = this.sPacT;
			this.label873.Text = this.sVacRS;
			this.label874.Text = this.sVacST;
			this.label875.Text = this.sVacTR;
			this.label_AFCI.Text = Renrano.Shinebus.Helper.ShinebusHelperMainUI.AFCIVersionMain;
			this.label212.Text = this.sFault + " (" + this.sSubFault + ")";

			if (ShineBus.Model.CommonHelper.DeviceNow == "TL3-X")
			{
				// TL3-X shows a different set of fields with no units added. The other branch adds
				// kWh, W and VA to the TL-X fields.
				this.label104.Text = this.sEdaypv;
				this.label105.Text = this.sETotal;
				this.label79.Text = this.sPacActive;
				this.label223.Text = this.sPoutAprt;
				this.label213.Text = this.sVPbus;
				this.label214.Text = this.sVNbus;
				this.label215.Text = this.sVbus;
				this.label217.Text = this.sTmpInv;
				this.label5.Text = this.sTmpBoost;
				this.label216.Text = this.sTmpIpm;
				this.label228.Text = this.sPVISO;
				this.label220.Text = this.DeratingMode;
			}
			else
			{
				this.label104.Text = this.sEactoday + "kWh";
				this.label105.Text = this.sEactotal + "kWh";
				this.label79.Text = this.sPacActive + "W";
				this.label223.Text = this.sPoutApparent + "VA";
				this.label213.Text = this.sVPBus;
				this.label214.Text = this.sVNBus;
				this.label215.Text = this.sTNBus;
				this.label217.Text = this.sTempInv;
				this.label5.Text = this.sTempBoost;
				this.label216.Text = this.sTempIn1;
				this.label228.Text = this.sISO;
				this.label220.Text = this.sDerating;
			}
			this.label221.Text = this.sCountdown;
			// Unless label1 shows the caption 端口：, the Chinese power-factor words 超前 and 滞后 are
			// replaced by Leading and Lagging. The change is written back to sIPFLorL.
			if (this.label1.Text != "端口：")
			{
				if (this.sIPFLorL == "超前")
				{
					this.sIPFLorL = "Leading";
				}
				if (this.sIPFLorL == "滞后")
				{
					this.sIPFLorL = "Lagging";
				}
			}//防止串口名为中文时
			this.label222.Text = this.sIPFLorL + " " + this.sIPF;
			this.label177.Text = this.sCommuVersion;

		}
		/// <summary>
		/// Shows the BDC converter and BMS battery readings on their labels. It re-enters itself on
		/// the UI thread the same way tlxRunDataShow does.
		/// </summary>
		private void tlxBdcShow()
		{
			if (this.label77.InvokeRequired)
			{
				MainForm.setText method = tlxBdcShow;
				Invoke(method);
				return;
			}
			this.label77.Text = this.bdcFWversion;
			this.label75.Text = this.Monitoringversion + "-" + this.m3FWversion;
			this.label89.Text = this.bdcSerialNumber;
			this.label90.Text = this.bdcDeviceMode;
			this.label877.Text = this.bmsVersion;
			this.label128.Text = this.sBDCstatus;
			this.label131.Text = this.sBDCmode;
			this.label134.Text = this.sBdcPchr;
			this.label116.Text = this.sBdcPdischr;
			this.label117.Text = this.sBdcE_chrDay;
			this.label132.Text = this.sBdcE_dischrDay;
			this.label115.Text = this.sBdcE_chrTotal;
			this.label120.Text = this.sBdcE_dischrTotal;
			this.label118.Text = this.sBdcFaultcode + " (" + this.sBdcFaultSubCode + ")";
			this.label119.Text = this.sBdcWarncode + " (" + this.sBdcWarnSubCode + ")";
			this.label883.Text = "";

			// A fixed caption, not a value read from the device.
			this.label137.Text = "CAN通信";
			this.label138.Text = this.sBMS_info;
			this.label140.Text = this.sBMS_mode;
			this.label142.Text = this.sBMS_status;
			this.label139.Text = this.sBMS_warninga + "-" + this.sBMS_warningb + "-" + this.sBMS_warningc;
			this.label141.Text = this.sBMS_errora + "-" + this.sBMS_errorb;
			this.label879.Text = this.sBMS_protecta + "-" + this.sBMS_protectb + "-" + this.sBMS_protectc;
			this.label150.Text = this.sBMS_volt;
			this.label151.Text = this.sBMS_curr;
			this.label143.Text = this.sBMS_soc;
			this.label144.Text = this.sBMS_temp;
			this.label148.Text = this.sBMS_consvolt;
			this.label149.Text = this.sBMS_maxcurrC;
			this.label145.Text = this.sBMS_maxcurrD;
			this.label883.Text = this.sBMS_soh;
			this.label22.Text = this.sBdcVbus1;
			this.label47.Text = this.sBdcVbus2;
			this.label48.Text = this.sBdcVbus;
			this.label49.Text = this.sBdcIbb;
			this.label50.Text = this.sBdcIllc;
			this.label51.Text = this.sBdcVbat;
			this.label52.Text = this.sBdcIbat;
			this.label53.Text = this.sBdcTempA;
			this.label54.Text = this.sBusRef;
		}
		/// <summary>
		/// Fills the SPH page. It has no thread check of its own, so it relies on rundataShow
		/// having moved onto the UI thread.
		/// </summary>
		private void sphRunDataShow()
		{
			this.setFlowchart();
			this.sSn = ((this.sSn30 == "" || this.sSn30 == null) ? this.sSn10 : this.sSn30);
			// The off-grid, battery and PV1 labels are updated only when multi-string mode is off
			// (the string "True" is compared) or a slave other than index 0 is selected.
			if (this.isOpenMultiStr != "True" || this.combobox_slaveSelectedIndex != 0)
			{
				this.label447.Text = this.sIoffR;
				this.label449.Text = this.sPoffR;
				this.label348.Text = this.sPchr;
				this.label358.Text = this.sPdischr;
				this.label361.Text = this.sPpvs[0];
				this.label360.Text = this.sEdaypv1;
				this.label357.Text = this.sEpv1;
				this.label364.Text = this.sStatus;
			}
			this.label368.Text = this.sSn;
			this.label366.Text = this.sInvModule;
			this.label367.Text = this.sVersion + this.sVersionIn;
			this.label_AFCI.Text = Renrano.Shinebus.Helper.ShinebusHelperMainUI.AFCIVersionMain;
			this.textBox_mode.Text = this.sInvModule;//20230818设备型号同步
			this.textBox35_sn.Text = this.sSn;//20230818SN同步
			this.label365.Text = this.sCommuVersion;
			this.label654.Text = this.sModbusVersion;
			this.label415.Text = this.sVpv[0];
			this.label362.Text = this.sIpv[0];
			this.label413.Text = this.sVpv[1];
			this.label407.Text = this.sIpv[1];
			this.label408.Text = this.sPpvs[1];
			this.label409.Text = this.sEdaypv2;
			this.label410.Text = this.sEpv2;
			this.label372.Text = this.sEdaypv;
			this.label376.Text = this.sEpv;
			double num;
			// The value is divided by √3, the usual line-to-phase ratio in a three-phase system,
			// and rounded to one decimal. Example: 400 gives 230.9. If parsing fails, the label
			// keeps its old text.
			if (double.TryParse(this.sVacR, out num))
			{
				this.label418.Text = (Math.Round(num / Math.Pow(3.0, 0.5), 1)).ToString();
			}
			this.label429.Text = this.sIacR;
			this.label430.Text = this.sPacR;
			double num2;
			if (double.TryParse(this.sVacS, out num2))
			{
				this.label416.Text = (Math.Round(num2 / Math.Pow(3.0, 0.5), 1)).ToString();
			}
			this.label421.Text = this.sIacS;
			this.label422.Text = this.sPacS;
			double num3;
			if (double.TryParse(this.sVacT, out num3))
			{
				this.label433.Text = (Math.Round(num3 / Math.Pow(3.0, 0.5), 1)).ToString();
			}
			this.label435.Text = this.sIacT;
			this.label436.Text = this.sPacT;
			this.label331.Text = this.sFac;
			this.label363.Text = this.sPacActive;
			this.label424.Text = this.sPoutAprt;
			// An empty or zero load is replaced by sPloadR, and the sPload field itself is
			// overwritten.
			if (this.sPload == null|| this.sPload == "" || this.sPload == "0" || this.sPload == "0.0")
			{
				sPload = sPloadR;
			}
			this.label355.Text = this.sPload;//MAXPanel   用电负载功率  3012
			this.label438.Text = this.sPgrid;
			this.label431.Text = this.sEfromGridday;
			this.label432.Text = this.sEfromGrid;
			this.label656.Text = this.sEtoGridday;
			this.label657.Text = this.sEtoGrid;
			this.label350.Text = this.sSOC;
			this.label662.Text = this.sTempBat;
			this.label352.Text = this.sVbat;
			this.label342.Text = this.sEchrday;
			this.label340.Text = this.sEchr;
			this.label346.Text = this.sEdischrday;
			this.label344.Text = this.sEdischr;
			this.label334.Text = this.sELoadday;
			this.label660.Text = this.sELoad;
			this.label444.Text = this.sVoffR;
			this.label442.Text = this.sVoffS;
			this.label445.Text = this.sIoffS;
			this.label335.Text = this.sPoffS;
			this.label338.Text = this.sVoffT;
			this.label341.Text = this.sIoffT;
			this.label333.Text = this.sPoffT;
			this.label336.Text = this.Foffgrid;
			string value = "null";
			if ((this.sEpvTime != "") && (this.sEpvTime != null) )
			{
				TimeSpan ts = System.TimeSpan.FromSeconds(Convert.ToDouble(this.sEpvTime));
				value = (int)ts.TotalHours + "H" + ts.Minutes + "Min";
			}
			this.label329.Text = value;//MAXPanel，600E    变流机至光伏阵列时长  3223
			this.label892.Text = this.sEsystem_today;
			this.label893.Text = this.sEsystem_total;
			this.label894.Text = this.sEself_today;
			this.label895.Text = this.sEself_total;
		}
		/// <summary>
		/// Fills the MAX/WIT page. Like sphRunDataShow, it runs on the UI thread only through
		/// rundataShow.
		/// </summary>
		private void maxRunDataShow()
		{

			this.lb_ATSVersion.Text = this.ATSversion;
			this.sSn = ((this.sSn30 == "" || this.sSn30 == null) ? this.sSn10 : this.sSn30);
			this.label502.Text = this.sSn;
			this.label503.Text = this.sInvModule;
			this.label498.Text = this.sVersion + this.sVersionIn;
			this.label_AFCI.Text = Renrano.Shinebus.Helper.ShinebusHelperMainUI.AFCIVersionMain;
			this.label496.Text = this.sCommuVersion;
			this.label504.Text = this.sModbusVersion;
			this.textBox_mode.Text = sInvModule;//20230818设备型号同步
			this.textBox35_sn.Text = this.sSn;//20230818SN同步

			// The status word is renamed in the field here, as in the TL3-X path, before being
			// shown and used by setFlowchart.
			if (this.sStatus == "Checking")
			{
				this.sStatus = "Normal";
			}
			else if (this.sStatus == "Standby")
			{
				this.sStatus = "Waiting";
			}
			else if (this.sStatus == "Error")
			{
				this.sStatus = "Fault";
			}
			this.label568.Text = this.sStatus;
			this.setFlowchart();
			this.label556.Text = this.sIPF;
			this.label557.Text = this.sCountdown;
			this.label558.Text = this.sFault + " (" + this.sSubFault + ")";
			this.label559.Text = this.sWarn + " (" + this.sSubWarn + ")";
			this.label560.Text = this.sTrackerModel;
			this.label638.Text = this.sVpv[0];
			this.label646.Text = this.sIpv[0];
			this.label637.Text = this.sVpv[1];
			this.label645.Text = this.sIpv[1];
			this.label640.Text = this.sVpv[2];
			this.label649.Text = this.sIpv[2];
			this.label639.Text = this.sVpv[3];
			this.label647.Text = this.sIpv[3];
			this.label642.Text = this.sVpv[4];
			this.label651.Text = this.sIpv[4];
			this.label641.Text = this.sVpv[5];
			this.label648.Text = this.sIpv[5];
			this.label644.Text = this.sVpv[6];
			this.label652.Text = this.sIpv[6];
			this.label643.Text = this.sVpv[7];
			this.label650.Text = this.sIpv[7];
			// The 32 labels form four groups of 8: sPpvs 0–7, sVpv 8–15, sIpv 8–15 and sPpvs 8–15.
			// So these three arrays need at least 16 entries.
			Label[] array = new Label[]
			{
				this.label830,
				this.label831,
				this.label832,
				this.label833,
				this.label834,
				this.label835,
				this.label836,
				this.label837,
				this.label838,
				this.label839,
				this.label840,
				this.label841,
				this.label842,
				this.label843,
				this.label844,
				this.label845,
				this.label846,
				this.label847,
				this.label848,
				this.label849,
				this.label850,
				this.label851,
				this.label852,
				this.label853,
				this.label854,
				this.label855,
				this.label856,
				this.label857,
				this.label858,
				this.label859,
				this.label860,
				this.label861
			};
			for (int i = 0; i < 8; i++)
			{
				array[i].Text = this.sPpvs[i];
				array[i + 8].Text = this.sVpv[i + 8];
				array[i + 16].Text = this.sIpv[i + 8];
				array[i + 24].Text = this.sPpvs[i + 8];
			}
			this.label520.Text = this.sVacR;
			this.label521.Text = this.sIacR;
			this.label507.Text = this.sPacR;
			this.label514.Text = this.sVacS;
			this.label513.Text = this.sIacS;
			this.label506.Text = this.sPacS;
			this.label512.Text = this.sVacT;
			this.label511.Text = this.sIacT;
			this.label505.Text = this.sPacT;
			this.label508.Text = this.sFac;
			this.label574.Text = this.sPacActive;
			this.label555.Text = this.sPoutAprt;
			this.label571.Text = this.sEdaypv;
			this.label572.Text = this.sEpv;
			this.label411.Text = this.sETotal;
			this.label576.Text = this.sIString[0];
			this.label577.Text = this.sVString[0];
			this.label579.Text = this.sIString[1];
			this.label580.Text = this.sVString[1];
			this.label584.Text = this.sIString[2];
			this.label585.Text = this.sVString[2];
			this.label588.Text = this.sIString[3];
			this.label589.Text = this.sVString[3];
			this.label591.Text = this.sIString[4];
			this.label592.Text = this.sVString[4];
			this.label594.Text = this.sIString[5];
			this.label595.Text = this.sVString[5];
			this.label598.Text = this.sIString[6];
			this.label599.Text = this.sVString[6];
			this.label602.Text = this.sIString[7];
			this.label603.Text = this.sVString[7];
			this.label604.Text = this.sIString[8];
			this.label605.Text = this.sVString[8];
			this.label608.Text = this.sIString[9];
			this.label609.Text = this.sVString[9];
			// The MainForm.HT_* constants are used as string indexes here, so their values decide
			// which strings these six label pairs show.
			this.label610.Text = this.sIString[MainForm.HT_LEFT];
			this.label611.Text = this.sVString[MainForm.HT_LEFT];
			this.label614.Text = this.sIString[MainForm.HT_RIGHT];
			this.label616.Text = this.sVString[MainForm.HT_RIGHT];
			this.label619.Text = this.sIString[MainForm.HT_TOP];
			this.label620.Text = this.sVString[MainForm.HT_TOP];
			this.label621.Text = this.sIString[MainForm.HT_TOPLEFT];
			this.label622.Text = this.sVString[MainForm.HT_TOPLEFT];
			this.label623.Text = this.sIString[MainForm.HT_TOPRIGHT];
			this.label624.Text = this.sVString[MainForm.HT_TOPRIGHT];
			this.label625.Text = this.sIString[MainForm.HT_BOTTOM];
			this.label626.Text = this.sVString[MainForm.HT_BOTTOM];
			Label[] array2 = new Label[]
			{
				this.label786,
				this.label787,
				this.label788,
				this.label789,
				this.label790,
				this.label791,
				this.label792,
				this.label793,
				this.label794,
				this.label795,
				this.label796,
				this.label797,
				this.label798,
				this.label799,
				this.label800,
				this.label801,
				this.label802,
				this.label803,
				this.label804,
				this.label805,
				this.label806,
				this.label807,
				this.label808,
				this.label809,
				this.label810,
				this.label811,
				this.label812,
				this.label813,
				this.label814,
				this.label815,
				this.label816,
				this.label817
			};
			// Voltages for strings 16–31 go to the first 16 labels and currents to the last 16, so
			// sVString and sIString need 32 entries.
			for (int j = 0; j < 16; j++)
			{
				array2[j].Text = this.sVString[j + 16];
				array2[j + 16].Text = this.sIString[j + 16];
			}
			Label[] array3 = new Label[]
			{
				this.label532,
				this.label533,
				this.label534,
				this.label535,
				this.label536,
				this.label537,
				this.label538,
				this.label539,
				this.label915,
				this.label916,
				this.label917,
				this.label918,
				this.label919,
				this.label920,
				this.label921
			};
			// One PID voltage per label, indexes 0 to 14.
			for (int k = 0; k < array3.Length; k++)
			{
				array3[k].Text = this.sPidV[k];
			}
			this.label523.Text = this.sPID_Status;
			this.label522.Text = this.sPID_Fault;
			this.label899.Text = this.sPidV[MainForm.HT_BOTTOM];
			this.label897.Text = this.sPidI[MainForm.HT_BOTTOM];
			this.label466.Text = this.CT_I_R;
			this.label461.Text = this.CT_I_S;
			this.label454.Text = this.CT_I_T;
			this.label464.Text = this.CT_Q_R;
			this.label457.Text = this.CT_Q_S;
			this.label452.Text = this.CT_Q_T;
			this.label465.Text = this.CTHAR_I_R;
			this.label459.Text = this.CTHAR_I_S;
			this.label453.Text = this.CTHAR_I_T;
			this.label463.Text = this.COMP_Q_R;
			this.label456.Text = this.COMP_Q_S;
			this.label451.Text = this.COMP_Q_T;
			this.label462.Text = this.COMPHAR_I_R;
			this.label455.Text = this.COMPHAR_I_S;
			this.label450.Text = this.COMPHAR_I_T;

			string sVGStatus = this.SVGStatus;
			string text;
			// Status codes 0 to 3 become text. Any other value is shown as it is.
			if (sVGStatus == "0")
			{
				text = "None";
			}
			else if (sVGStatus == "1")
			{
				text = "SVG Run";
			}
			else if (sVGStatus == "2")
			{
				text = "APF Run";
			}
			else if (sVGStatus == "3")
			{
				text = "SVG/APF Run";
			}
			else
			{
				text = this.SVGStatus;
			}
			this.label458.Text = text;
			this.label482.Text = this.sVPbus;
			this.label481.Text = this.sVNbus;
			this.label480.Text = this.sVbus;
			this.label478.Text = this.sTmpIpm;
			this.label477.Text = this.sTmpBoost;
			this.label479.Text = this.sTmpInv;
			this.label476.Text = this.sTmpResvd;
			this.label476.Text = this.sTmpResvd;

			string text2 = this.DeratingMode;
			string text3;
			// Known derating codes become short names. Codes not listed here, such as "2" or "8",
			// are shown as they are.
			if (text2 == "0")
			{
				text3 = "No";
			}
			else if (text2 == "1")
			{
				text3 = "PV";
			}
			else if (text2 == "3")
			{
				text3 = "AC";
			}
			else if (text2 == "4")
			{
				text3 = "Fac";
			}
			else if (text2 == "5")
			{
				text3 = "Tboost";
			}
			else if (text2 == "6")
			{
				text3 = "Tinv";
			}
			else if (text2 == "7")
			{
				text3 = "Control";
			}
			else if (text2 == "9")
			{
				text3 = "Overback by time";
			}
			else
			{
				text3 = this.DeratingMode;
			}
			this.label475.Text = text3;

			// For these model strings, label475 gets the raw DeratingMode value instead of the
			// name chosen above.
			if (ShineBus.Model.CommonHelper.DeviceNow == "MAX" || ShineBus.Model.CommonHelper.DeviceNow == "MAX-1500V" ||
			ShineBus.Model.CommonHelper.DeviceNow == "TL3-X" || ShineBus.Model.CommonHelper.DeviceNow == "WIT系列")
            {
				label475.Text = DeratingMode;
			}

			this.label483.Text = this.sPVISO;
		}
		/// <summary>
		/// Fills the plain inverter page for two PV inputs and eight strings. Unlike the SPH page,
		/// sEpvTime is shown as raw seconds.
		/// </summary>
		private void inverterRunDataShow()
		{
			this.label296.Text = this.sStatus;
			this.setFlowchart();
			this.sSn = ((this.sSn30 == "" || this.sSn30 == null) ? this.sSn10 : this.sSn30);
			this.label253.Text = this.sSn;
			this.label260.Text = this.sInvModule;
			this.label251.Text = this.sVersion + this.sVersionIn;
			this.label_AFCI.Text = Renrano.Shinebus.Helper.ShinebusHelperMainUI.AFCIVersionMain;
			this.label258.Text = this.sCommuVersion;
			this.label261.Text = this.sModbusVersion;
			this.textBox_mode.Text = sInvModule;//20230818设备型号同步
			this.textBox35_sn.Text = this.sSn;//20230818SN同步
			this.label247.Text = this.sVpv[0];
			this.label249.Text = this.sIpv[0];
			this.label219.Text = this.sPpvs[0];
			this.label246.Text = this.sVpv[1];
			this.label248.Text = this.sIpv[1];
			this.label218.Text = this.sPpvs[1];
			this.label225.Text = this.sPpv;
			this.label279.Text = this.sVacR;
			this.label280.Text = this.sIacR;
			this.label266.Text = this.sPacR;
			this.label273.Text = this.sVacS;
			this.label272.Text = this.sIacS;
			this.label265.Text = this.sPacS;
			this.label271.Text = this.sVacT;
			this.label270.Text = this.sIacT;
			this.label264.Text = this.sPacT;
			this.label267.Text = this.sFac;
			this.label262.Text = this.sPacActive;
			this.label302.Text = this.sPacActive;
			this.label287.Text = this.sPoutAprt;
			this.label283.Text = this.sTmpInv;
			this.label281.Text = this.sTmpIpm;
			this.label290.Text = this.sWarn;
			this.label289.Text = this.sFault;
			this.label288.Text = this.sIPF;
			this.label299.Text = this.sEdaypv;
			this.label300.Text = this.sEpv;
			this.label286.Text = this.sEpvTime;
			this.label317.Text = this.sIString[0];
			this.label318.Text = this.sVString[0];
			this.label315.Text = this.sIString[1];
			this.label316.Text = this.sVString[1];
			this.label313.Text = this.sIString[2];
			this.label314.Text = this.sVString[2];
			this.label311.Text = this.sIString[3];
			this.label312.Text = this.sVString[3];
			this.label309.Text = this.sIString[4];
			this.label310.Text = this.sVString[4];
			this.label307.Text = this.sIString[5];
			this.label308.Text = this.sVString[5];
			this.label305.Text = this.sIString[6];
			this.label306.Text = this.sVString[6];
			this.label303.Text = this.sIString[7];
			this.label304.Text = this.sVString[7];
		}
		/// <summary>
		/// Reads 125 registers from the address in CommonHelper.DeviceAdd with the given function
		/// code. It returns the 500 hex characters of register data, or "" on timeout, CRC mismatch
		/// or an exception response.
		/// </summary>
		private string getdata125(byte code, short addr)
		{
			string text = "";
			string text2 = "";
			int num = 0;
			bool isSuccess = false;
			string text3 = "";
			string str = "";
			string result = "";

			//20231014修改为后台的地址
			string sBackAdd = ShineBus.Model.CommonHelper.DeviceAdd;

			modbusSend(sBackAdd, code, addr, 125);
			// Polls up to 200 times with a 5 ms sleep each time, adding each chunk of received hex
			// text. It stops only when the text is exactly 2 * (3 + 250) + 4 = 510 characters:
			// address, function and byte count, then 250 data bytes, then a 2-byte CRC.
			for (; ; )
			{
				text2 = sRecvDataText();
				Thread.Sleep(5);
				num++;
				if (text2 != null)
				{
					text += text2;
					if (text.Length == 2 * (3 + 2 * 125) + 4)
					{
						isSuccess = true;
						break;
					}
				}
				if (num == 200)
				{
					break;
				}
			}
			if (isSuccess)
			{
				// The first 506 characters are the checked frame and the last 4 are the CRC. This
				// is compared case-insensitively with the CRC that crcHL computes.
				var val = text.Substring(0, 2 * (3 + 2 * 125));
				var crc = text.Substring(2 * (3 + 2 * 125), 4);
				byte[] bytes = CRCHelper.strToHexByte(val);
				string[] array = crcHL(bytes);
				if (text != null && crc.Trim().ToUpper() == (array[0] + array[1]).Trim().ToUpper())
				{
					string a = text.Substring(2, 2);
					// The second byte is the function code. Replies with 0x83, 0x84 or 0x86 are
					// Modbus exception responses, where the high bit is set, and give no data.
					if (a != "86" && a != "83" && a != "84")
					{
						// Skips 6 hex characters (address, function, byte count) and takes 500,
						// which is 250 bytes or the 125 requested registers.
						str = text.Substring(6, 500);//比对正确的话，通讯的有用数据从第三个字节开始
					}
				}
			}

			return str;
		}
	}
}

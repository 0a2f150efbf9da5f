/*
 * Builds WinForms grid views from register-map rows and decodes received register values back into
 * those rows. Most variants take a DataTable, either from ShinebusHelperMainUI.GetCreatetDataTable
 * or from the caller. They rename its columns by position, convert it to models and group them by
 * Funtion. ShinebusHelperMainUI.InitialUI then builds one GroupBox per group, sized from the
 * group's title fields. Every variant derives the address dictionary from the same model list in
 * its finally block. ResolveReceivedArrayData later decodes a batch of registers into the Value of
 * each matching model, so the returned list is the state both sides share.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Properties;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.ThirdPartAssistantProcess;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Renrano.Shinebus.Common
{
	/// <summary>
	/// Has no fields; each method works only on its arguments and on the models and controls passed
	/// in.
	/// </summary>
	public class UserControlCreate : IUserControlCreate
	{
		/// <summary>
		/// 创建动态控件
		/// </summary>
		/// <param name="type"></param>
		/// <param name="control"></param>
		/// <param name="AddrsssList"></param>
		/// <param name="ReadCount"></param>
		/// <param name="TablePanelInvoked"></param>
		/// <param name="GetlistControl"></param>
		/// <returns></returns>
		public List<DefaultFileModelMVVM> ToInitial(Type type, Control control, out Dictionary<string, List<ushort>> AddrsssList, int ReadCount, Action<TableLayoutPanel> TablePanelInvoked = null, Action<List<Control>> GetlistControl = null)
		{
			// Stays null until the table converts, so when the table is missing or an exception
			// occurs first, the finally block hands null to the address builder and the method
			// returns null.
			List<DefaultFileModelMVVM> lstElectricInformationModel = null;

			try
			{
				// Only the first table of the returned list is read.
				List<DataTable> dataTables = ShinebusHelperMainUI.GetCreatetDataTable(type);
				if (dataTables != null)
				{
					// Columns are named by position: column 0 becomes Funtion, column 1 Name, and
					// so on. The table's column order must match this list. A table with more than
					// these 17 columns makes objs[i] throw; the catch logs it and the method
					// returns null.
					List<string> objs = new List<string> { "Funtion", "Name", "StartAddress", "Ratio", "Type", "Count", "PraName", "Unit", "EnTitle",
							"Remark","DataSource","Value","FuncCode","SecGroupTitleName","SecGroupLeftTitleName","RowCount","ColCount"};
					List<string> propertyInfos = typeof(DefaultFileModelMVVM).GetAllProperties().Select(o => o.Name).ToList();

					for (int i = 0; i < dataTables[0].Columns.Count; i++)
					{
						// Renames the columns of the helper's table in place rather than on a
						// copy.
						dataTables[0].Columns[i].ColumnName = objs[i];
					}

					if (lstElectricInformationModel == null)
						lstElectricInformationModel = DuiHelperConvert.DataTableToList<DefaultFileModelMVVM>(dataTables[0]);


					if (lstElectricInformationModel != null && lstElectricInformationModel.Count > 0)
					{
						// GroupBy keeps the order in which each Funtion value first appears, so
						// the group boxes are built and added in table order.
						var listGroup = lstElectricInformationModel.Select(o => new { func = o.Funtion, name = o.SecGroupLeftTitleName }).GroupBy(o => o.func).ToList();
						if (listGroup != null)
						{
							for (int i = 0; i < listGroup.Count; i++)
							{
                                List<string> row_colname = listGroup[i].ToList().Distinct().Select(o => o.name).ToList();//获取该组包含的最大行与宽
								// Re-collects the full models of this group from the main list,
								// keeping their original order.
								List<DefaultFileModelMVVM> items = lstElectricInformationModel.Where(o => o.Funtion == listGroup[i].Key).ToList();

								//获取分组一些表格所需数据，标题列，标题行，行列数
								List<string> stringsRows = items.Where(o => !string.IsNullOrEmpty(o.SecGroupTitleName)).Select(x => x.SecGroupTitleName).Distinct().ToList();
								List<string> stringscols = items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).Distinct().ToList();
								//判断这个表格是否开启
								bool isHasrow = true;
								bool isHascol = true;
								//表格是否有名字
								{



									// With no left titles, the column captions become indexes.
									// Example: titles A,B,A,B,A give stringsRows [A,B], and
									// IsSameData returns 3 because A occurs three times. That
									// makes stringscols ["0","1","2"] with isHasrow false, and
									// isHascol set true because row titles exist.
									if (stringscols.Count == 0)
									{
										isHasrow = false;
										var hascounttable = IsSameData(items.Where(o => !string.IsNullOrEmpty(o.SecGroupTitleName)).Select(x => x.SecGroupTitleName).ToList());
										stringscols = Enumerable.Range(0, hascounttable).Select(o => o.ToString()).ToList();
										var listcolname = stringsRows.Distinct().ToList().Count;
										if (listcolname != 0)
										{
											stringsRows = stringsRows.Distinct().ToList().Select(o => o.ToString()).ToList();
											isHascol = true;
										}
									}

									// This is the mirror case: with no top titles, the row
									// captions become indexes sized by the most repeated left
									// title. If both title fields are empty, IsSameData returns 0
									// here and above, both lists stay empty and both flags end
									// false.
									if (stringsRows.Count == 0)
									{
										isHascol = false;
										var hascounttable = IsSameData(items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).ToList());
										stringsRows = Enumerable.Range(0, hascounttable).Select(o => o.ToString()).ToList();
										var listcolname = stringscols.Distinct().ToList().Count;
										if (listcolname != 0)
										{
											stringscols = stringscols.Distinct().ToList().Select(o => o.ToString()).ToList();
											isHasrow = true;
										}
									}
								}

								// Used only when no titles exist at all. RowCount of "3" gives
								// columns ["0","1","2"]. A value that does not parse as an int
								// gives five, and a negative number makes Enumerable.Range throw
								// into the catch.
								if (stringscols.Count == 0)
									getRandomstring(items[0].RowCount, out stringscols);
								if (stringsRows.Count == 0)
									getRandomstring(items[0].ColCount, out stringsRows);

								List<Control> controls = [];



								//创建表格
								(GroupBox, TableLayoutPanel) valueTuple = ShinebusHelperMainUI.InitialUI(stringsRows, items, stringscols, "Value", listGroup[i].Key, isHascol, isHasrow);
								// Every group holds at least one model, so this branch runs for
								// each group. The GroupBox is attached to the target control, and
								// the inner panel goes to the optional callback.
								if (items != null && items.Count > 0)
								{
									//测试用
									if (TablePanelInvoked != null)
										TablePanelInvoked(valueTuple.Item2);

									controls.Add(valueTuple.Item1);
									control.Controls.Add(valueTuple.Item1);
								}
								//测试用访问拿到控件集合
								if (GetlistControl != null)
									GetlistControl(controls);
							}
						}
					}

				}
			}
			catch (Exception e)
			{
				// Errors are only logged; the finally block still builds the address dictionary,
				// and the caller receives whatever list exists so far.
				DuiHelperLog.WriteErrorLog(e, LogType.Error, 1);
			}
			finally
			{
				// Runs on every path, because the out parameter must be assigned even after an
				// exception. In the default unchecked context the cast wraps ReadCount, so 70000
				// becomes 4464 and -1 becomes 65535.
				AddrsssList = ShinebusHelperMainUI.InitialRegisterAddressCode_DefaultFileModelMVVM(lstElectricInformationModel, (ushort)ReadCount);

			}
			// The list holds every converted row, including those of groups whose UI building was
			// reached before any failure.
			return lstElectricInformationModel;
		}



		/// <summary>
		/// 创建动态控件
		/// </summary>
		/// <param name="type"></param>
		/// <param name="AddrsssList"></param>
		/// <param name="ReadCount"></param>
		/// <param name="TablePanelInvoked"></param>
		/// <param name="GetlistControl"></param>
		/// <returns></returns>
		public List<DefaultFileModelMVVM> ToInitial(Type type, out Dictionary<string, List<ushort>> AddrsssList, int ReadCount, Action<TableLayoutPanel> TablePanelInvoked = null, Action<List<Control>> GetlistControl = null)
		{
			// Same flow as the overload above, except that the built group boxes are never
			// attached to a parent control.
			List<DefaultFileModelMVVM> lstElectricInformationModel = null;

			try
			{
				List<DataTable> dataTables = ShinebusHelperMainUI.GetCreatetDataTable(type);
				if (dataTables != null)
				{
					// This table layout has 19 positional columns, with En_Function second and
					// IsHasResolveAction last. A table with more columns throws while renaming,
					// and the method returns null.
					List<string> objs = new List<string> { "Funtion", "En_Function", "Name", "StartAddress", "Ratio", "Type", "Count", "PraName", "Unit", "EnTitle",
							"Remark","DataSource","Value","FuncCode","SecGroupTitleName","SecGroupLeftTitleName","RowCount","ColCount","IsHasResolveAction"};
					List<string> propertyInfos = typeof(DefaultFileModelMVVM).GetAllProperties().Select(o => o.Name).ToList();

					for (int i = 0; i < dataTables[0].Columns.Count; i++)
					{
						dataTables[0].Columns[i].ColumnName = objs[i];
					}

					if (lstElectricInformationModel == null)
						lstElectricInformationModel = DuiHelperConvert.DataTableToList<DefaultFileModelMVVM>(dataTables[0]);


					if (lstElectricInformationModel != null && lstElectricInformationModel.Count > 0)
					{
						// Each distinct Funtion value becomes one grid, in order of first
						// appearance.
						var listGroup = lstElectricInformationModel.Select(o => new { func = o.Funtion, name = o.SecGroupLeftTitleName }).GroupBy(o => o.func).ToList();
						if (listGroup != null)
						{
							for (int i = 0; i < listGroup.Count; i++)
							{
                                List<string> row_colname = listGroup[i].ToList().Distinct().Select(o => o.name).ToList();//获取该组包含的最大行与宽
								List<DefaultFileModelMVVM> items = lstElectricInformationModel.Where(o => o.Funtion == listGroup[i].Key).ToList();

								//获取分组一些表格所需数据，标题列，标题行，行列数
								List<string> stringsRows = items.Where(o => !string.IsNullOrEmpty(o.SecGroupTitleName)).Select(x => x.SecGroupTitleName).Distinct().ToList();
								List<string> stringscols = items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).Distinct().ToList();
								//判断这个表格是否开启
								bool isHasrow = true;
								bool isHascol = true;
								//表格是否有名字
								{



									// Fills missing column captions with indexes sized by the most
									// repeated top title, exactly as in the first overload.
									if (stringscols.Count == 0)
									{
										isHasrow = false;
										var hascounttable = IsSameData(items.Where(o => !string.IsNullOrEmpty(o.SecGroupTitleName)).Select(x => x.SecGroupTitleName).ToList());
										stringscols = Enumerable.Range(0, hascounttable).Select(o => o.ToString()).ToList();
										var listcolname = stringsRows.Distinct().ToList().Count;
										if (listcolname != 0)
										{
											stringsRows = stringsRows.Distinct().ToList().Select(o => o.ToString()).ToList();
											isHascol = true;
										}
									}

									// Fills missing row captions with indexes sized by the most
									// repeated left title.
									if (stringsRows.Count == 0)
									{
										isHascol = false;
										var hascounttable = IsSameData(items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).ToList());
										stringsRows = Enumerable.Range(0, hascounttable).Select(o => o.ToString()).ToList();
										var listcolname = stringscols.Distinct().ToList().Count;
										if (listcolname != 0)
										{
											stringscols = stringscols.Distinct().ToList().Select(o => o.ToString()).ToList();
											isHasrow = true;
										}
									}
								}

								// Uses the RowCount and ColCount text of the group's first model,
								// with five as the default when it is not a number.
								if (stringscols.Count == 0)
									getRandomstring(items[0].RowCount, out stringscols);
								if (stringsRows.Count == 0)
									getRandomstring(items[0].ColCount, out stringsRows);

								List<Control> controls = [];



								//创建表格
								(GroupBox, TableLayoutPanel) valueTuple = ShinebusHelperMainUI.InitialUI(stringsRows, items, stringscols, "Value", listGroup[i].Key, isHascol, isHasrow);
								if (items != null && items.Count > 0)
								{
									//测试用
									if (TablePanelInvoked != null)
										TablePanelInvoked(valueTuple.Item2);

									// Since nothing here adds the box to a parent, the caller can
									// reach these controls only through GetlistControl, which
									// receives a new one-item list per group.
									controls.Add(valueTuple.Item1);
								}
								//测试用访问拿到控件集合
								if (GetlistControl != null)
									GetlistControl(controls);
							}
						}
					}

				}
			}
			catch (Exception e)
			{
				DuiHelperLog.WriteErrorLog(e, LogType.Error, 1);

			}
			finally
			{
				// Computes the address dictionary from the converted list, or from null when
				// conversion never happened.
				AddrsssList = ShinebusHelperMainUI.InitialRegisterAddressCode_DefaultFileModelMVVM(lstElectricInformationModel, (ushort)ReadCount);

			}
			return lstElectricInformationModel;
		}
		/// <summary>
		/// Returns how often the most frequent string occurs, or 0 for a null or empty list.
		/// Example: ["A","B","A"] gives 2, and empty strings count like any other value.
		/// </summary>
		public int IsSameData(List<string> strings)
		{
			int count = 0;
			if (strings != null && strings.Count() > 0)
				count = strings.GroupBy(x => x)
				   .Select(g => new { key = g.Key, count = g.Count() })
				   .OrderByDescending(k => k.count)
				   .ToList()[0].count;
			return count;

		}
		/// <summary>
		/// Builds a .NET custom numeric format whose count of decimal zeros follows the ratio's
		/// magnitude.
		/// </summary>
		public static string GetRatioString(double ratio)
		{
			// A zero ratio gives an integer-only format.
			if (ratio == 0) return "#0";

			// The digit count is the truncated base-10 log plus one, and one fewer zero is
			// emitted. Ratio 100 gives 3 and "#0.00", ratio 10 gives "#0.0", ratio 5 gives 1 and
			// "#0.". Ratios below 1, negatives included, also yield "#0.".
			int decimalPlaces = ratio < 1 ? 0 : (int)Math.Log10(ratio) + 1;
			return "#0." + new string('0', Math.Max(0, decimalPlaces - 1));
		}


		/// <summary>
		/// ReceivedListData[i] is the register at address firstAdd + i. Each model whose
		/// StartAddress text equals that decimal address and whose hex FuncCode equals sRecvCode
		/// gets decoded text in Value. Several models may share one register, and each is decoded
		/// from it separately.
		/// </summary>
		public void ResolveReceivedArrayData(List<DefaultFileModelMVVM> lstElectricInformationModel, List<int> ReceivedListData, ushort firstAdd, Control control, string sRecvCode)
		{
			try
			{
				int number = ReceivedListData.Count;
				for (int i = 0; i < number; i++)
				{
					int add = firstAdd + i;
					// sRecvCode must be hex; a non-hex code throws on the first register, and
					// nothing in the batch is updated.
					ushort dataCode = Convert.ToUInt16(sRecvCode, 16);
					ushort valueH = (ushort)ReceivedListData[i];//获取到的字节点的值
					// Every model's FuncCode is parsed as hex here too. One that is not hex
					// throws, and the catch abandons all registers after that point.
					List<DefaultFileModelMVVM> items = lstElectricInformationModel.FindAll(o => o.StartAddress == add.ToString() && dataCode == Convert.ToUInt16(o.FuncCode, 16)).ToList();
					for (int j = 0; j < items.Count; j++)
					{
						var itemPara = items[j];
						string finalData = "";
						if (itemPara != null)
						{
							string sType = itemPara.Type;
							int iCount = itemPara.Count;


							//是否有自定义解析
							var func = itemPara.DataModel as DefaultFileModel;
							if (func.ToResolveAction != null)
								finalData = func.ToResolveAction?.Invoke(itemPara, i, ReceivedListData, add, sRecvCode);
							else
							{
								if (sType != null)
								{

									// Only types containing one of these keywords go through the
									// enum parse. The ReadH8/L8/H4/L4 names contain none of them
									// and fall to the exact-match branches below. A name that
									// matches no enum member leaves finalData empty.
									if (sType.Contains("16") || sType.Contains("32") || sType.Contains("Readbit") || sType.Contains("String") || sType.Contains("Bit") || sType.Contains("Reading2Byte") || sType.Contains("Ushort") || sType.Contains("Short"))
									{
										if (Enum.TryParse<ReadRegisterType>(sType.Trim(), out ReadRegisterType readRegisterType))
										{
											switch (readRegisterType)
											{
												case ReadRegisterType.Reading2ByteS:
													// Two-register values combine this register with the
													// next one. When this register is the last in the
													// batch, continue skips the whole model, so its
													// Value keeps its previous text. With any Count
													// other than 2, finalData stays empty.
													if (iCount == 2)
													{
														if (i + 1 == ReceivedListData.Count)
															continue;
														else
															finalData = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(itemPara.Ratio, valueH, (ushort)ReceivedListData[i + 1]);
													}
													break;
												case ReadRegisterType.Reading2Byte:
													if (iCount == 2)
													{
														if (i + 1 == ReceivedListData.Count)
															continue;
														else
															finalData = DuiHelperModbusProtocol.GetTwoRegisterValue(itemPara.Ratio, valueH, (ushort)ReceivedListData[i + 1]);
													}
													break;
												// A Count of 2 reads a pair; otherwise the single
												// register is scaled by Ratio as unsigned.
												case ReadRegisterType.ReadUshort:
													if (iCount == 2)
													{
														if (i + 1 == ReceivedListData.Count)
															continue;
														else
															finalData = DuiHelperModbusProtocol.GetTwoRegisterU16Value(itemPara.Ratio, valueH, (ushort)ReceivedListData[i + 1]);
													}
													else
														finalData = DuiHelperModbusProtocol.GetUshortRegister(itemPara.Ratio, valueH);

													break;
												// With a Count other than 2, the register is passed
												// reinterpreted as short, so 0xFFFF becomes -1 and
												// takes the signed path.
												case ReadRegisterType.ReadShort:
													if (iCount == 2)
													{
														if (i + 1 == ReceivedListData.Count)
															continue;
														else
															finalData = DuiHelperModbusProtocol.GetTwoRegister16Value(itemPara.Ratio, valueH, (ushort)ReceivedListData[i + 1]);
													}
													else
														finalData = DuiHelperModbusProtocol.GetUshortRegister(itemPara.Ratio, (short)valueH);

													break;
												case ReadRegisterType.Bit:
													// PraName must hold the bit position as a ushort;
													// otherwise finalData stays empty. Count and the
													// position go in the same argument order as the
													// ReadH8/ReadL8 calls below, which pass 8 and 8 or 8
													// and 0.
													if (ushort.TryParse(itemPara.PraName, out ushort iSite))
													{
														finalData = DuiHelperModbusProtocol.ReadValue(iCount, iSite, (ushort)ReceivedListData[i]).ToString();

													}

													break;
												// Reads Count consecutive registers starting at this
												// one. If they run past the batch end, the index
												// throws and the catch ends the whole batch.
												case ReadRegisterType.ReadLString:
													for (int k = 0; k < iCount; k++)
													{
														// BitConverter gives the bytes in machine order; on
														// the usual little-endian hosts, Reverse puts the
														// high byte first. Each byte is decoded alone as
														// UTF-8, so register 0x4142 yields "AB", and any
														// byte of 0x80 or above becomes a replacement
														// character.
														var BitConverters = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().ToList().Select(O => System.Text.Encoding.UTF8.GetString([O])).ToList();
														string strs = string.Join("", BitConverters);
														finalData += strs;
													}

													break;
												// This type produces no text, so only the unit, if
												// any, reaches Value.
												case ReadRegisterType.ReadString:
													break;
												case ReadRegisterType.ReadRString:
													for (int k = 0; k < iCount; k++)
													{
														var BitConverters = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().ToList().Select(O => System.Text.Encoding.UTF8.GetString([O])).ToList();
														string strs = string.Join("", BitConverters);
														finalData += strs;
													}
													break;
												default:
													break;
											}
										}
									}
									else if (sType == "ReadH8")
									{

										// These four branches are matched by exact name, so
										// surrounding spaces or a different case leave finalData
										// empty.
										finalData = DuiHelperModbusProtocol.ReadValue(8, 8, (ushort)ReceivedListData[i]).ToString();
									}
									else if (sType == "ReadL8")
									{

										finalData = DuiHelperModbusProtocol.ReadValue(8, 0, (ushort)ReceivedListData[i]).ToString();
									}
									else if (sType == "ReadH4")
									{
										finalData = DuiHelperModbusProtocol.ReadValue(4, 4, (ushort)ReceivedListData[i]).ToString();

									}
									else if (sType == "ReadL4")
									{
										finalData = DuiHelperModbusProtocol.ReadValue(4, 0, (ushort)ReceivedListData[i]).ToString();
									}


									// DataSource maps the decoded text to a display name. Every
									// colon is turned into a space before the lookup, and an empty
									// result keeps the decoded text.
									if (itemPara.PraName != null && !string.IsNullOrEmpty(itemPara.DataSource))
									{
										string ss = itemPara.DataSource.Replace(':', ' ').Trim();
										string sourceName = ControlCmdData.GetDataSource(finalData, ss);
										if (!string.IsNullOrEmpty(sourceName))
										{
											finalData = sourceName;
										}
									}

								}
							}
							// The unit is appended even when finalData is empty, giving for
							// example " V".
							if (itemPara.Unit != null && !string.IsNullOrEmpty(itemPara.Unit))
								finalData += " " + itemPara.Unit.Trim();
							// finalData and itemPara are declared inside the loops, so each queued
							// update keeps its own values even if it runs after the loop moves on.
							HelperWin.UpdateUI(control, () =>
							{

								itemPara.Value = finalData;
							});
						}
					}

				}

			}
			catch (Exception e)
			{
				// An exception ends the whole batch; models already handed to UpdateUI keep those
				// updates.
				DuiHelperLog.WriteErrorLog(e, LogType.Error, 1);
			}
		}


		/// <summary>
		/// Produces index captions "0" to "n-1" from a numeric string.
		/// </summary>
		private void getRandomstring(string num, out List<string> strings)
		{
			string str = num;
			// Default count used when num is null or not an integer.
			int count = 5;
			if (int.TryParse(num, out int number))
				count = number;

			strings = Enumerable.Range(0, count).Select(o => o.ToString()).ToList();

		}
		/// <summary>
		/// 创建动态控件
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="control"></param>
		/// <param name="AddrsssList"></param>
		/// <param name="ReadCount"></param>
		/// <param name="TablePanelInvoked"></param>
		/// <param name="GetlistControl"></param>
		/// <returns></returns>
		public List<VM_UniformModelMVVMModel> ToInitial_VM_UniformModelMVVMModel2(DataTable dt, Control control, out Dictionary<string, List<ushort>> AddrsssList, int ReadCount, Action<TableLayoutPanel> TablePanelInvoked = null, Action<List<Control>> GetlistControl = null)
		{
			// Same pipeline as ToInitial, but for a caller-supplied table and
			// VM_UniformModelMVVMModel rows, with their own address builder.
			List<VM_UniformModelMVVMModel> lstElectricInformationModel = null;

			try
			{

				if (dt != null)
				{
					// Column names come from the public fields of UniformModelModel, applied by
					// position; a table with more columns than there are fields throws and is
					// logged.
					List<string> objs = typeof(UniformModelModel).GetFields().Select(o => o.Name ?? "").ToList();
					List<string> propertyInfos = typeof(VM_UniformModelMVVMModel).GetProperties().Select(propertyInfo =>
					{
						var cusAtts = propertyInfo.GetCustomAttributes();
						foreach (var item in cusAtts)
						{
							var att = item as AutoUpdateSecModelAttribute;
							if (att != null)
							{
								return att.ChineseName;
							}
							break;
						}
						return "";
					}).ToList();


					for (int i = 0; i < dt.Columns.Count; i++)
					{
						// This renames the caller's DataTable in place, so the caller sees the new
						// names afterwards.
						dt.Columns[i].ColumnName = objs[i];
					}

					if (lstElectricInformationModel == null)
						lstElectricInformationModel = DuiHelperConvert.DataTableToList<VM_UniformModelMVVMModel>(dt);


					if (lstElectricInformationModel != null && lstElectricInformationModel.Count > 0)
					{
						var listGroup = lstElectricInformationModel.Select(o => new { func = o.Funtion, name = o.SecGroupLeftTitleName }).GroupBy(o => o.func).ToList();
						if (listGroup != null)
						{
							for (int i = 0; i < listGroup.Count; i++)
							{
                                List<string> row_colname = listGroup[i].ToList().Distinct().Select(o => o.name).ToList();//获取该组包含的最大行与宽
								List<VM_UniformModelMVVMModel> items = lstElectricInformationModel.Where(o => o.Funtion == listGroup[i].Key).ToList();

								//获取分组一些表格所需数据，标题列，标题行，行列数
								List<string> stringsRows = items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).Distinct().ToList();
								// Both captions read SecGroupLeftTitleName, so rows and columns
								// are the same list. The fallback blocks below run only when a
								// group has no left titles at all. Then IsSameData returns 0, both
								// flags end false, and RowCount and ColCount decide the size.
								List<string> stringscols = items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).Distinct().ToList();
								//判断这个表格是否开启
								bool isHasrow = true;
								bool isHascol = true;
								//表格是否有名字
								{



									// Reached only when the group has no left titles, so the index
									// list built here is empty.
									if (stringscols.Count == 0)
									{
										isHasrow = false;
										var hascounttable = IsSameData(items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).ToList());
										stringscols = Enumerable.Range(0, hascounttable).Select(o => o.ToString()).ToList();
										var listcolname = stringsRows.Distinct().ToList().Count;
										if (listcolname != 0)
										{
											stringsRows = stringsRows.Distinct().ToList().Select(o => o.ToString()).ToList();
											isHascol = true;
										}
									}

									if (stringsRows.Count == 0)
									{
										isHascol = false;
										var hascounttable = IsSameData(items.Where(o => !string.IsNullOrEmpty(o.SecGroupLeftTitleName)).Select(x => x.SecGroupLeftTitleName).ToList());
										stringsRows = Enumerable.Range(0, hascounttable).Select(o => o.ToString()).ToList();
										var listcolname = stringscols.Distinct().ToList().Count;
										if (listcolname != 0)
										{
											stringscols = stringscols.Distinct().ToList().Select(o => o.ToString()).ToList();
											isHasrow = true;
										}
									}
								}

								// The usual path for untitled groups: sizes come from the first
								// model's RowCount and ColCount, defaulting to five.
								if (stringscols.Count == 0)
									getRandomstring(items[0].RowCount, out stringscols);
								if (stringsRows.Count == 0)
									getRandomstring(items[0].ColCount, out stringsRows);

								List<Control> controls = [];



								//创建表格
								(GroupBox, TableLayoutPanel) valueTuple
									= ShinebusHelperMainUI.InitialUI(stringsRows, items, stringscols, "Value", listGroup[i].Key, isHascol, isHasrow);
								if (items != null && items.Count > 0)
								{
									//测试用
									if (TablePanelInvoked != null)
										TablePanelInvoked(valueTuple.Item2);

									controls.Add(valueTuple.Item1);
									control.Controls.Add(valueTuple.Item1);
								}
								//测试用访问拿到控件集合
								if (GetlistControl != null)
									GetlistControl(controls);
							}
						}
					}

					// This return and the one after finally give the same list; either way the
					// finally block runs first and fills AddrsssList.
					if (lstElectricInformationModel != null && lstElectricInformationModel.Count > 0)
					{
						return lstElectricInformationModel;
					}
				}
			}
			catch (Exception e)
			{
				DuiHelperLog.WriteErrorLog(e, LogType.Error, 1);

				// Returns the partly processed list, or null when conversion failed.
				return lstElectricInformationModel;
			}
			finally
			{
				// The dictionary is built from the converted list, or from null when the table was
				// null or failed to convert.
				AddrsssList = ShinebusHelperMainUI.InitialRegisterAddressCode_VM_UniformModelMVVMModel(lstElectricInformationModel, (ushort)ReadCount);

			}
			return lstElectricInformationModel;
		}

		/// <summary>
		/// 创建动态控件
		/// </summary>
		/// <param name="vM_UniformModelMVVMModel"></param>
		/// <param name="control"></param>
		/// <param name="AddrsssList"></param>
		/// <param name="ReadCount"></param>
		/// <param name="TablePanelInvoked"></param>
		/// <param name="GetlistControl"></param>
		/// <returns></returns>
		public List<VM_UniformModelMVVMModel> ToInitial_VM_UniformModelMVVMModel(List<VM_UniformModelMVVMModel> vM_UniformModelMVVMModel, Control control, out Dictionary<string, List<ushort>> AddrsssList, int ReadCount, Action<TableLayoutPanel> TablePanelInvoked = null, Action<List<Control>> GetlistControl = null)
		{
			// Lays out caller-supplied models directly, without a table or InitialUI. There is one
			// GroupBox per SecGroupLeftTitleName value, each holding a grid of bound labels,
			// stacked down column 0 of the target panel.
			try
			{







				List<string> objs = typeof(UniformModelModel).GetFields().Select(o => o.Name ?? "").ToList();
				List<string> propertyInfos = typeof(VM_UniformModelMVVMModel).GetProperties().Select(propertyInfo =>
				{
					var cusAtts = propertyInfo.GetCustomAttributes();
					foreach (var item in cusAtts)
					{
						var att = item as AutoUpdateSecModelAttribute;
						if (att != null)
						{
							return att.ChineseName;
						}
						break;
					}
					return "";
				}).ToList();





				if (vM_UniformModelMVVMModel != null && vM_UniformModelMVVMModel.Count > 0)
				{

					#region 数据分析放置容器控件到UI界面
					// The target must be a TableLayoutPanel. Any other control leaves panel null,
					// and the first use throws into the catch, so nothing is drawn.
					TableLayoutPanel panel = control as TableLayoutPanel;
					// Grouping key and caption are both the left title, so each distinct left
					// title becomes one box, in first-appearance order.
					var listGroup = vM_UniformModelMVVMModel.Select(o => new { func = o.SecGroupLeftTitleName, name = o.SecGroupLeftTitleName, itemDataModel = o }).GroupBy(o => o.func).ToList();
					if (listGroup != null)
					{
						for (int i = 0; i < listGroup.Count; i++)
						{


							#region 绘制
							// Each group gets a percent row of equal weight, so the boxes share
							// the panel's height evenly.
							panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
							var itemFuntion = listGroup[i];

							int Col = 0;
							int Row = 0;
							Color color = Color.FromArgb(222, 224, 227);
							GroupBox groupBoxes = new()
							{
								ForeColor = Color.DodgerBlue,
								Font = new Font("微软雅黑", 9, FontStyle.Bold),
								Dock = DockStyle.Fill,
								BackColor = color
							};

							var itemsFuntion = itemFuntion.ToList();
							TableLayoutPanel itemPanel = new()
							{
								Dock = DockStyle.Fill,
								BackColor = color,

							};
							itemPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
							// Labels wrap after column index colCount, so a row holds colCount + 1
							// labels.
							int colCount = 3;
							for (int j = 0; j < itemsFuntion.Count; j++)
							{
								VM_UniformModelMVVMModel vM_Uniform = itemsFuntion[j].itemDataModel;
								itemPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));



								// Mutates the caller's models: the _PM and _BM markers are removed
								// from Name before binding, and a null Name throws.
								vM_Uniform.Name = vM_Uniform.Name.Replace("_PM", "");
								vM_Uniform.Name = vM_Uniform.Name.Replace("_BM", "");

								groupBoxes.Text = vM_Uniform.SecGroupLeftTitleName;
								// Groups titled with "系统信息" use two labels per row; all others use
								// four.
								if (groupBoxes.Text.Contains("系统信息"))
								{
									colCount = 1;
								}
								else
								{
									colCount = 3;
								}

								ShineBus.UI.CustomUILabel customLabelName = new(vM_Uniform, "Name", "Value")
								{
									BackColor = color,
								};
								itemPanel.Controls.Add(customLabelName, Col, Row);

								// Trace with colCount 3: items land at columns 0, 1, 2 and 3 of
								// row 0, and the fourth wraps Col to 0. The next item starts row
								// 1, which gets its own 25-pixel style.
								if (Col == colCount)
								{
									Col = 0;
									itemPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
									Row++;
								}
								else
								{
									itemPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));

									Col++;
								}
							}
							groupBoxes.Controls.Add(itemPanel);
							// Group i goes in row i of the outer panel, matching the row style
							// added for it above.
							panel.Controls.Add(groupBoxes, 0, i);
							#endregion
						}
						// The trailing auto-size row comes after all group rows.
						panel.RowStyles.Add(new RowStyle(SizeType.AutoSize, 2f));

					}
					#endregion
				}








				// Hands back the same list it received, now with cleaned names, so the caller's
				// references stay valid.
				if (vM_UniformModelMVVMModel != null && vM_UniformModelMVVMModel.Count > 0)
				{
					return vM_UniformModelMVVMModel;

				}
			}
			catch (Exception e)
			{
				DuiHelperLog.WriteErrorLog(e, LogType.Error, 1);

				return vM_UniformModelMVVMModel;
			}
			finally
			{
				// The address dictionary is built from the input list on every path, even when
				// drawing threw or the list was null.
				AddrsssList = ShinebusHelperMainUI.InitialRegisterAddressCode_VM_UniformModelMVVMModel(vM_UniformModelMVVMModel, (ushort)ReadCount);

			}
			return vM_UniformModelMVVMModel;
		}

	}


}

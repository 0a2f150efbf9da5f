/*
 * Runs a firmware update of a serial device as a fixed sequence of steps from one call to
 * programAutoSelectFile. The field schedule picks the step the switch runs. Each step builds a
 * frame that starts with the device address from CommonHelper.DeviceAdd and waits for reply text
 * from sRecvDataText. The reply is checked for length, CRC and Modbus-style exception codes, and
 * the step then either advances schedule or sets bo to stop. The steps run in this order: switch
 * to 38400 baud, request update mode, send the file length, send the file CRC32, erase, stream the
 * file in blocks, send an end command, and poll progress. Status goes out through lab21, lab10 and
 * Threadingtips, and the port is closed at the end.
 */
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.Component.Cls;
using Renrano.DuiHelpers;
using Renrano.Shinebus;
using Renrano.Shinebus.Helper;
using ScottPlot;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using static ShineBus.SerialPortHelper.CRCHelper;
using Helper = Renrano.Shinebus.Helper;

namespace ShineBus
{
	public partial class MainForm : Form, IApplication
	{
		/// <summary>
		/// 操作等待线程
		/// </summary>
		private void programAutoSelectFile()
		{
			// Exceptions that no step handles end in the catch at the bottom. Examples are a
			// non-numeric device address, a file over int.MaxValue bytes in step 2, and a file
			// name without '.' in step 7.
			try
			{
				CRC crc = new CRC();
				// schedule starts at 0 on every run. sBaudrate stays empty unless step 0 succeeds,
				// and that decides whether the baud restore runs after the steps.
				schedule = 0;
				sBaudrate = "";
				sResultProgressRate = "";
				// sCom holds the device address as decimal text, and each frame takes its first
				// byte from it through ToString("x2"). For example, "17" becomes "11".
				string sCom = CommonHelper.DeviceAdd;
				// With the port closed, the method does nothing and shows no message.
				if (serialPort1.IsOpen)
				{
					if (string.IsNullOrEmpty(cn.filename))
					{
						MessageBox.Show("Please select a file first");
					}
					else
					{
						// bo is the stop flag. Steps set it on final success or failure, and the
						// outer loop exits after the step that set it.
						bool bo = false;
						// 判断串口是否打开，如果打开则执行下一步操作
						if (serialPort1.IsOpen)
						{
							// The outer loop allows eight passes, and each pass runs the step
							// named by schedule. A step that neither advances schedule nor sets bo
							// runs again on the next pass. The eight passes therefore cover
							// retried steps as well as steps 0 to 7.
							for (int t = 0; t <= 7; t++)
							{
								switch (schedule)
								{
									case 0:
										lab21 = "设置波特率";
										Threadingtips();
										// ok counts attempts within this pass. Each attempt sends
										// the first write, waits 150 ms and reads the reply once.
										int ok = 0;
										while (ok <= 6)
										{
											// 读取波特率进行判断
											modbusSend(sCom, 0x06, 2, 1);
											Thread.Sleep(150);
											string reb = sRecvDataText();
											if (reb != null)
											{
												// A valid reply is exactly 16 hex characters, the 8
												// bytes of a Modbus write-single-register echo. An
												// empty or wrong-length reply takes this path. When
												// ok passes 6 here, the while loop ends with bo
												// still false and the outer loop enters step 0
												// again. On the last pass (t == 7) the user is asked
												// to press update again.
												if (string.IsNullOrEmpty(reb) || reb.Length != 16)
												{
													if (t == 7 && ok == 6)
													{

														ShinebusHelpWin.ShowMessage("设置波特率失败,请重新点击更新");
													}
													ok++;
													continue;
												}
												else
												{
													// Characters 2 and 3 hold the function byte. 0x86,
													// 0x83 and 0x84 are 0x06, 0x03 and 0x04 with the
													// high bit set, which Modbus uses for exception
													// replies, so any of them counts as a refusal.
													string bootstr_temp = reb.Substring(2, 2);
													if (bootstr_temp != "86" && bootstr_temp != "83" && bootstr_temp != "84")
													{
														// 读取波特率返回正确数据则继续执行读波特率操作
														modbusSend(sCom, 0x06, 22, 1);
														Thread.Sleep(150);
														string rec = sRecvDataText();
														if (rec != null && rec.Length == 16)
														{
															string bootstr = rec.Substring(2, 2);
															if (bootstr != "86" && bootstr != "83" && bootstr != "84")
															{
																// 对波特率高低值进行判断
																sBaudrate = bot;
																schedule++;
																// 关闭串口赋值波特率进行下一步操作
																serialPort1.Close();
																// The port reopens at 38400 baud, 8 data bits, no
																// parity and one stop bit on the port named by com.
																// Every later step talks at this rate.
																serialPort1.Parity = Parity.None;
																serialPort1.BaudRate = 38400;
																serialPort1.DataBits = 8;
																serialPort1.StopBits = StopBits.One;
																serialPort1.PortName = com;
																serialPort1.Open();
																// The five-second pause comes before the first frame
																// at the new rate. The break leaves only the while
																// loop, and the case's break then ends this pass
																// with schedule at 1.
																Thread.Sleep(5000);
																break;
															}
														}
													}
												}
											}
											// This check is reached after a null reply or a
											// refused one, and on the attempt where ok is 6 it
											// fails the step and stops the run.
											if (ok >= 6)
											{
												lab21 = "设置波特率失败";
												Threadingtips();
												texbox = sSetData;
												schedule = 0;
												bo = true;
												break;
											}
											ok++;
										}
										break;
									case 1:
										lab21 = "等待系统就绪";
										Threadingtips();
										// str is only used for .hex files. Its address byte comes
										// from sCom, and the CRC is computed
										// over a frame built from the same prefix. The frame that
										// is actually sent uses sCom as its address.
										string str1 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"06001f0010"}");
										// crcHL returns the two CRC bytes as hex text. They are
										// appended in the returned order, and later steps expect
										// replies to carry them in that same order.
										byte[] bytes = crc.strToHexByte(str1);
										string[] hex1 = crcHL(bytes);
										string str = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"06001f0010"}{hex1[0]}{hex1[1]}");
										// str3 differs from str only in its last value bytes (0001
										// instead of 0010), and it is the frame used for .bin
										// files.
										string str2 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"06001f0001"}");
										byte[] datab = crc.strToHexByte(str2);
										string[] hex = crcHL(datab);
										string str3 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"06001f0001"}{hex[0]}{hex[1]}");
										// There are up to seven send-and-wait attempts. Each wait
										// is at most 200 reads with a 5 ms sleep after each, so
										// roughly one second plus read time.
										for (int yj = 0; yj <= 6; yj++)
										{
											int count_f = 0;
											string str_recv_data = "";
											bool recv_bo = false;
											try
											{
												// When SendDiff is set, the frame already held in
												// CommonHelper.SendUpdateString is sent unchanged.
												// Otherwise it is chosen by file extension. A name
												// with no '.' makes LastIndexOf return -1, Substring
												// throws, and the catch below logs the error; this
												// attempt is lost, and the last one fails the step.
												if (!CommonHelper.SendDiff)
												{
													string str_type = cn.filename.Substring(cn.filename.LastIndexOf("."));
													if (str_type == ".bin")
													{
														if (serialPort1.IsOpen)
														{
															CommonHelper.SendUpdateString = str3;
														}
													}
													else if (str_type == ".hex")
													{
														if (serialPort1.IsOpen)
														{
															CommonHelper.SendUpdateString = str;
														}
													}
												}
												//发送数据
												SerialPortSendChar(CommonHelper.SendUpdateString);
												//接收数据
												while (true)
												{
													string recStr = sRecvDataText();
													Thread.Sleep(5);
													count_f += 1;
													// means the string is not empty
													if (recStr != null)
													{
														str_recv_data += recStr;
														// Received text builds up across reads until it
														// trims to exactly 16 hex characters. Text that
														// overshoots 16 never matches, so the wait runs to
														// its 200-read limit.
														if (str_recv_data.Trim().Length == 16)
														{
															recv_bo = true;
															break;
														}
													}
													if (count_f == 200)
														break;
												}
												if (recv_bo)
												{
													// Acceptance here rests on length and the function
													// byte only. Any function byte other than the four
													// exception values moves schedule to 2. 0x97 is 0x17
													// with the high bit set, the exception form of
													// function 0x17 used from step 2 on.
													string str_sub = str_recv_data.Substring(2, 2);
													if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
													{
														schedule++;
														// schedule + 1 is added as integers before the text
														// is joined, so after schedule becomes 2 the label
														// reads 3 followed by the suffix.
														lab10 = schedule + 1 + "步骤成功";

														break;
													}
													else if ((str_sub == "86" || str_sub == "83" || str_sub == "84") || str_sub == "97")
													{
														schedule = 0;
														lab21 = "系统未就绪";
														Threadingtips();
														lab10 = schedule + 1 + "步骤失败";
														bo = true;
														break;
													}
												}
												else if (yj >= 6)
												{
													// A missing reply fails the step only on the seventh
													// attempt, and earlier misses simply lead to the
													// next attempt.
													bo = true;
													lab21 = "系统未就绪";
													Threadingtips();
													lab10 = schedule + 1 + "步骤没收到应答";
													break;
												}
											}
											catch (Exception e)
											{
												// A thrown send or parse error costs one attempt,
												// and it ends the run only on the last attempt.
												DuiHelperLog.WriteErrorLog(e, LogType.SerialPortLog);
												if (yj >= 6)
												{
													bo = true;
													lab21 = "系统未就绪";
													Threadingtips();
													lab10 = schedule + 1 + "步骤失败";
												}
											}
										}
										break;
									case 2:
										lab21 = "发送文件长度";
										Threadingtips();
										FileInfo FI = new FileInfo(cn.filename);
										// The file length goes out as 8 hex digits, big-endian.
										// For example, a 70000-byte file gives 00011170.
										// Convert.ToInt32 throws for files over int.MaxValue
										// bytes, and because this sits outside the retry try, the
										// error reaches the outer catch.
										string sumfilelength = Convert.ToInt32(FI.Length).ToString("x8");
										// The frame is the address, then 17 02 00 04, then the
										// four length bytes, then the CRC.
										string sStr4 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"17020004"}{sumfilelength}");
										byte[] send_f = crc.strToHexByte(sStr4);
										string[] hex_f = crcHL(send_f);
										string sStr3 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"17020004"}{sumfilelength}{hex_f[0]}{hex_f[1]}");
										for (int tm = 0; tm <= 6; tm++)
										{
											int count_f = 0;
											string str_recv_data = "";
											bool recv_bo = false;
											try
											{
												//发送数据
												if (serialPort1.IsOpen)
												{
													SerialPortSendChar(sStr3);

												}
												//接收数据
												while (true)
												{
													string recStr = sRecvDataText();
													Thread.Sleep(5);
													count_f += 1;
													// means the string is not empty
													if (recStr != null)
													{
														str_recv_data += recStr;
														// From this step on, replies are 9 bytes (18 hex
														// characters). The last 4 characters must equal the
														// CRC recomputed over the first 14, compared without
														// regard to case, before the reply is accepted.
														if (str_recv_data.Trim().Length == 18)
														{
															string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
															string str_crc_string = str_recv_data.Substring(14, 4);
															if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
															{
																recv_bo = true;
																break;
															}
														}
													}
													if (count_f == 200)
														break;
												}
												if (recv_bo)
												{
													string str_sub = str_recv_data.Substring(2, 2);
													if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
													{
														// A CRC-valid reply that is neither an exception nor
														// an echo of 17 02 advances nothing. The attempt is
														// counted and the frame is sent again.
														if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "02")
														{
															schedule++;
															lab10 = schedule + 1 + "步骤成功";
															break;
														}
													}
													else if ((str_sub == "86" || str_sub == "83" || str_sub == "84") || str_sub == "97")
													{
														schedule = 0;
														lab21 = "发送文件长度失败";
														Threadingtips();
														lab10 = schedule + 1 + "步骤失败";
														bo = true;
														break;
													}
												}
												// This runs after every attempt that did not break
												// out, whether the reply was missing or unexpected,
												// so the seventh such attempt fails the step.
												if (tm >= 6)
												{
													bo = true;
													lab21 = "发送文件长度失败";
													Threadingtips();
													lab10 = schedule + 1 + "步骤没收到应答";
												}
											}
											catch (Exception)
											{
												// Exceptions here are not logged. Like a missing
												// reply, they fail the step only on the last
												// attempt.
												if (tm >= 6)
												{
													bo = true;
													lab21 = "发送文件长度失败";
													Threadingtips();
													lab10 = schedule + 1 + "步骤没收到应答";
												}
											}
										}
										break;
									case 3:
										lab21 = "发送文件CRC校验";
										Threadingtips();
										// The CRC32 text is left-padded to 8 hex digits so the
										// four Substring calls below always find two digits each.
										// For example, a CRC of 1A2B3C becomes bytes 00 1A 2B 3C.
										string filecrc = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
										// gnU is built as raw bytes, not hex text. It holds the
										// address, 17 03, length 00 04, the four CRC32 bytes
										// big-endian, and then two Modbus CRC bytes computed over
										// the first nine bytes, which are copied into qian9U.
										byte[] gnU = new byte[11];
										byte[] qian9U = new byte[9];
										gnU[0] = (byte)Convert.ToInt32(sCom);
										gnU[1] = 0x17;
										gnU[2] = 0x03;
										gnU[3] = 0;
										gnU[4] = 4;
										gnU[5] = (byte)Convert.ToInt32(filecrc.Substring(0, 2), 16);
										gnU[6] = (byte)Convert.ToInt32(filecrc.Substring(2, 2), 16);
										gnU[7] = (byte)Convert.ToInt32(filecrc.Substring(4, 2), 16);
										gnU[8] = (byte)Convert.ToInt32(filecrc.Substring(6, 2), 16);
										Array.Copy(gnU, 0, qian9U, 0, 9);
										string[] gn_U = crcHL(qian9U);
										gnU[9] = (byte)Convert.ToInt32(gn_U[0], 16);
										gnU[10] = (byte)Convert.ToInt32(gn_U[1], 16);
										for (int dz = 0; dz <= 6; dz++)
										{
											int count_f = 0;
											string str_recv_data = "";
											bool recv_bo = false;
											try
											{
												//发送数据
												serialPort1.Write(gnU, 0, gnU.Length);
                                                // This frame goes out through serialPort1.Write, and
                                                // this line passes it to the communication log when
                                                // recording is on.
                                                if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(gnU), true);
                                                //接收数据
                                                while (true)
												{
													string recStr = sRecvDataText();
													Thread.Sleep(5);
													count_f += 1;
													// means the string is not empty
													if (recStr != null)
													{
														str_recv_data += recStr;
														if (str_recv_data.Trim().Length == 18)
														{
															string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
															string str_crc_string = str_recv_data.Substring(14, 4);
															if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
															{
																recv_bo = true;
																break;
															}
														}
													}
													if (count_f == 200)
														break;
												}
												if (recv_bo)
												{
													string str_sub = str_recv_data.Substring(2, 2);
													if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
													{
														if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "03")
														{
															schedule++;
															lab10 = schedule + 1 + "步骤成功";
															break;
														}
													}
													else if ((str_sub == "86" || str_sub == "83" || str_sub == "84") || str_sub == "97")
													{
														schedule = 0;
														lab21 = "发送CRC校验失败";
														Threadingtips();
														lab10 = schedule + 1 + "步骤失败";
														bo = true;
														break;
													}
												}
												if (dz >= 6)
												{
													bo = true;
													lab21 = "发送CRC校验失败";
													Threadingtips();
													lab10 = schedule + 1 + "步骤没收到应答";
												}
											}
											catch (Exception e)
											{
												DuiHelperLog.WriteErrorLog(e, LogType.SerialPortLog);
												if (dz >= 6)
												{
													bo = true;
													lab21 = "发送CRC校验失败";
													Threadingtips();
													lab10 = schedule + 1 + "步骤失败";
												}
											}
										}
										break;
									case 4:
										lab21 = "擦除外部Flash";
										Threadingtips();
										// The erase frame is the address, then 17 04 00 02 00 00,
										// then the CRC. Both record-type branches below send the
										// same frame.
										string str4 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"170400020000"}");
										byte[] sendbytes = crc.strToHexByte(str4);
										string[] hex4 = crcHL(sendbytes);
										string str5 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"170400020000"}{hex4[0]}{hex4[1]}");
										// Both branches run the same loop, so sendRecordType only
										// chooses between identical copies.
										switch ((CommonHelper.sendRecordType))
										{
											case SendRecordType.RecordTypeFour:
											default: // the update buttons set no record type of their own
												// Erase waits longer than the other steps: up to 250
												// reads with a 10 ms sleep each, about 2.5 s plus
												// read time per attempt.
												for (int o = 0; o <= 6; o++)
												{
													int count_f = 0;
													string str_recv_data = "";
													bool recv_bo = false;
													try
													{
														//发送数据
														if (serialPort1.IsOpen)
														{
															SerialPortSendChar(str5);
														}
														//接收数据
														while (true)
														{
															string recStr = sRecvDataText();
															Thread.Sleep(10);
															count_f += 1;
															// means the string is not empty
															if (recStr != null)
															{
																str_recv_data += recStr;
																if (str_recv_data.Trim().Length == 18)
																{
																	string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
																	string str_crc_string = str_recv_data.Substring(14, 4);
																	if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
																	{
																		recv_bo = true;

																		int nn = 1;
																		// Once a CRC-valid reply arrives, ActionEraserData
																		// picks the block size for step 5. A result of 1
																		// selects 1024-byte blocks, 0 selects 256, and any
																		// other value leaves sendDataLength as it was. The
																		// call comes before the reply is checked for an
																		// exception code.
																		nn = Helper.ShinebusHelperMainUI.ActionEraserData.Invoke();
																		if (nn == 1)
																			sendDataLength = 1024;
																		else if (nn == 0)
																			sendDataLength = 256;
																		Thread.Sleep(5);
																		break;
																	}
																}
															}
															if (count_f == 250)
																break;
														}
														if (recv_bo)
														{
															string str_sub = str_recv_data.Substring(2, 2);
															if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
															{
																if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "04")
																{
																	schedule++;
																	lab10 = schedule + 1 + "步骤成功";
																	break;
																}
															}
															else if ((str_sub == "86" || str_sub == "83" || str_sub == "84") || str_sub == "97")
															{
																schedule = 0;
																lab21 = "擦除外部Flash失败";
																Threadingtips();
																lab10 = schedule + 1 + "步骤失败";
																bo = true;
																break;
															}
														}
														// A missed or unexpected reply fails the step on the
														// seventh attempt.
														if (o >= 6)
														{
															bo = true;
															lab21 = "擦除外部Flash失败";
															Threadingtips();
															lab10 = schedule + 1 + "步骤没收到应答";
														}
													}
													catch (Exception e)
													{
														// Exceptions are logged but do not set bo. If the
														// last attempt throws, schedule stays 4 and the next
														// outer pass runs the erase again.
														DuiHelperLog.WriteErrorLog(e, LogType.SerialPortLog);
													}
												}
												break;
											case SendRecordType.RecordTypeEight:
												for (int o = 0; o <= 6; o++)
												{
													int count_f = 0;
													string str_recv_data = "";
													bool recv_bo = false;
													try
													{
														//发送数据
														if (serialPort1.IsOpen)
														{
															SerialPortSendChar(str5);
														}
														//接收数据
														while (true)
														{
															string recStr = sRecvDataText();
															Thread.Sleep(10);
															count_f += 1;
															// means the string is not empty
															if (recStr != null)
															{
																str_recv_data += recStr;
																if (str_recv_data.Trim().Length == 18)
																{
																	string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
																	string str_crc_string = str_recv_data.Substring(14, 4);
																	if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
																	{
																		recv_bo = true;
																		int nn = 1;
																		nn = Helper.ShinebusHelperMainUI.ActionEraserData.Invoke();
																		if (nn == 1)
																			sendDataLength = 1024;
																		else if (nn == 0)
																			sendDataLength = 256;
																		Thread.Sleep(5);
																		break;
																	}
																}
															}
															if (count_f == 250)
																break;
														}
														if (recv_bo)
														{
															string str_sub = str_recv_data.Substring(2, 2);
															if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
															{
																if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "04")
																{
																	schedule++;
																	lab10 = schedule + 1 + "步骤成功";
																	break;
																}
															}
															else if ((str_sub == "86" || str_sub == "83" || str_sub == "84") || str_sub == "97")
															{
																schedule = 0;
																lab21 = "擦除外部Flash失败";
																Threadingtips();
																lab10 = schedule + 1 + "步骤失败";
																bo = true;
																break;
															}
														}
														if (o >= 6)
														{
															bo = true;
															lab21 = "擦除外部Flash失败";
															Threadingtips();
															lab10 = schedule + 1 + "步骤没收到应答";
														}
													}
													catch (Exception e)
													{
														// As in the branch above, a throw on the last
														// attempt leaves schedule at 4 for the next outer
														// pass.
														DuiHelperLog.WriteErrorLog(e, LogType.SerialPortLog);
													}
												}
												break;
										}
										break;
									case 5:
										lab21 = "正在更新外部Flash";
										Threadingtips();
										// sendcount counts unanswered sends of the current block
										// in a row. dnum and datanum form a two-byte block
										// counter, with datanum as the low byte, and they fill
										// bytes 5 and 6 of each data frame.
										int sendcount = 0;
										int dnum = 0;
										int datanum = 0;
										bool isonlysendbytefile = false;
										byte[] filedata = null;
										// A frame is 7 header bytes, then the block, then 2 CRC
										// bytes: 265 bytes for 256-byte blocks and 1033 for
										// 1024-byte blocks. Any sendDataLength other than 256 gets
										// the larger buffer.
										if (sendDataLength == 256)
										{
											filedata = new byte[265];
										}
										else
										{
											filedata = new byte[1033];
										}
										filedata[0] = (byte)Convert.ToInt32(sCom);
										filedata[1] = 0x17;
										filedata[2] = 0x05;
										// Bytes 3 and 4 hold the payload length big-endian,
										// counting the two counter bytes. 01 02 is 258 = 256 + 2,
										// and the 1024 branch overwrites them with 04 02 = 1026.
										filedata[3] = 0x01;
										filedata[4] = 0x02;
										// If readhexfile returns false, nothing is sent and
										// schedule stays 5, so the next outer pass runs this step
										// again.
										if (readhexfile(cn.filename))
										{
											if (sendDataLength == 256)
											{
												// For example, a 1000-byte bfile gives num = 3 full
												// blocks and lastnum = 232 bytes for the tail frame.
												// A file under 256 bytes has num = 0 and goes
												// straight to the tail.
												int num = Convert.ToInt32(bfile.Length / 256);
												int lastnum = Convert.ToInt32(bfile.Length % 256);
												if (num == 0) isonlysendbytefile = true;
												byte[] qian263 = new byte[263];
												int nnn = 0;
												int lastnnn;
												// n advances only when a block is acknowledged. The
												// same block is rebuilt and sent again until it is
												// acknowledged or five sends in a row go unanswered.
												for (int n = 0; n < num; )
												{
													string recStr;
													string str_recv_data = "";
													bool recv_bo = false;
													filedata[5] = (byte)dnum;
													filedata[6] = (byte)datanum;
													Array.Copy(bfile, n * 256, filedata, 7, 256);
													// The CRC covers the first 263 bytes, which is
													// everything except the two CRC slots, copied into
													// qian263.
													Array.Copy(filedata, 0, qian263, 0, 263);
													string[] hexa = crcHL(qian263);
													filedata[263] = (byte)Convert.ToInt32(hexa[0], 16);
													filedata[264] = (byte)Convert.ToInt32(hexa[1], 16);
													if (serialPort1.IsOpen)
													{
														serialPort1.Write(filedata, 0, filedata.Length);
                                                        if (UC_RecordCommunicationLog.IsRecordFile)
                                                        {
                                                            string downSendStr = BitConverter.ToString(filedata);
                                                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(downSendStr, true);
                                                            // When recording is on, the sent frame also goes to
                                                            // HelpAction.OnAfterAddData as a tuple with "S" in
                                                            // the second slot and the hex text in the fifth.
                                                            if (HelpAction.OnAfterAddData is { } callback2)
                                                            {
                                                                Tuple<string, string, string, string, string, string, object> receiveTuple = new Tuple<string, string, string, string, string, string, object>
                                        ("ModuleTypeName", "S", "", "", downSendStr, "", null);
                                                                callback2(receiveTuple);
                                                            }
                                                        }
                                                    }
													// Progress is published before the acknowledgement
													// arrives, so dLenCurr counts blocks sent, not
													// blocks confirmed. When there is no tail (lastnum
													// == 0), schedule is already set to 6 here.
													dLenTotal = num;
													dLenCurr = n + 1;
													if (lastnum == 0)
													{
														schedule = 6;
													}
													ThreadingProgressRate();
													nnn = 0;
													//接收数据
													while (true)
													{
														// The acknowledgement must be 18 hex characters
														// echoing 17 05, with a valid CRC. Bytes 5 and 6
														// (characters 10 to 13) must also equal the counter
														// just sent, so a well-formed reply for another
														// block is ignored and the wait goes on.
														Thread.Sleep(10);
														recStr = sRecvDataText();
														nnn += 1;
														// means the string is not empty
														if (recStr != null)
														{
															str_recv_data += recStr;
															if (str_recv_data.Trim().Length == 18)
															{
																if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "05")
																{
																	string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
																	string str_crc_string = str_recv_data.Substring(14, 4);
																	if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
																	{
																		if (Convert.ToInt32(str_recv_data.Substring(10, 2), 16) == dnum && Convert.ToInt32(str_recv_data.Substring(12, 2), 16) == datanum)
																		{
																			recv_bo = true;
																			Thread.Sleep(5);
																			break;
																		}
																	}
																}
															}
															else if (str_recv_data.Trim().Length > 18)
															{
																// Text longer than one reply means the stream is out
																// of step. The code waits 2 s, drops the text and
																// counts the send as unanswered, so the block is
																// sent again.
																Thread.Sleep(2000);
																break;
															}
														}
														// Each wait is at most 201 reads, with a 10 ms sleep
														// before each.
														if (nnn > 200)
															break;
													}
													if (recv_bo)
													{
														n = n + 1;
														datanum++;
														sendcount = 0;
														// After 256 blocks the low counter byte wraps to 0
														// and dnum goes up by one, so block 256 is sent as
														// 01 00.
														if (datanum == 256)
														{
															dnum += 1;
															datanum = 0;
														}
														// When the full blocks are done and a tail remains,
														// this flag sends control to the tail frame below.
														if (n == num && lastnum != 0)
														{
															isonlysendbytefile = true;
														}
														if (n == num && lastnum == 0)
														{
															schedule = 6;
															break;
														}
													}
													else
													{
														// Five unanswered sends of the same block in a row
														// fail the update.
														sendcount++;
														if (sendcount == 5)
														{
															bo = true;
															lab21 = "更新外部Flash失败";
															Threadingtips();
															lab10 = schedule + 1 + "步骤失败";
															break;
														}
													}
												}
												lastnnn = 0;
												// The tail frame is reached after all full blocks,
												// or directly when the file is smaller than one
												// block.
												if (isonlysendbytefile == true || (num == 0 && lastnum > 0))
												{
													if (lastnum != 0)
													{
														// The tail frame is lastnum data bytes plus 7 header
														// bytes and 2 CRC bytes. qtam holds the header and
														// data without the CRC slots.
														byte[] ra = new byte[lastnum + 9];
														byte[] qtam = new byte[lastnum + 7];
														ra[0] = (byte)Convert.ToInt32(sCom);
														ra[1] = 0x17;
														ra[2] = 0x05;
														// The length field counts the data plus the two
														// counter bytes. For example, lastnum = 232 gives
														// 234, so bytes 3 and 4 are 00 EA. Since lastnum is
														// at most 255, only sums of 256 or 257 set byte 3 to
														// 1.
														if (lastnum + 2 >= 256)
														{
															ra[3] = 1;
															ra[4] = (byte)((lastnum + 2) - 0x100);
														}
														else
														{
															ra[3] = 0;
															ra[4] = (byte)(lastnum + 2);
														}
														// The tail uses the counter value left after the
														// last full block, for example 00 03 after three
														// blocks.
														ra[5] = (byte)dnum;
														ra[6] = (byte)datanum;
														Array.Copy(bfile, num * 256, ra, 7, lastnum);
														Array.Copy(ra, 0, qtam, 0, qtam.Length);
														string[] hepq = crcHL(qtam);
														ra[ra.Length - 2] = (byte)Convert.ToInt32(hepq[0], 16);
														ra[ra.Length - 1] = (byte)Convert.ToInt32(hepq[1], 16);
														if (serialPort1.IsOpen)
														{
															serialPort1.Write(ra, 0, ra.Length);
															if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(ra), true);

														}
														// The tail is sent once before this loop, and its
														// reply is awaited up to four times, each wait up to
														// 250 reads of 10 ms. Unlike full blocks, the tail's
														// acknowledgement is not matched against the
														// counter.
														for (int yyu = 0; yyu <= 3; yyu++)
														{
															lastnnn = 0;
															string recStr;
															string str_recv_data = "";
															bool recv_bo = false;
															while (true)
															{
																recStr = sRecvDataText();
																Thread.Sleep(10);
																lastnnn += 1;
																// means the string is not empty
																if (recStr != null)
																{
																	str_recv_data += recStr;
																	if (str_recv_data.Trim().Length == 18)
																	{
																		if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "05")
																		{
																			string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
																			string str_crc_string = str_recv_data.Substring(14, 4);
																			if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
																			{
																				recv_bo = true;
																				Thread.Sleep(5);
																				break;
																			}
																		}
																	}
																}
																if (lastnnn == 250)
																	break;
															}
															if (recv_bo == false)
															{
																// After a missed reply the tail frame is rebuilt and
																// sent again. On the fourth miss it is sent once
																// more and the step fails.
																byte[] ra2 = new byte[lastnum + 9];
																byte[] qtam2 = new byte[lastnum + 7];
																ra2[0] = (byte)Convert.ToInt32(sCom);
																ra2[1] = 0x17;
																ra2[2] = 0x05;
																if (lastnum + 2 >= 256)
																{
																	ra2[3] = 1;
																	ra2[4] = (byte)((lastnum + 2) - 0x100);
																}
																else
																{
																	ra[3] = 0;
																	ra2[4] = (byte)(lastnum + 2);
																}
																ra2[5] = (byte)dnum;
																ra2[6] = (byte)datanum;
																Array.Copy(bfile, num * 256, ra2, 7, lastnum);
																Array.Copy(ra2, 0, qtam2, 0, qtam2.Length);
																string[] hepq2 = crcHL(qtam2);
																ra2[ra2.Length - 2] = (byte)Convert.ToInt32(hepq2[0], 16);
																ra2[ra2.Length - 1] = (byte)Convert.ToInt32(hepq2[1], 16);
																if (serialPort1.IsOpen)
																{
																	serialPort1.Write(ra2, 0, ra2.Length);
																	if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(ra2), true);
                                                                }
                                                                if (yyu == 3)
																{
																	bo = true;
																	lab21 = "更新外部Flash失败";
																	Threadingtips();
																	lab10 = schedule + 1 + "步骤失败";
																	break;
																}
															}
															else
															{
																// An acknowledged tail moves straight to the end
																// step.
																schedule = 6;
																break;
															}
														}
													}
												}
											}
											else if (sendDataLength == 1024)
											{
												// The 1024-byte branch follows the 256-byte one.
												// Only the block size, the CRC span (the first 1031
												// bytes) and the length bytes differ.
												filedata[3] = 0x04;
												filedata[4] = 0x02;
												// For example, a 2500-byte bfile gives num = 2 and
												// lastnum = 452.
												int num = Convert.ToInt32(bfile.Length / 1024);
												int lastnum = Convert.ToInt32(bfile.Length % 1024);
												if (num == 0) isonlysendbytefile = true;
												byte[] qian263 = new byte[1031];
												int nnn = 0;
												int lastnnn;
												for (int n = 0; n < num; )
												{
													string recStr;
													string str_recv_data = "";
													bool recv_bo = false;
													filedata[5] = (byte)dnum;
													filedata[6] = (byte)datanum;
													Array.Copy(bfile, n * 1024, filedata, 7, 1024);
													Array.Copy(filedata, 0, qian263, 0, 1031);
													string[] hexa = crcHL(qian263);
													filedata[1031] = (byte)Convert.ToInt32(hexa[0], 16);
													filedata[1032] = (byte)Convert.ToInt32(hexa[1], 16);
													if (serialPort1.IsOpen)
													{
														serialPort1.Write(filedata, 0, filedata.Length);
                                                        if (UC_RecordCommunicationLog.IsRecordFile)
                                                        {
                                                            string downSendStr = BitConverter.ToString(filedata);
                                                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(downSendStr, true);
                                                            if (HelpAction.OnAfterAddData is { } callback2)
                                                            {
                                                                Tuple<string, string, string, string, string, string, object> receiveTuple = new Tuple<string, string, string, string, string, string, object>
                                        ("ModuleTypeName", "S", "", "", downSendStr, "", null);
                                                                callback2(receiveTuple);
                                                            }
                                                        }
                                                    }
													dLenTotal = num;
													dLenCurr = n + 1;
													if (lastnum == 0)
													{
														schedule = 6;
													}
													ThreadingProgressRate();
													nnn = 0;
													//接收数据
													while (true)
													{
														Thread.Sleep(10);
														recStr = sRecvDataText();
														nnn += 1;
														// means the string is not empty
														if (recStr != null)
														{
															str_recv_data += recStr;
															if (str_recv_data.Trim().Length == 18)
															{
																if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "05")
																{
																	string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
																	string str_crc_string = str_recv_data.Substring(14, 4);
																	if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
																	{
																		if (Convert.ToInt32(str_recv_data.Substring(10, 2), 16) == dnum && Convert.ToInt32(str_recv_data.Substring(12, 2), 16) == datanum)
																		{
																			recv_bo = true;
																			Thread.Sleep(5);
																			break;
																		}
																	}
																}
															}
															else if (str_recv_data.Trim().Length > 18)
															{
																Thread.Sleep(2000);
																break;
															}
														}
														if (nnn > 200)
															break;
													}
													if (recv_bo)
													{
														n = n + 1;
														datanum++;
														sendcount = 0;
														if (datanum == 256)
														{
															dnum += 1;
															datanum = 0;
														}
														if (n == num && lastnum != 0)
														{
															isonlysendbytefile = true;
														}
														if (n == num && lastnum == 0)
														{
															schedule = 6;
															break;
														}
													}
													else
													{
														sendcount++;
														if (sendcount == 5)
														{
															bo = true;
															lab21 = "更新外部Flash失败";
															Threadingtips();
															lab10 = schedule + 1 + "步骤失败";
															break;
														}
													}
												}
												lastnnn = 0;
												if (isonlysendbytefile == true || (num == 0 && lastnum > 0))
												{
													if (lastnum != 0)
													{
														byte[] ra = new byte[lastnum + 9];
														byte[] qtam = new byte[lastnum + 7];
														ra[0] = (byte)Convert.ToInt32(sCom);
														ra[1] = 0x17;
														ra[2] = 0x05;
														// BitConverter on a little-endian host puts the low
														// byte first, so bytes2[1] is the high byte. For
														// example, 452 + 2 = 454 = 0x01C6 gives 01 and then
														// C6. Both branches of the test compute the same
														// value.
														if (lastnum + 2 < 1024)
														{
															ushort ln = (ushort)(lastnum + 2);
															byte[] bytes2 = BitConverter.GetBytes(ln);
															ra[3] = bytes2[1];
															ra[4] = bytes2[0];
														}
														else
														{
															ushort ln = (ushort)(lastnum + 2);
															byte[] bytes2 = BitConverter.GetBytes(ln);
															ra[3] = bytes2[1];
															ra[4] = bytes2[0];
														}
														ra[5] = (byte)dnum;
														ra[6] = (byte)datanum;
														// The tail starts right after the last full block,
														// at offset num * 1024.
														Array.Copy(bfile, num * 1024, ra, 7, lastnum);
														Array.Copy(ra, 0, qtam, 0, qtam.Length);
														string[] hepq = crcHL(qtam);
														ra[ra.Length - 2] = (byte)Convert.ToInt32(hepq[0], 16);
														ra[ra.Length - 1] = (byte)Convert.ToInt32(hepq[1], 16);
														if (serialPort1.IsOpen)
														{
															serialPort1.Write(ra, 0, ra.Length);
															if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(ra), true);
														}
														for (int yyu = 0; yyu <= 3; yyu++)
														{
															lastnnn = 0;
															string recStr;
															string str_recv_data = "";
															bool recv_bo = false;
															while (true)
															{
																recStr = sRecvDataText();
																Thread.Sleep(10);
																lastnnn += 1;
																// means the string is not empty
																if (recStr != null)
																{
																	str_recv_data += recStr;
																	if (str_recv_data.Trim().Length == 18)
																	{
																		if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "05")
																		{
																			string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
																			string str_crc_string = str_recv_data.Substring(14, 4);
																			if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
																			{
																				recv_bo = true;
																				Thread.Sleep(5);
																				break;
																			}
																		}
																	}
																}
																if (lastnnn == 250)
																	break;
															}
															if (recv_bo == false)
															{
																byte[] ra2 = new byte[lastnum + 9];
																byte[] qtam2 = new byte[lastnum + 7];
																ra2[0] = (byte)Convert.ToInt32(sCom);
																ra2[1] = 0x17;
																ra2[2] = 0x05;
																if (lastnum + 2 < 1024)
																{
																	ushort ln = (ushort)(lastnum + 2);
																	byte[] bytes2 = BitConverter.GetBytes(ln);
																	ra2[3] = bytes2[1];
																	ra2[4] = bytes2[0];
																}
																else
																{
																	ushort ln = (ushort)(lastnum + 2);
																	byte[] bytes2 = BitConverter.GetBytes(ln);
																	ra2[3] = bytes2[1];
																	ra2[4] = bytes2[0];
																}
																ra2[5] = (byte)dnum;
																ra2[6] = (byte)datanum;
																Array.Copy(bfile, num * 1024, ra2, 7, lastnum);
																Array.Copy(ra2, 0, qtam2, 0, qtam2.Length);
																string[] hepq2 = crcHL(qtam2);
																ra2[ra2.Length - 2] = (byte)Convert.ToInt32(hepq2[0], 16);
																ra2[ra2.Length - 1] = (byte)Convert.ToInt32(hepq2[1], 16);
																if (serialPort1.IsOpen)
																{
																	serialPort1.Write(ra2, 0, ra2.Length);
																	if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(ra2), true);
																}
																if (yyu == 3)
																{
																	bo = true;
																	lab21 = "更新外部Flash失败";
																	Threadingtips();
																	lab10 = schedule + 1 + "步骤失败";
																	break;
																}
															}
															else
															{
																schedule = 6;
																break;
															}
														}
													}
												}
											}

										}
										break;
									case 6:
										lab21 = "等待结束";
										Threadingtips();
										// The end command is the address, then 17 06 00 02 00 00,
										// then the CRC. A successful reply moves schedule to 7.
										string nn3 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"170600020000"}");
										byte[] nn4 = crc.strToHexByte(nn3);
										string[] hexnn4 = crcHL(nn4);
										string nn5 = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"170600020000"}{hexnn4[0]}{hexnn4[1]}");
										for (int un = 0; un <= 6; un++)
										{
											int count_f = 0;
											string str_recv_data = "";
											bool recv_bo = false;
											try
											{
												//发送数据
												if (serialPort1.IsOpen)
												{
													SerialPortSendChar(nn5);
												}
												//接收数据
												while (true)
												{
													string recStr = sRecvDataText();
													Thread.Sleep(5);
													count_f += 1;
													// means the string is not empty
													if (recStr != null)
													{
														str_recv_data += recStr;
														if (str_recv_data.Trim().Length == 18)
														{
															string[] hex_string = crcHL(crc.strToHexByte(str_recv_data.Substring(0, 14)));
															string str_crc_string = str_recv_data.Substring(14, 4);
															if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
															{
																recv_bo = true;
																break;
															}
														}
													}
													if (count_f == 200)
														break;
												}
												if (recv_bo)
												{
													string str_sub = str_recv_data.Substring(2, 2);
													if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
													{
														if (str_recv_data.Substring(2, 2) == "17" && str_recv_data.Substring(4, 2) == "06")
														{
															schedule++;
															lab10 = schedule + 1 + "步骤成功";
															break;
														}
													}
													else if ((str_sub == "86" || str_sub == "83" || str_sub == "84") || str_sub == "97")
													{
														// An exception reply sets bo without leaving the
														// loop. The command is sent again on the remaining
														// attempts, and bo ends the run after this step.
														bo = true;
													}
												}
												if (un >= 6)
												{
													bo = true;
													lab21 = "结束失败";
													Threadingtips();
													lab10 = schedule + 1 + "步骤没收到应答";
												}
											}
											catch (Exception)
											{
											}
										}
										break;
									case 7:
										// The 3 s pause comes after the end command and before
										// progress is polled.
										Thread.Sleep(3000);
										lab21 = "进度查询";
										Threadingtips();
										// count counts polls since the last CRC-valid reply.
										// Thirty of them in a row fail the update, about 45 s at
										// 1.5 s per poll plus read time.
										int count = 0;
										sProgressRate = "";
										programFault = "";
										// The progress query is the address, function 03, start 00
										// 1F and quantity 00 01, then the CRC, which is a Modbus
										// read of one holding register.
										string str_query = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"03001f0001"}");
										byte[] datac = crc.strToHexByte(str_query);
										string[] hex2 = crcHL(datac);
										string str_query_send = string.Format($"{(Convert.ToInt32(sCom).ToString("x2"))}{"03001f0001"}{hex2[0]}{hex2[1]}");
										// The extension is taken once before polling. A name
										// without '.' throws here, outside the inner try, so it
										// ends in the outer catch.
										string str_sub1 = cn.filename.Substring(cn.filename.LastIndexOf("."));
										while (true)
										{
											Thread.Sleep(1500);
											count += 1;
											int countw = 0;
											try
											{
												if (serialPort1.IsOpen)
												{
													//发送数据
													SerialPortSendChar(str_query_send);
												}
												else
												{
													// Both branches do the same thing. The label text
													// matters only in the catch below, where it picks
													// the language of the message.
													if (label163.Text == "操作状态：")
													{
														lab21 = "MCU烧录失败";
														Threadingtips();
														sResultProgressRate = "MCU烧录失败！通讯错误";
														finishgThreadingFault();
														bo = true;
														lab10 = schedule + 1 + "步骤没收到应答";
														break;
													}
													else
													{
														lab21 = "MCU烧录失败";
														Threadingtips();
														sResultProgressRate = "MCU烧录失败！通讯错误";
														finishgThreadingFault();
														bo = true;
														lab10 = schedule + 1 + "步骤没收到应答";
														break;
													}
												}
												//接收数据
												string recString;
												// Each poll reads up to 30 times, 50 ms apart, and
												// stops at the first read longer than 13 characters.
												// Unlike earlier steps, the reads are not joined
												// together.
												while (true)
												{
													Thread.Sleep(50);
													recString = sRecvDataText();
													countw += 1;
													// means the string is not empty
													if (recString != null && recString.Length > 13) break;
													if (countw == 30)
														break;
												}
												if (recString != null && recString.Length > 13)
												{
													// A read-one-register reply is 7 bytes (14 hex
													// characters): address, function, byte count, the
													// register's high and low bytes, then the CRC. The
													// exception codes are checked before the CRC.
													string str_sub = recString.Substring(2, 2);
													if (str_sub != "86" && str_sub != "83" && str_sub != "84" && str_sub != "97")
													{
														// The CRC covers the first 10 characters and sits at
														// characters 10 to 13. A reply with a bad CRC is
														// ignored, and count keeps rising.
														string[] hex_string = crcHL(crc.strToHexByte(recString.Substring(0, 10)));
														string str_crc_string = recString.Substring(10, 4);
														if (str_crc_string.Trim().ToUpper() == (hex_string[0] + hex_string[1]).Trim().ToUpper())
														{
															// Progress is the register's low byte, and
															// programFault is the whole register value. For
															// example, 0x0032 gives progress 50 and fault 50,
															// while 0x0164 gives progress 100 and fault 356.
															sProgressRate = Convert.ToInt32(recString.Substring(8, 2), 16).ToString();
															count = 0;
															int fir = Convert.ToInt32(recString.Substring(6, 2), 16);
															int sec = Convert.ToInt32(recString.Substring(8, 2), 16);
															programFault = (fir * 256 + sec).ToString();
															// A low byte above 100 counts as a failure and is
															// reported through finishgThreadingFault1, with the
															// register value as the fault code.
															if (Convert.ToInt32(sProgressRate) > 100)
															{
																lab21 = "MCU烧录失败";
																Threadingtips();
																sResultProgressRate = "失败！故障码：" + programFault;
																finishgThreadingFault1();
																bo = true;
																lab10 = schedule + 1 + "步骤没收到应答";
																break;
															}
															// Each valid reply under the limit calls
															// finishgThreadingFault. Success is declared only at
															// exactly 100, and only for .bin or .hex files.
															finishgThreadingFault();
															if (str_sub1 == ".bin" || str_sub1 == ".hex")
															{
																if (Convert.ToInt32(sProgressRate) == 100)
																{
																	lab21 = "MCU烧录成功";
																	Threadingtips();
																	sResultProgressRate = "MCU烧录成功！" + sProgressRate;
																	finishgThreadingFault();
																	lab10 = schedule + 1 + "步骤成功";
																	bo = true;
																	break;
																}
															}
														}
													}
													else
													{
														// Any exception code in the reply ends the update at
														// once, with that code in the result text.
														lab21 = "MCU烧录失败";
														Threadingtips();
														sResultProgressRate = "MCU烧录失败！回应错误码：" + str_sub;
														finishgThreadingFault();
														bo = true;
														lab10 = schedule + 1 + "步骤失败";
														break;
													}
												}
												// This limit counts polls with no CRC-valid reply,
												// since each valid reply sets count back to 0.
												if (count >= 30)
												{
													lab21 = "MCU烧录失败";
													Threadingtips();
													sResultProgressRate = "MCU烧录失败！超过20次查询回复错误" + programFault;
													finishgThreadingFault();
													bo = true;
													lab10 = schedule + 1 + "步骤没收到应答";
													break;
												}
											}
											catch (Exception)
											{
												// A thrown poll shows a blocking message box, in
												// Chinese or English depending on label163's text,
												// and ends the update.
												if (label163.Text == "操作状态：")
												{
													MessageBox.Show("通信断开，重新插拔通信口");
													lab21 = "MCU烧录失败";
													Threadingtips();
													sResultProgressRate = "MCU烧录失败！查询过程错误" + programFault;
													finishgThreadingFault();
													bo = true;
													lab10 = schedule + 1 + "步骤没收到应答";
													break;
												}
												else
												{
													MessageBox.Show("The communication is disconnected, please reinsert the port");
													lab21 = "MCU烧录失败";
													Threadingtips();
													sResultProgressRate = "MCU烧录失败！Error" + programFault;
													finishgThreadingFault();
													bo = true;
													lab10 = schedule + 1 + "步骤没收到应答";
													break;
												}
											}
										}
										break;
								}
								// bo is checked after every step, so the run stops right after the
								// step that set it.
								if (bo)
								{
									break;
								}
							}
							// After the steps, whatever the outcome, the device's baud setting is
							// restored only if step 0 had succeeded.
							Thread.Sleep(1500);
							if (sBaudrate != null && sBaudrate != "")
							{
								//这个是更新完成要复原波特率
								for (int rp = 0; rp <= 6; rp++)
								{
									// The port stays at 38400 here. Each of up to seven rounds
									// waits 3 s and repeats step 0's first write. It then writes
									// 22 with 0 when sBaudrate is "9600" and 1 otherwise. Replies
									// here only need 4 or more characters and a non-exception
									// function byte.
									Thread.Sleep(3000);
									modbusSend(sCom, 0x06, 02, 1);
									Thread.Sleep(150);
									string reb1 = sRecvDataText();
									if (reb1 != null && reb1.Length >= 4)
									{
										string bootstr_temp = reb1.Substring(2, 2);
										if (bootstr_temp != "86" && bootstr_temp != "83" && bootstr_temp != "84")
										{
											int baud = 0;
											if (sBaudrate == "9600")
											{
												baud = 0;
											}
											else
											{
												baud = 1;
											}
											modbusSend(sCom, 0x06, 22, (short)baud);
											Thread.Sleep(150);
											string rec = sRecvDataText();
											if (rec != null && rec.Length >= 4)
											{
												string bootstr = rec.Substring(2, 2);
												if (bootstr != "86" && bootstr != "83" && bootstr != "84")
												{
													lab10 = "复原波特率成功";
													if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab10, false);
													break;
												}
											}
										}
									}
									// The seventh round without success records the failure and
									// gives up. The result goes to lab10 and, when recording is
									// on, to the communication log.
									if (rp >= 6)
									{
										lab10 = "复原波特率失败！";
										if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab10, false);
										break;
									}
								}
							}
						}
						// The port is closed after every run that reaches this point, failures
						// included, and then Threading is called.
						serialPort1.Close();
						Threading();
					}

				}

			}
			catch (Exception e)
			{
				// Errors outside the per-step handlers are logged here, and the update button text
				// is reset through HelperWin.UpdateUI. This path does not close the port.
				DuiHelperLog.WriteErrorLog(e, LogType.SerialPortLog);
				Debug.WriteLine("抛出异常");
				Renrano.Component.HelperWin.UpdateUI(this, () =>
				{
					button_UpdateWithClearSysInfo.Text = "更新";
				});
			}
		}
	}
}

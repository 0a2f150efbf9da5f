/*
 * Loads a device-update configuration workbook into task panels, binds the CAN, serial and network
 * channels to command processors, and handles logging, export and connection checks around a run.
 * InitialDatas drives loading: UploadConfigDatatable reads and filters the sheets, the processor
 * registry is filled by pairing ComName values with listcontrol positions, the current sheet goes
 * into Panel1 and any 实时 sheet into Panel2. Both panels are added to uITaskProcessers_Current in
 * that order, which ClearStringsFunc depends on. The sheet list, the current sheet name, the
 * definition list and the per-load task list are fields shared by these methods.
 */
using Renrano.CANBasic.UC;
using Renrano.Component;
using Renrano.Component.Cls;
using static Renrano.Component.Cls.MiniExcelHelper;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.AutoCal;
using LoginApp;
using MiniExcelLibs;
using ScottPlot;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using static Renrano.Shinebus.Frm.Form1;
using static Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec;
using System.Windows.Forms.DataVisualization.Charting;
using log4net.Filter;
using System.Net.NetworkInformation;
using static System.Net.WebRequestMethods;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using DataTable = System.Data.DataTable;
using File = System.IO.File;
using Label = System.Windows.Forms.Label;
using Point = System.Drawing.Point;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdateVerSec : BaseUI
    {
        private void uiComboTreeView2_NodesSelected(object sender, TreeNodeCollection nodes)
        {
            // Checked tree nodes become the sheet whitelist, and the workbook is reloaded with a
            // non-null selector so UploadConfigDatatable keeps only those sheets and makes the
            // first one current.
            listSheetnameContainsSheetNames.Clear();
            listSheetnameContainsSheetNames = treeNodes.Where(o => o.Checked).Select(o => o.Text).ToList();
            InitialDatas(TranslatePath, () => listSheetnameContainsSheetNames);
            Debug.WriteLine("");
        }

        private async void printExport()
        {
            // async void: ExportFile runs without the caller waiting, so any exception it throws
            // surfaces on the synchronization context, not at the caller.
            await ExportFile(false);
        }

        private void ClearStringsFunc(string obj)
        {
            // Index 1 is the 实时 panel and index 0 is the current-sheet panel, because InitialDatas
            // adds them in that order; if no 实时 panel was loaded, index 1 throws
            // ArgumentOutOfRangeException.
            if (obj.Contains("实时"))
            {
                foreach (var uiModle in uITaskProcessers_Current[1].modelSettingSource)
                {
                    uiModle.result = string.Empty;
                    uiModle.output_value = string.Empty;
                    uiModle.OperationSpanTime = string.Empty;
                }
            }
            else
            {
                foreach (var uiModle in uITaskProcessers_Current[0].modelSettingSource)
                {
                    uiModle.result = string.Empty;
                    uiModle.output_value = string.Empty;
                    uiModle.OperationSpanTime = string.Empty;
                }
            }
        }
        private void RenameAllDevice()
        {
            // getAllDevices has to run first so listcontrol holds the device controls whose titles
            // are reset to their generic labels.
            getAllDevices();
            ///初始化
            foreach (var control in listcontrol)
            {
                if (control is UC_SerialportControl)
                {
                    ((UC_SerialportControl)control).SetTitle("485设备");
                }
                if (control is UC_PCan)
                {
                    ((UC_PCan)control).TitleString = PubLangSer.Lang(Langs.设备);
                }
            }
            // The three device lists are emptied after renaming, so the next load starts from a
            // fresh getAllDevices call.
            listcontrol.Clear();
            uC_PCanslist.Clear();
            uC_485list.Clear();
        }

        private void GetActionCancellItem(VM_AutoUConfigueModel model)
        {
            vM_AutoUConfigueModel = model;
        }
        /// <summary>
        /// 自动调用
        /// </summary>
        /// <param name="model"></param>
        private void LastAction(VM_AutoUConfigueModel model)
        {
            // Logging starts only for non-实时 tables; a 实时 table does nothing here.
            if (model.NameTable.Contains("实时"))
            {
            }
            else
            {
                StartRecordLog();
            }
        }
        public void flashLoggerExtensionDirectory(string name, string logtitle,string logDirectory)
        {
            // The header is written on the first call or whenever a non-empty title is passed.
            // Because logHeader is empty, the header text is just a line break.
            if (!iniWriteHeaderData || !string.IsNullOrEmpty(logtitle))
            {
                string logHeader = "";
                flashLoggerExtension.GetCustomLoggerWithfileName(name, logtitle, format: null, autoTitle: false, logHeader.ToString() + "\r\n", logDirectory);
                flashLoggerExtension.IsWriting = true; 
                iniWriteHeaderData = true;
            }

        }

        private async void StartRecordLog()
        {
            // ByTime keeps running while CmnConst.LogRecord.RecordLog stays true, refreshing the
            // title and renaming the log file every 3 seconds; BySingle does one pass. Any other
            // mode does nothing.
            if (CmnConst.LogRecord.logRecordMode == CmnConst.LogRecord.logRecordModeEnum.ByTime)
            {
                while (CmnConst.LogRecord.RecordLog)
                {
                    // Task.Delay frees the UI thread between passes, so setting RecordLog to false
                    // ends the loop within about 3 seconds.
                    await Task.Delay(TimeSpan.FromSeconds(3));
                    bool BoolStartWrite = true;
                    var write = DirectoryLogger_Currnt.IsWriting;
                    // CheckIfCanStartDataLoging is consulted only while the current logger is
                    // already writing.
                    if (write)
                        /// 判断是否可以写入数据
                        BoolStartWrite = CheckIfCanStartDataLoging();
                    if (true)
                    {
                        var tit = GetLogTitleText();

                        RenameDicDifferentTimesLogFileName();
                    }
                }
            }
            else
            {
                if (CmnConst.LogRecord.logRecordMode == CmnConst.LogRecord.logRecordModeEnum.BySingle)
                {
                    bool BoolStartWrite = true;
                    var write = DirectoryLogger_Currnt.IsWriting;
                    if (write)
                        /// 判断是否可以写入数据
                        BoolStartWrite = CheckIfCanStartDataLoging();
                    if (true)
                    {
                        var tit = GetLogTitleText();

                        RenameDicDifferentTimesLogFileName();
                    }
                }
            }
        }
        private async Task ExportDatas()
        {
            // Export fires each time the number of recorded log file names is a multiple of the
            // interval. For example, interval 5 exports at 5, 10 and 15 entries but not at 7.
            // Non-numeric text, an interval of 0 or an empty dictionary skips export.
            if (int.TryParse(textBox_logInterval.Text,out int setIntervalCount))
            {
                 if (DicDifferentTimesLogFileName.Count !=0)
                {
                    if (setIntervalCount != 0 && DicDifferentTimesLogFileName.Count % setIntervalCount == 0)
                    {
                      
                        await ExportFile(false);
                        RichboxOutputStringNew("导出日志");
                    }
                }
            }
        }

        private bool CheckIsConnectAllDevice()
        {
            List<(string, bool)> Connect = new List<(string, bool)>();
            // Each ComName value is paired by position with listcontrol[index], counting network
            // entries too, so listcontrol needs at least as many controls as the enum has values.
            var items = Enum.GetValues(typeof(ComName));
            int index = 0;
            foreach (var item in items)
            {
                {
                    // Network channels always count as connected. CAN and serial channels count
                    // only if the control at the same position has the expected type and reports a
                    // connection.
                    if (item.ToString().Contains("网络"))
                    {
                        Connect.Add((item.ToString(), true));
                    }
                    else if (item.ToString().Contains("CAN"))
                    {
                        if (listcontrol[index] is UC_PCan UC_PCan)
                        {
                            if (UC_PCan.ShowConnect())
                            {
                                Connect.Add((item.ToString(), true));
                            }
                        }
                    }
                    else
                    {
                        if (listcontrol[index] is UC_SerialportControl serialportControl)
                        {
                            if (serialportControl.ShowConnect())
                            {
                                Connect.Add((item.ToString(), true));
                            }
                        }
                    }
                    index++;
                }
            }

            //获取使用了的com_Port
            List<string> listUN = new List<string>();
            foreach (var uITaskProcesser in uITaskProcessers_Current)
            {
                // Only com_port values that some loaded row actually uses are checked, so an
                // unused channel that is not connected does not block a run.
                var UsedComunication = uITaskProcesser.modelSettingSource.Where(o => !string.IsNullOrEmpty(o.com_port)).Select(o => o.com_port);
                listUN.AddRange(UsedComunication);

            }
            var united = Connect.Select(o => o.Item1).ToList();

            var itemlistunion = listUN.Distinct();
            // All stops at the first used port not found among the connected names, so at most one
            // message is written per call. With no used ports it returns true.
            var NOTConnect = itemlistunion.All(item =>
            {
                   var boole = united.Contains(item);
                // A user whose name parses to a type with the 研发 flag gets a generic English
                // prompt, an unparsable user gets the port name with 未连接, and any other parsed
                // user gets no message.
                var stauues = Enum.TryParse(FrmLogin.CurrentUser, out UsersType users);
               if(stauues)
                {
                    if (users.HasFlag(UsersType.研发))
                    {
                        if (!boole)
                            RichboxOutputStringNew("Please Confirm Connected");
                    }
                }
                else
                {
                    if (!boole)
                        RichboxOutputStringNew(item + ":" + "未连接");
                }
                return boole;
            });
            return NOTConnect;
        }

        private void ENDActionFunc()
        {
            // UpdateUI is used because this can be reached off the UI thread and the button text
            // must be set on it.
            this.UpdateUI(() =>
            {
                BtnStartProcess.Text = PubLangSer.Lang(Langs.开始处理);
            });
        }


        public void GetVariableRegisterConfig()
        {
            // The list is rebuilt from scratch on each call, so calling again reloads from the
            // workbook and does not append.
            vM_UniformModelMVVMModels.Clear();

            var dirPath = Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory";
            string estyn = "\\AutoUpdateModellist.xlsx";
            var path = dirPath + estyn;
            var dateta = ExcelHelper.ReadFromExcelMultipleSheetWithName(path);
            foreach (var del in dateta)
            {
                var list = DuiHelperConvert.DataTableToList<ShineBus.Model.VM_UniformModelMVVMModel>(del.Item2).ToList();
                // Each row is tagged with its sheet name, and an empty Ratio defaults to "1", so
                // every model carries a ratio string.
                list.ForEach(o => { o.SecGroupName = del.Item2.TableName;
                    if (string.IsNullOrEmpty(o.Ratio))
                    {
                        o.Ratio = "1";
                    }
                });
                vM_UniformModelMVVMModels.AddRange(list);
                // Sheets whose name contains 电池(多簇) add every row twice: once as read and once as
                // a clone with ColCount "2". For example, 3 rows give 6 entries.
                if (del.Item2.TableName.Contains("电池(多簇)"))
                {
                    foreach (var item in list)
                    {
                        var IteMaddedNew = DuiHelperObj.JClone(item);
                        IteMaddedNew.ColCount = "2";
                        vM_UniformModelMVVMModels.Add(IteMaddedNew);

                    }
                }
            }
        }

    
        private List<Dictionary<string, DataTable>> UploadConfigDatatable(string TranslatePath, Func<List<string>>? funcActionGetSheet = null)
        {
            List<Dictionary<string, DataTable>> dictionaries = new List<Dictionary<string, DataTable>>();
            // A non-.xlsx path shows a message and returns null, so callers have to handle null
            // before using the result.
            if (!TranslatePath.EndsWith(".xlsx"))
            {
                ShineBus.Common.ShinebusHelpWin.ShowMessage("请上传.xlsx文件");
                return null;
            }
            // The index list and the 变更记录 name predicate go straight to the reader, and its
            // messages are forwarded to the output box, with null shown as an empty string.
            var datas = ExcelHelper.ReadFromExcelMultipleSheetWithName2(TranslatePath, new List<int>() { 2, 4, 23, 24 }, (o, o1) =>
              {
                  RichboxOutputStringNew(o1 ?? "");
              },o1=>
              {
                  return o1.Equals("变更记录");
              });

            // Only the selector's presence matters here: when it is given, the whitelist in
            // listSheetnameContainsSheetNames filters the sheets and the first match becomes
            // current. Without it, the current sheet is set only if it is still empty.
            if (funcActionGetSheet != null)
            {
                // 实时读取配置表, define and 变更记录 are never selectable task sheets, but they stay in the
                // returned dictionaries so InitialDatas can still find them.
                listSheetname = datas.Select(o => o.SheetName).Where(o => !o.Equals("实时读取配置表")).Where(o => !o.Equals("define")).Where(o => !o.Equals("变更记录") && listSheetnameContainsSheetNames.Contains(o)).ToList();
                if (listSheetname.Count > 0)
                    CurrentSheetName = listSheetname[0];
            }
            else
            {
                listSheetname = datas.Select(o => o.SheetName).Where(o => !o.Equals("实时读取配置表")).Where(o => !o.Equals("define")).Where(o => !o.Equals("变更记录")).ToList();
            }
            if (CurrentSheetName == string.Empty && listSheetname.Count > 0)
                CurrentSheetName = listSheetname[0];
            // Clearing definitelTuples here lets InitialDatas rebuild it from the define sheet on
            // each load.
            definitelTuples.Clear();
            for (int i = 0; i < datas.Count; i++)
            {
                (string, DataTable) item = datas[i];
                // Each sheet becomes its own one-entry dictionary keyed by sheet name, which is
                // the shape UITaskProcesser receives.
                dictionaries.Add(new Dictionary<string, DataTable>() { { item.Item1, item.Item2 } });
            }
            return dictionaries;
        }

        private void InitialDatas(string TranslatePath, Func<List<string>>? funcActionGetSheet = null)
        {
            try
            {
                List<Dictionary<string, DataTable>> dictionaries = new List<Dictionary<string, DataTable>>();
                try
                {
                    // The first read only validates. Converting each table to
                    // AutoUpdateModelHasDatatype reports cells that do not fit the property types,
                    // and a thrown exception, for example from a file locked by another program,
                    // stops the load before any state is cleared.
                    var results = UploadConfigDatatable(TranslatePath, funcActionGetSheet);
                    if (results == null)
                        return;
                    if (results != null)
                    {
                        if (results.Count > 0)
                        {
                            /// 记录datatable 与类型不匹配的问题
                            var modellists = results.Select(o => o.Values.ToList().Select(o => o.DataTableToListHasAction<AutoUpdateModelHasDatatype>((string name, int rowindex) =>
                            {
                                if (rowindex > 0)
                                {
                                    // rowindex + 2 converts the row index into the spreadsheet's
                                    // row number, presumably to allow for the header row and
                                    // 1-based numbering. For example, rowindex 3 is reported as
                                    // row 5.
                                    RichboxOutputStringNew(string.Format("表{0},行号{1},属性名称:{2}有误", o.TableName, rowindex + 2, name));
                                }
                            })).ToList()).SelectMany(o => o).ToList();

                        }
                    }
                }
                catch (Exception ex)
                {
                    RichboxOutputStringNew("请检查文件中存在填入类型与数据类型不匹配地方/文件已经打开");
                    return;
                }

                // Panels, the registry, the device lists and the task lists are all reset so that
                // nothing from the previous workbook survives the reload.
                uITaskProcessers_Current.Clear();
                splitContainer2.Panel1.Controls.Clear();
                splitContainer2.Panel2.Controls.Clear();
                ShineBus.Model.CommonHelper.DicProcess.Clear();
                uC_PCanslist.Clear();
                listcontrol.Clear();
                uC_485list.Clear();
                dataDeviceToUpdate.Clear();
                Current_UpdateItemtask.Clear();


                getAllDevices();
                ///只需要获取一次也是没有问题的
                if (!ShineBus.Model.CommonHelper.DicProcess.ContainsKey("工装板"))
                {
                    var items = Enum.GetValues(typeof(ComName));
                    int index = 0;
                    foreach (ComName item in items)
                    {
                        {
                            if (item.ToString().Contains("网络"))
                            {
                                // Network entries get a processor with no device behind it, so
                                // they take part by name only.
                                CommandProcesser commandProcesser = new CommandProcesser(null, null, null);
                                ShineBus.Model.CommonHelper.DicProcess.TryAdd(item.ToString(), (item.ToString(), commandProcesser));
                            }
                            else if (item.ToString().Contains("CAN"))
                            {
                                if (listcontrol[index] is UC_PCan UC_PCan)
                                {
                                    UC_PCan.TitleString = item.ToString();
                                    /// 设置临时应用
                                    if(Enum.TryParse(LoginApp.FrmLogin.CurrentUser,out UsersType users))
                                    {
                                        if(users == UsersType.研发)
                                        {
                                            // For a user parsed exactly as 研发 (not merely having
                                            // the flag), the CAN group box shows a plain label.
                                            UC_PCan.groupBox1.Text = "CAN";
                                        }
                                    }
                                    CommandProcesser commandProcesser = new CommandProcesser(UC_PCan, UC_PCan, UC_PCan.TitleString);
                                    ShineBus.Model.CommonHelper.DicProcess.TryAdd(item.ToString(), (item.ToString(), commandProcesser));
                                }
                            }
                            else
                            {
                                if (listcontrol[index] is UC_SerialportControl serialportControl)
                                {
                                    serialportControl.SetTitle(item.ToString());
                                    serialportControl.GetVisibleBaud();
                                    serialportControl.VisibleBaud();
                                    ShineBus.Model.CommonHelper.DicProcess.TryAdd(item.ToString(), (item.ToString(), serialportControl.commandProcesser));
                                    {
                                        // The baud rate is taken from the first row whose trimmed
                                        // com_port equals the channel name, and only if it parses
                                        // as an integer.
                                        var data = Current_UpdateItemtask.FirstOrDefault(o => o.com_port.Trim().Trim() == item.ToString());
                                        if (data != null)
                                        {
                                            var mo = Current_UpdateItemtask.FirstOrDefault(o => o.com_port.Trim().Trim() == item.ToString());
                                            if (int.TryParse(mo.baud_rate, out int baud))
                                            {
                                                serialportControl.commandProcesser.baud = baud.ToString();
                                                serialportControl.SetBaud(serialportControl.commandProcesser.baud);
                                            }
                                        }
                                    }

                                }
                            }
                            index++;
                        }
                    }
                }
                /// 上传datatable
                /// 读取文件
                dictionaries = UploadConfigDatatable(TranslatePath,funcActionGetSheet);
                /// 读取define表
                foreach (var dic in dictionaries)
                {
                    var moname = dic.Keys.Where(o => o.Equals("define")).FirstOrDefault();
                    if (moname != null)
                    {
                        var model = dic[moname].DataTableToList<DefinitelTuple>();
                        for (int i = 0; i < model.Count; i++)
                        {
                            var define = model[i];
                            // Definitions are de-duplicated by Name, so when several rows share a
                            // name, the first one read is kept.
                            var dnames = definitelTuples.FirstOrDefault(o => o.Name == model[i].Name);
                            if (dnames == null)
                            {
                                definitelTuples.Add(define);
                            }
                        }
                    }
                }
                foreach (var dic in dictionaries)
                {
                    /// 此处是不包含实时读取表
                    var modeName = dic.Keys.Where(o => o.Equals(CurrentSheetName) || o.Equals(CurrentSheetName)).FirstOrDefault();
                    if (modeName != null)
                    {
                        if (dic.Keys.Where(o => o.Equals(CurrentSheetName) || o.Equals(CurrentSheetName)).FirstOrDefault() is not null)
                        {
                            UITaskProcesser modelSetting_Success = new UITaskProcesser(modeName, dic, true) { Dock = DockStyle.Fill };
                            modelSetting_Success.UITaskProcesserName = modeName;
                            splitContainer2.Panel1.Controls.Add(modelSetting_Success);
                            uITaskProcessers_Current.Add(modelSetting_Success);
                            modelSetting_Success.OutPutMessage += RichboxOutputStringNew;
                            // Only rows with a non-empty instruction are queued, and
                            // dataDeviceToUpdate takes the trimmed ports of rows whose instruction
                            // is one of the start_* update commands.
                            Current_UpdateItemtask.AddRange(DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(dic[modeName]).Where(o => !string.IsNullOrEmpty(o.instruction)).ToList());
                            dataDeviceToUpdate = Current_UpdateItemtask.Where(o => (o.instruction.Trim()=="start_dif_up" || o.instruction.Trim()=="start_up"
                            || o.instruction.Trim() == "start_up_Immediately" || o.instruction.Trim() == "start_up_ThirdPart" || o.instruction.Trim() == "start_up_no_search") || o.instruction.Trim()== "start_dif_up_Immediately").Where(o => !string.IsNullOrEmpty(o.com_port)).Select(o => o.com_port.Trim().Trim()).ToList();
                        }
                    }
                }
                foreach (var dic in dictionaries)
                {
                    ///返回实时数据
                    if (dic.Keys.Where(o => o.Contains("实时")).FirstOrDefault() is not null)
                    {
                        // A 实时 panel is built only if a panel for the current sheet exists, and
                        // one is added to Panel2 for each entry in that panel's taskDic.
                        var modelSetting_Success = uITaskProcessers_Current.FirstOrDefault(o => o.UITaskProcesserName.Contains(CurrentSheetName) || o.UITaskProcesserName.Contains(CurrentSheetName));
                        if (modelSetting_Success != null)
                        {
                            foreach (var model in modelSetting_Success.taskDic)
                            {
                                var modeName = dic.Keys.Where(o => o.Contains("实时")).FirstOrDefault().ToString();
                                var content = DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(model.Value).Where(o => !string.IsNullOrEmpty(o.instruction));
                                var modelContent = DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(dic[modeName]).Where(o => !string.IsNullOrEmpty(o.instruction));
                                /// 添加实时读取的指令到自动化的执行队列总
                                Current_UpdateItemtask.AddRange(modelContent.ToList());
                                List<string> listComport = content.Where(o => (o.instruction.Trim() == "start_dif_up" || o.instruction.Trim() == "start_up"
                                || o.instruction.Trim() == "start_up_Immediately" || o.instruction.Trim() == "start_up_no_search") || o.instruction.Trim() == "start_dif_up_Immediately").Where(o => !string.IsNullOrEmpty(o.com_port)).Select(o => o.com_port.Trim()).ToList();
                                var listComportModel = modelContent.Select(o => o.com_port.Trim()).ToList();
                                // Hasduplicate is set when a port used by a start_* command in the
                                // current sheet is also used by the 实时 sheet. Each pass overwrites
                                // it, so the last one decides.
                                var Hasduplicate_CurrentFile = listComport.Intersect(listComportModel).Any();
                                //重名判断
                                UITaskProcesser modelSetting_SuccessModel = new UITaskProcesser(modeName, dic, true) { Dock = DockStyle.Fill };
                                splitContainer2.Panel2.Controls.Add(modelSetting_SuccessModel);
                                uITaskProcessers_Current.Add(modelSetting_SuccessModel);
                                modelSetting_SuccessModel.OutPutMessage += RichboxOutputStringNew;
                                //检查重名
                                if (Hasduplicate_CurrentFile)
                                {
                                    Hasduplicate = true;
                                }
                                else
                                {
                                    Hasduplicate = false;
                                }
                            }
                        }

                    }
                }
                foreach (Control item in listcontrol)
                {
                    if (item is UC_SerialportControl add)
                    {
                        // Only serial controls whose title is a target port of an update command
                        // subscribe to update messages.
                        if (dataDeviceToUpdate.Contains(add.title))
                        {
                            add.SubscribeUpdateMessage();
                        }
                    }
                }
                for (int i = 0; i < listcontrol.Count; i++)
                {
                    var item = listcontrol[i];
                    if (item is UC_SerialportControl serialportControl)
                    {
                        {
                            // The baud rate is applied again now that the queue holds the rows of
                            // both sheets. For example, a row with baud_rate "115200" on that port
                            // sets the control to 115200, while a non-numeric value leaves it
                            // unchanged.
                            var data = Current_UpdateItemtask.FirstOrDefault(o => o.com_port.Trim().Trim() == serialportControl.title.ToString());
                            if (data != null)
                            {
                                var mo = Current_UpdateItemtask.FirstOrDefault(o => o.com_port.Trim().Trim() == serialportControl.title.ToString());
                                if (mo != null)
                                {
                                    if (int.TryParse(mo.baud_rate, out int baud))
                                    {
                                        serialportControl.commandProcesser.baud = baud.ToString();
                                        serialportControl.SetBaud(serialportControl.commandProcesser.baud);
                                    }
                                }

                            }
                        }
                    }
                }
                // The queue serves only the port and baud setup during loading and is emptied once
                // that is done.
                Current_UpdateItemtask.Clear();
            }
            catch (Exception ex)
            {
                // Any other failure while loading is logged and swallowed, and the UI is left in
                // whatever partial state it had reached.
                Debug.WriteLine("文件打开失败.请检查文件是否打开");
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
    }
}

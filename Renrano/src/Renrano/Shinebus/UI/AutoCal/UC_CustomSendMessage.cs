/*
 * Shows an editable grid of custom register settings (function code, name, type, ratio, address,
 * count, read and set values, remark, execute flag), loads it from a JSON file in the program's
 * Config folder, and moves it to and from Excel. Every row comes from the static
 * `modelSettingSource` list. `SelDatatable` wraps that same list object, so code that changes the
 * list in place must call `ResetBindings` afterwards. Loading replaces the list reference, so the
 * wrapper is rebuilt after loading. Nothing in this control calls `SaveSetting`; it writes the
 * list as it stands when called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus.Common;
using ShineBus.Model;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UC_CustomSendMessage : UserControl
    {
        /// <summary>
        /// Read at construction and by `SaveSetting`, so the path must be set before either runs if
        /// it is changed.
        /// </summary>
        public string SettingFilePath = Service.ProgramDir + "\\Config\\UC_CustomSendMessage.dat";
        /// <summary>
        /// This first wrapper holds whichever list was static at field-initialisation time;
        /// `InitialDataGridView` replaces it once the list has been loaded or created.
        /// </summary>
        BindingList<VM_UniformModelMVVMModel> SelDatatable = new BindingList<VM_UniformModelMVVMModel>(modelSettingSource);
        
        public UC_CustomSendMessage()
        {
            InitializeComponent();
            // Must run after `InitializeComponent`, because it configures the grid that method
            // creates.
            InitialDataGridView();
        }
        /// <summary>
        /// 保存参数
        /// </summary>
        public bool SaveSetting()
        {
            // Stays false when serialisation yields an empty string or anything throws, so callers
            // only see true after `SaveFile` succeeds.
            bool result = false;
            try
            {
                var jsonFunCodeSetting = DuiHelperJson.ObjectToJson(modelSettingSource);
                if (!string.IsNullOrEmpty(jsonFunCodeSetting))
                {
                    result = DuiHelperFile.SaveFile(jsonFunCodeSetting, SettingFilePath);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the caller only gets the false result.
                DuiHelperLog.WriteErrorLog(ex);
            }
            return result;
        }
        /// <summary>
        /// Fills the static list from the settings file, or with blank rows if there is none, then
        /// builds the ten bound columns and binds the grid to a wrapper over the new list.
        /// </summary>
        void InitialDataGridView()
        {
            if (File.Exists(SettingFilePath))
            {
                var json = System.IO.File.ReadAllText(SettingFilePath);
                // Replaces the static reference rather than filling the old list, which every
                // instance of this control shares.
                modelSettingSource = DuiHelperJson.JsonToObject<List<VM_UniformModelMVVMModel>>(json);
            }
            else
            {
                modelSettingSource = new List<VM_UniformModelMVVMModel>();
                modelSettingSource.Clear();
                // With no file the grid starts with 40 blank rows; users cannot add or delete
                // rows, so this count stays fixed until an import.
                Enumerable.Range(0, 40).ToList().ForEach(o =>
                {
                    var input = new VM_UniformModelMVVMModel();
                    modelSettingSource.Add(input);
                });
            }
            SelDatatable.ResetBindings();

            dataGridView1.BackgroundColor = Color.White;
            HelperWin.DoubleBuffered(dataGridView1, true);

            // A cell starts editing as soon as it gets focus, so one click is enough to type.
            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            // Off so that only the ten columns defined below appear, not one per model property.
            dataGridView1.AutoGenerateColumns = false;
            // With a handler attached, the grid does not show its default dialog when a typed
            // value cannot be converted; the handler is empty, so the error is dropped.
            dataGridView1.DataError += Dfv_Setting_DataError;

            dataGridView1.ShowCellErrors = false;
            dataGridView1.ShowRowErrors = false;

            DataGridViewTextBoxColumn colFunCode = new DataGridViewTextBoxColumn
            {
                HeaderText = "功能码",
                Name = "Funcode",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Funcode),
                MinimumWidth = 100,
                Width = 100,
            };
            dataGridView1.Columns.Add(colFunCode);

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "参数名称",
                Name = "Name",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Name),
                MinimumWidth = 80,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "数据类型",
                Name = "DataType",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.DataType),
                MinimumWidth = 80,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "倍率",
                Name = "Ratio",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Ratio),
                MinimumWidth = 100,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "Address",
                Name = "地址",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Address),
                MinimumWidth = 100,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "数量",
                Name = "Count",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Count),
                MinimumWidth = 100,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "读取数值",
                Name = "Value",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Value),
                MinimumWidth = 100,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "设置数值",
                Name = "SetValue",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.SetValue),
                MinimumWidth = 100,
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "备注",
                Name = "Remark",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.Remark),
                MinimumWidth = 100,
            });


            dataGridView1.Columns.Add(new DataGridViewCheckBoxColumn
            {
                HeaderText = "是否执行?",
                Name = "IsExecute",
                DataPropertyName = nameof(VM_UniformModelMVVMModel.IsExecute),
                MinimumWidth = 150,
            });
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ColumnHeadersHeight = 32;
            // Widths follow the content of the visible cells, never less than each column's
            // MinimumWidth.
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.BringToFront();

            // Rebuilt here because the earlier wrapper may hold a list object that is no longer in
            // `modelSettingSource` after loading.
            SelDatatable = new BindingList<VM_UniformModelMVVMModel>(modelSettingSource);
            SelDatatable.ListChanged += SelDatatable_ListChanged;
            dataGridView1.DataSource = SelDatatable;

            dataGridView1.RowHeadersVisible = false;
            HelperExperSequence.dataGridVeiw_Style(dataGridView1);
        }

        private void SelDatatable_ListChanged(object sender, ListChangedEventArgs e)
        {
        }

        private void Dfv_Setting_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Replaces every row with the first table read from a chosen Excel file, but only if every
        /// row passes both checks below; if a check fails, the rows shown are left unchanged.
        /// </summary>
        private void button_Import_Click(object sender, EventArgs e)
        {
            var openfileDialog1 = new OpenFileDialog();

            openfileDialog1.ShowDialog();
            var filePath = openfileDialog1.FileName;
            var listDt = ExcelHelper.ReadFromExcel(filePath, new List<int> { 0 }, null);
            if (listDt != null && listDt.Count > 0)
            {
                var dt = listDt[0];
                if (listDt != null && listDt.Count > 0)
                {
                    var strings = new List<string>()
                    {
                        nameof(VM_UniformModelMVVMModel.Funcode),
                        nameof(VM_UniformModelMVVMModel.Name),
                        nameof(VM_UniformModelMVVMModel.DataType),
                        nameof(VM_UniformModelMVVMModel.Ratio),
                        nameof(VM_UniformModelMVVMModel.Address),
                        nameof(VM_UniformModelMVVMModel.Count),
                        nameof(VM_UniformModelMVVMModel.Value),
                        nameof(VM_UniformModelMVVMModel.SetValue),
                        nameof(VM_UniformModelMVVMModel.Remark),
                        nameof(VM_UniformModelMVVMModel.IsExecute),
                    };
                    for (int i = 0; i < strings.Count && i < dt.Columns.Count; i++)
                    {
                        // Columns are renamed by position, so the sheet's first ten columns must
                        // follow the grid order. A sheet with fewer than ten columns renames only the columns it has.
                        dt.Columns[i].ColumnName = strings[i];
                    }
                    var listModel = dt.DataTableToList<VM_UniformModelMVVMModel>();
                    // Rows may carry function code 3, 4 or 6, or an empty code; an empty code
                    // marks an unused row, and any other value rejects the whole file.
                    var allowFuncCode = new List<string>(4) { "3", "4", "6", "" };
                    if (listModel.Any(o => !allowFuncCode.Contains(o.FuncCode)))
                    {
                        ShinebusHelpWin.ShowMessage("请检查功能码是否为3/4/6");
                        return;
                    }
                    // Only rows with a non-empty function code must have address, count, name,
                    // type and ratio filled; empty-code rows skip this check.
                    bool checkListModel =
                        listModel.Where(o => !string.IsNullOrEmpty(o.FuncCode))
                            .Any(o =>
                                (
                                string.IsNullOrEmpty(o.StartAddress) ||
                                string.IsNullOrEmpty(o.Count) ||
                                    string.IsNullOrEmpty(o.Name) ||
                                    string.IsNullOrEmpty(o.Type)
                                    || string.IsNullOrEmpty(o.Ratio)
                                )
                                );
                    if (checkListModel)
                    {
                        ShinebusHelpWin.ShowMessage("请检查地址/数量/类型/倍率/参数名称是否填写");
                        return;
                    }
                    //数据转模型
                    if (listModel != null && listModel.Count > 0)
                    {
                        // Cleared and refilled in place, not reassigned, so `SelDatatable` keeps
                        // wrapping the same list object.
                        modelSettingSource.Clear();
                        modelSettingSource.AddRange(listModel);
                    }
                    // `BindingList` does not see changes made directly to its underlying list, so
                    // the grid is told to reload all rows here.
                    SelDatatable.ResetBindings();
                    
                }
                else
                {
                    ShinebusHelpWin.ShowMessage("打开文件失败");
                }
            }
        }

        /// <summary>
        /// Writes every row to a new Excel file on the desktop with Chinese column headers; nothing
        /// is read back, and it does not touch the settings file.
        /// </summary>
        private void button_Export_Click(object sender, EventArgs e)
        {
            var dt = modelSettingSource.ListObjectToDataTable();
            var strings = new List<string>()
            {
                "功能码",
                "参数名称",
                "数据类型",
                "倍率",
                "地址",
                "数量",
                "读取数值",
                "设置数值",
                "备注",
            "是否执行?"
            };
            // Headers are renamed by position, so the table must have at least ten columns, in the
            // same order as the grid columns.
            for (int i = 0; i < strings.Count; i++)
            {
                dt.Columns[i].ColumnName = strings[i];
            }
            // The timestamp runs to milliseconds (17 digits), so exports made one after another
            // get different file names.
            var filePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)
                + "\\自定义参数配置_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
            ExcelStyleHelper.ExportToExcel(dt, filePath);
        }
    }
}

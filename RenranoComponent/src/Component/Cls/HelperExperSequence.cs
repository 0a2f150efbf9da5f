/*
 * Builds the column layouts of several WinForms DataGridView grids: sequence configuration,
 * experiment records, parameter and EEPROM parameter tables, two five-pair name/value grids, and a
 * shared header look. Each Create method turns off automatic column generation and appends columns
 * whose DataPropertyName ties them to properties of the bound rows, so a grid should be prepared
 * this way before its DataSource is assigned. CreateN6500Col is shared by the sequence and record
 * layouts and adds its columns only when HelperDAL.ModuleType is N6500. Header text comes from
 * PubLangSer.Lang, and combo items come from HelperWin binding helpers or from the database. The
 * static styles and the cached experiment-parameter list are class-wide state shared by every
 * caller.
 */
using Renrano.Core;
using Renrano.Core.DataModel;
using static Renrano.SQLite.HelperDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// Static-only helper; apart from the cached list in blExperParam, every method acts only on
    /// the grid or column passed in and attaches its handlers to that grid.
    /// </summary>
    public class HelperExperSequence
    {
        /// <summary>
        /// Centered style that the methods below assign, as this one instance, to many columns and
        /// to whole grids, so it is shared state rather than a per-column setting.
        /// </summary>
        public static DataGridViewCellStyle CellStyle = new DataGridViewCellStyle
        {
            Alignment = DataGridViewContentAlignment.MiddleCenter
        };

        /// <summary>
        /// Left-aligned variant; alignment is its only setting.
        /// </summary>
        public static DataGridViewCellStyle CellContentLeftStyle = new DataGridViewCellStyle
        {
            Alignment = DataGridViewContentAlignment.MiddleLeft
        };

        /// <summary>
        /// Separate instance used by the InputValue columns; it has the same centered alignment as
        /// CellStyle, but as its own object it can be restyled for those columns alone.
        /// </summary>
        public static DataGridViewCellStyle CellStyleColor = new DataGridViewCellStyle
        {
            Alignment = DataGridViewContentAlignment.MiddleCenter
        };

        /// <summary>
        /// Lays out the sequence-configuration grid: editable Name and Counts, then any N6500
        /// columns, then a read-only InTime timestamp. Columns are appended, so calling this twice
        /// on one grid duplicates them and attaches the DataError handler twice.
        /// </summary>
        public static void CreateSequenceConfigCol(DataGridView dvg)
        {
            // Must be off before a DataSource is set, otherwise the grid would also generate a
            // column for every public property of the row type.
            dvg.AutoGenerateColumns = false;

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.单号),
                DataPropertyName = "Name",
                Name = "Name",
                Width = 72,
                ReadOnly = false
            });

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.数量),
                DataPropertyName = "Counts",
                Name = "Counts",
                Width = 72,
                ReadOnly = false
            });

            CreateMidPublicCol(dvg);
            // Placed here so the N6500 columns sit between Counts and InTime; on other module
            // types nothing is added and InTime follows Counts directly, which shifts column
            // indices.
            CreateN6500Col(dvg);

            var entimeCol = new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.录入时间),
                DataPropertyName = "InTime",
                Name = "InTime",
                Width = 72,
                ReadOnly = true


            };
            // The format string applies only when the bound value is a DateTime (or another
            // IFormattable); string values are displayed unchanged.
            entimeCol.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
            dvg.Columns.Add(entimeCol);

            HelperWin.DoubleBuffered(dvg, true);

            // Attaching any handler, even the empty Dvg_DataError, stops the grid from showing its
            // default error dialog when a cell value cannot be converted or formatted.
            dvg.DataError += Dvg_DataError;
        }

        public static void RefExperParam()
        {
        }

        /// <summary>
        /// Builds a grid of five side-by-side name/value pairs (ParaName/ValueData through
        /// ParaName4/ValueData4), so each bound row carries five parameters. The CanRead argument
        /// goes straight into ReadOnly: passing true makes every column read-only.
        /// </summary>
        public static void CreateMonitorIPMOS(DataGridView dvg, bool CanRead)
        {
            dvg.RowTemplate.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            // EditOnEnter opens the editor as soon as a cell gets focus; together with the
            // dirty-state handler below, a single edit reaches the bound row without the user
            // leaving the cell.
            dvg.EditMode = DataGridViewEditMode.EditOnEnter;
            // Fill mode shares the grid width among the ten columns, so no Width is set on them.
            dvg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dvg.AutoGenerateColumns = false;
            dvg.RowHeadersVisible = true;
            // The whole grid, not single columns, gets the shared centered style.
            dvg.DefaultCellStyle = CellStyle;

            // Headers here are fixed strings rather than PubLangSer lookups, so they do not change
            // with the selected language.
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName", HeaderText = "数据名", Name = "ParaName", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData", HeaderText = "数据值", Name = "ValueData", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName1", HeaderText = "数据名", Name = "ParaName1", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData1", HeaderText = "数据值", Name = "ValueData1", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName2", HeaderText = "数据名", Name = "ParaName2", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData2", HeaderText = "数据值", Name = "ValueData2", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName3", HeaderText = "数据名", Name = "ParaName3", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData3", HeaderText = "数据值", Name = "ValueData3", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName4", HeaderText = "数据名", Name = "ParaName4", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData4", HeaderText = "数据值", Name = "ValueData4", ReadOnly = CanRead });
            // Each call adds another subscription; the handler commits edits as soon as a cell
            // becomes dirty.
            dvg.CurrentCellDirtyStateChanged += GetDataGridView_CurrentCellDirtyStateChanged;
        }

        /// <summary>
        /// Same ten-column, five-pair layout and behavior as CreateMonitorIPMOS, kept as its own
        /// entry point for the settings grid; CanRead again maps directly to ReadOnly.
        /// </summary>
        public static void CreateSettingIPMOS(DataGridView dvg, bool CanRead)
        {
            dvg.RowTemplate.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            dvg.EditMode = DataGridViewEditMode.EditOnEnter;
            dvg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dvg.AutoGenerateColumns = false;
            dvg.RowHeadersVisible = true;
            dvg.DefaultCellStyle = CellStyle;

            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName", HeaderText = "数据名", Name = "ParaName", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData", HeaderText = "数据值", Name = "ValueData", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName1", HeaderText = "数据名", Name = "ParaName1", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData1", HeaderText = "数据值", Name = "ValueData1", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName2", HeaderText = "数据名", Name = "ParaName2", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData2", HeaderText = "数据值", Name = "ValueData2", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName3", HeaderText = "数据名", Name = "ParaName3", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData3", HeaderText = "数据值", Name = "ValueData3", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ParaName4", HeaderText = "数据名", Name = "ParaName4", ReadOnly = CanRead });
            dvg.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "ValueData4", HeaderText = "数据值", Name = "ValueData4", ReadOnly = CanRead });
            dvg.CurrentCellDirtyStateChanged += GetDataGridView_CurrentCellDirtyStateChanged;
        }

        /// <summary>
        /// Shared by both IPMOS grids: pushes an edit into the bound object the moment the cell
        /// turns dirty instead of waiting for the cell to lose focus.
        /// </summary>
        private static void GetDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Assumes the sender is a DataGridView; the handler is only attached to grids by the
            // methods above.
            DataGridView dvg = sender as DataGridView;
            // Committing only while dirty avoids redundant commits when the state flips back to
            // clean after a commit.
            if (dvg.IsCurrentCellDirty)
            {
                // The Commit context is passed to DataError if the typed value cannot be stored in
                // the bound property.
                dvg.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private static void CreateMidPublicCol(DataGridView dvg)
        {
        }

        /// <summary>
        /// Fills an experiment-parameter combo column with the enabled ExperParam rows of the
        /// current module, showing each Name and storing its Id in the cell.
        /// </summary>
        public static void ExperParamConfigBinding(DataGridViewComboBoxColumn cmb)
        {
            // Doubles single quotes so the module name stays inside the SQL string literal below;
            // for example A'B becomes A''B. A null ModuleName becomes an empty string.
            string moduleName = (HelperDAL.ModuleName ?? string.Empty).Replace("'", "''");
            // Filter fragment handed to HelperSQL.GetAll; with module A''B it reads  Enable=1 and
            // Model='A''B' .
            List<ExperParam> list = HelperSQL.GetAll<ExperParam>(string.Format(" Enable=1 and Model='{0}'", moduleName), null);
            // On a null result the column is left without a DataSource, keeping whatever it had
            // before.
            if (list == null) return;
            // Only the first call that gets a non-null list builds the binding list; later calls
            // still run the query but bind the cached list, so every combo bound here shares one
            // list.
            if (blExperParam == null)
            {
                List<Tuple<int, string>> listTuple = new List<Tuple<int, string>>();
                foreach (ExperParam item in list)
                {
                    listTuple.Add(new Tuple<int, string>(item.Id, item.Name));
                }

                // BindingList wraps the tuple list so the combo can bind to it.
                blExperParam = new BindingList<Tuple<int, string>>(listTuple);
            }                                  
            // Item2 (the parameter name) is shown and Item1 (the Id) is what gets written to the
            // bound property, so the bound property must hold an int Id.
            cmb.DataSource = blExperParam;
            cmb.DisplayMember = "Item2";
            cmb.ValueMember = "Item1";
        }

        /// <summary>
        /// Class-wide cache filled by ExperParamConfigBinding; it stays null until the first
        /// successful query.
        /// </summary>
        private static BindingList<Tuple<int, string>> blExperParam = null;

        /// <summary>
        /// Lays out the experiment-record grid: editable SampleName, a hidden State combo,
        /// Description, Remarks, any N6500 columns, InjectionTime, AnalysisName and InTime, in that
        /// display order.
        /// </summary>
        public static void CreateExperRecordCol(DataGridView dvg)
        {
            dvg.AutoGenerateColumns = false;
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.样品编号),
                DataPropertyName = "SampleName",
                Name = "SampleName",
                Width=160,
                DefaultCellStyle = CellStyle,
                ReadOnly = false
            });

            CreateMidPublicCol(dvg);

            // State is bound but hidden, so its values stay readable through row.Cells["State"]
            // while not shown.
            DataGridViewComboBoxColumn colModuleResultState = new DataGridViewComboBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.状态),
                DataPropertyName = "State",
                Name = "State",
                DefaultCellStyle = CellStyle,
                ReadOnly = false,
                Visible = false

            };

            colModuleResultState.FlatStyle = FlatStyle.Popup;
            colModuleResultState.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // Cells whose bound State is null display the text Free instead of a blank.
            colModuleResultState.DefaultCellStyle.NullValue = "Free";
            // The option source key is the module name plus StateType, so each module type can
            // supply its own state list; a null ModuleName yields just StateType.
            HelperWin.BindingSettingSource2(colModuleResultState, HelperDAL.ModuleName + "StateType");
            dvg.Columns.Add(colModuleResultState);

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.描述),
                DataPropertyName = "Discrible",
                Name = "Discrible",
                DefaultCellStyle = CellStyle,
                ReadOnly = true


            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.备注),
                DataPropertyName = "Remarks",
                Name = "Remarks",
                ReadOnly = false


            });

            // Built here but added after CreateN6500Col runs, so the N6500 columns appear between
            // Remarks and InjectionTime.
            DataGridViewTextBoxColumn colInjecttime = new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.写入时间),
                DataPropertyName = "InjectionTime",
                Name = "InjectionTime",
                Width = 150,
                ReadOnly = true

            };
            CreateN6500Col(dvg);
            colInjecttime.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
            // InjectionTime and InTime share the same timestamp format.
            dvg.Columns.Add(colInjecttime);

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.分析报告),
                DataPropertyName = "AnalysisName",
                Name = "AnalysisName",
                DefaultCellStyle = CellStyle,
                ReadOnly = false,
                Width = 96


            });

            DataGridViewTextBoxColumn colIntime = new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.录入时间),
                DataPropertyName = "InTime",
                Name = "InTime",
                Width = 150,
                ReadOnly = true


            };
            colIntime.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
            dvg.Columns.Add(colIntime);

            HelperWin.DoubleBuffered(dvg, true);
            dvg.DataError += Dvg_DataError;
        }

        /// <summary>
        /// Adds power (IsDouble combo), power-on and loading checkboxes and a read-only
        /// internal-resistance column, but only when HelperDAL.ModuleType is N6500; for every other
        /// type the grid gets none of these columns.
        /// </summary>
        private static void CreateN6500Col(DataGridView dvg)
        {
            // The module type is read at layout time, so a grid laid out before the type changes
            // keeps its original column set.
            if (HelperDAL.ModuleType == ModulesType.N6500)
            {

                DataGridViewComboBoxColumn colIsDouble = new DataGridViewComboBoxColumn()
                {
                    HeaderText = PubLangSer.Lang(Langs.功率),
                    DataPropertyName = "IsDouble",
                    Name = "IsDouble",
                    ReadOnly = false,
                    Width = 56

                };
                colIsDouble.FlatStyle = FlatStyle.Flat;
                colIsDouble.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                // Combo items come from the N6500IsDoubleType option set through
                // HelperWin.BindingSettingSource2.
                HelperWin.BindingSettingSource2(colIsDouble, "N6500IsDoubleType");
                dvg.Columns.Add(colIsDouble);

                // TrueValue 1 and FalseValue 0 let the checkbox bind to an integer property:
                // ticking writes 1, clearing writes 0.
                var colOnTimeInt = new DataGridViewCheckBoxColumn()
                {
                    HeaderText = PubLangSer.Lang(Langs.加电),
                    DataPropertyName = "OnTimeInt",
                    Name = "OnTimeInt",
                    TrueValue = 1,
                    FalseValue = 0,
                    Width = 56,
                    ReadOnly = false
                };
                dvg.Columns.Add(colOnTimeInt);

                var colOn30MinInt = new DataGridViewCheckBoxColumn()
                {
                    HeaderText = PubLangSer.Lang(Langs.加载中),
                    DataPropertyName = "On30MinInt",
                    Name = "On30MinInt",
                    TrueValue = 1,
                    FalseValue = 0,
                    Width = 56,
                    ReadOnly = false
                };
                dvg.Columns.Add(colOn30MinInt);
                // Internal is shown only; it is not editable in the grid.
                dvg.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    HeaderText = PubLangSer.Lang(Langs.内阻),
                    DataPropertyName = "Internal",
                    Name = "Internal",
                    DefaultCellStyle = CellStyle,
                    Width = 56,
                    ReadOnly = true
                });
            }
        }

        /// <summary>
        /// Lays out the parameter grid for reading and writing parameters: name, description,
        /// actual value, raw input, an option combo, a send checkbox, a run button, register value,
        /// remark, a reset checkbox, and five hidden bound columns.
        /// </summary>
        public static void CreateParaCol(DataGridView dvg)
        {
            dvg.AutoGenerateColumns = false;
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.参数名),
                DataPropertyName = "ParaPropertyName",
                Name = "ParaPropertyName",
                Width = 100,
                MinimumWidth = 100,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.描述),
                DataPropertyName = "ParaName",
                Name = "ParaName",
                Width = 150,
                MinimumWidth = 150,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });

            // Bound to Value but named ActualValue; code that looks up cells by name must use
            // ActualValue.
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.实际值),
                DataPropertyName = "Value",
                Name = "ActualValue",
                Width = 200,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });

            // Raw decimal input column; it is read-only here and uses the separate CellStyleColor
            // instance.
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = string.Format("{0}({1})", PubLangSer.Lang(Langs.条件设置), Langs.RTU需要输入的原始十进制数据),
                DataPropertyName = "Input",
                Name = "InputValue",
                Width = 200,
                MinimumWidth = 70,
                DefaultCellStyle = CellStyleColor,
                ReadOnly = true
            });

            // These two names are assigned crosswise below: the combo shows each item's Content
            // and stores its Index in RTUOriginalValue.
            string valueMember = "Content";
            string displayMember = "Index";

            DataGridViewComboBoxColumn colRTUOriginalValue = new DataGridViewComboBoxColumn()
            {
                HeaderText = string.Format("{0}({1})", PubLangSer.Lang(Langs.条件设置), Langs.RTU原始的选择项),
                DataPropertyName = "RTUOriginalValue",
                Name = "dataSource",
                ReadOnly = false,
                Width = 150

            };

            colRTUOriginalValue.FlatStyle = FlatStyle.Flat;
            colRTUOriginalValue.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            colRTUOriginalValue.DisplayMember = valueMember;
            colRTUOriginalValue.ValueMember = displayMember;
            // Items come from HelperWin.BindingSource2 with the N6500IsDoubleType key.
            HelperWin.BindingSource2(colRTUOriginalValue, "N6500IsDoubleType");

            dvg.Columns.Add(colRTUOriginalValue);

            // Bound to IsAutoBegin but named Read; as with the other checkboxes, the bound
            // property takes 1 or 0.
            var colIsCommand = new DataGridViewCheckBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.发送),
                DataPropertyName = "IsAutoBegin",
                Name = "Read",
                TrueValue = 1,
                FalseValue = 0,
                MinimumWidth = 10,
                ReadOnly = false
            };
            dvg.Columns.Add(colIsCommand);
            // Button cells raise CellContentClick even though the column is marked read-only, so a
            // click handler elsewhere can act on the row's ParaPropertyName.
            dvg.Columns.Add(new DataGridViewButtonColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.执行),
                DataPropertyName = "ParaPropertyName",
                Name = "ButtonRead",
                Text = "run",
                Width = 100,
                MinimumWidth = 100,
                ReadOnly = true
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.NA_寄存器值) ,
                DataPropertyName = "RegisterValue",
                Name = "RegisterValue",
                MinimumWidth = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.备注),
                DataPropertyName = "RTURemark",
                Name = "RTURemark",
                MinimumWidth = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });
            // Reset checkbox bound to IsRead with the same 1/0 mapping.
            var colIsRead = new DataGridViewCheckBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.复位),
                DataPropertyName = "IsRead",
                Name = "IsRead",
                TrueValue = 1,
                FalseValue = 0,
                MinimumWidth = 10,
                ReadOnly = false
            };
            dvg.Columns.Add(colIsRead);

            // This and the next four columns are bound but hidden, so StandardValue1,
            // StandardValue2, Max, Min and Result stay reachable through row.Cells by name without
            // being shown.
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "StandardValue1",
                DataPropertyName = "StandardValue1",
                Name = "StandardValue1",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "StandardValue2",
                DataPropertyName = "StandardValue2",
                Name = "StandardValue2",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "Max",
                DataPropertyName = "Max",
                Name = "Max",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "Min",
                DataPropertyName = "Min",
                Name = "Min",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "Result",
                DataPropertyName = "Result",
                Name = "Result",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            // Row headers are switched off after the columns are added, so rows begin at the first
            // data column.
            dvg.RowHeadersVisible = false;
            HelperWin.DoubleBuffered(dvg, true);

            dvg.DataError += Dvg_DataError;
        }

        /// <summary>
        /// Same columns, names and bindings as CreateParaCol, so code that reads cells by name
        /// works on both grids; here InputValue, dataSource, Read, ButtonRead and RegisterValue are
        /// hidden, and the description column is wider.
        /// </summary>
        public static void CreateEEPROMParaCol(DataGridView dvg)
        {
            dvg.AutoGenerateColumns = false;
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.参数名),
                DataPropertyName = "ParaPropertyName",
                Name = "ParaPropertyName",
                Width = 100,
                MinimumWidth = 100,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.描述),
                DataPropertyName = "ParaName",
                Name = "ParaName",
                Width = 300,
                MinimumWidth = 300,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.实际值),
                DataPropertyName = "Value",
                Name = "ActualValue",
                Width = 200,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });

            // Hidden, yet still bound, so Input values travel with the row even though the user
            // cannot see them.
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = string.Format("{0}({1})", PubLangSer.Lang(Langs.条件设置), Langs.RTU需要输入的原始十进制数据),
                DataPropertyName = "Input",
                Name = "InputValue",
                Width = 200,
                MinimumWidth = 70,
                DefaultCellStyle = CellStyleColor,
                ReadOnly = true,
                Visible =false
            });

            string valueMember = "Content";
            string displayMember = "Index";

            DataGridViewComboBoxColumn colRTUOriginalValue = new DataGridViewComboBoxColumn()
            {
                HeaderText = string.Format("{0}({1})", PubLangSer.Lang(Langs.条件设置), Langs.RTU原始的选择项),
                DataPropertyName = "RTUOriginalValue",
                Name = "dataSource",
                ReadOnly = false,
                Width = 150,
                Visible=false

            };

            colRTUOriginalValue.FlatStyle = FlatStyle.Flat;
            colRTUOriginalValue.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            colRTUOriginalValue.DisplayMember = valueMember;
            colRTUOriginalValue.ValueMember = displayMember;
            HelperWin.BindingSource2(colRTUOriginalValue, "N6500IsDoubleType");

            dvg.Columns.Add(colRTUOriginalValue);

            var colIsCommand = new DataGridViewCheckBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.发送),
                DataPropertyName = "IsAutoBegin",
                Name = "Read",
                TrueValue = 1,
                FalseValue = 0,
                MinimumWidth = 10,
                ReadOnly = false,
                Visible =false
            };
            dvg.Columns.Add(colIsCommand);
            dvg.Columns.Add(new DataGridViewButtonColumn()
            {
                HeaderText = "Read",
                DataPropertyName = "ParaPropertyName",
                Name = "ButtonRead",
                Text = "run",
                Width = 100,
                MinimumWidth = 100,
                ReadOnly = true,
                Visible = false
            });
            // The header here is a fixed string rather than a PubLangSer lookup; the column is
            // hidden.
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = "寄存器值",
                DataPropertyName = "RegisterValue",
                Name = "RegisterValue",
                Visible = false,
                MinimumWidth = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });
            // With the hidden columns, the visible columns are ParaPropertyName, ParaName,
            // ActualValue, RTURemark and IsRead.
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.备注),
                DataPropertyName = "RTURemark",
                Name = "RTURemark",
                MinimumWidth = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true
            });
            // Reset is the only editable visible column in this layout.
            var colIsRead = new DataGridViewCheckBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.复位),
                DataPropertyName = "IsRead",
                Name = "IsRead",
                TrueValue = 1,
                FalseValue = 0,                
                MinimumWidth = 10,
                ReadOnly = false
            };
            dvg.Columns.Add(colIsRead);

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "StandardValue1",
                DataPropertyName = "StandardValue1",
                Name = "StandardValue1",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "StandardValue2",
                DataPropertyName = "StandardValue2",
                Name = "StandardValue2",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });

            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "Max",
                DataPropertyName = "Max",
                Name = "Max",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "Min",
                DataPropertyName = "Min",
                Name = "Min",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {

                HeaderText = "Result",
                DataPropertyName = "Result",
                Name = "Result",
                Width = 70,
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            });
            dvg.RowHeadersVisible = false;
            HelperWin.DoubleBuffered(dvg, true);

            dvg.DataError += Dvg_DataError;
        }

        /// <summary>
        /// Empty handler shared by the Create methods; being attached is enough to stop the grid's
        /// default error dialog, and nothing is logged.
        /// </summary>
        private static void Dvg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Sets a grid's general look: no user add or delete of rows, a custom header style, no row
        /// headers, 23-pixel rows and single-cell selection. It adds no columns, so it can be
        /// called before or after a Create method.
        /// </summary>
        public static void dataGridVeiw_Style(DataGridView dataGridView)
        {
            DataGridViewCellStyle columnHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(211, 223, 240);
            // Uses the font named 微软雅黑 at 9 points for the header cells.
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = Color.Navy;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            // Header cells get centered navy text on a light background, with system highlight
            // colors when selected.
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Must be false, or the system visual style overrides the custom header colors set
            // above.
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.GridColor = SystemColors.GradientInactiveCaption;
            dataGridView.RowHeadersVisible = false;
            // The row template affects rows created afterwards; rows already in the grid keep
            // their height.
            dataGridView.RowTemplate.Height = 23;
            // CellSelect lets the user select single cells rather than whole rows.
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
        }
    }
}

/*
 * Checks helpers and WinForms controls of the component library directly: CRC and Modbus frame
 * parsing, HJ212 packet framing, paging, sequence-configuration storage, table export, bit setting
 * and comma trimming. Controls are driven by calling their private event handlers through
 * reflection. The sequence-configuration tests write to the data store under names made unique
 * with DateTime.Now.Ticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Component.UC;
using Renrano.Component.UploadData;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Xunit;

namespace Tests.Component
{
    public class ComponentTests
    {
        /// <summary>
        /// Calls a private instance handler by name with a null sender and EventArgs.Empty;
        /// GetMethod returns null for an unknown name, so a wrong name fails the test.
        /// </summary>
        static void Invoke(object o, string method)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void CrcIsModbusAndOrderFollowsFlag()
        {
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A };
            // The Modbus CRC of this request is 0xCDC5; true gives it low byte first (C5 CD), as
            // it is sent on the wire, and false gives high byte first.
            Assert.Equal(new byte[] { 0xC5, 0xCD }, HelperCRC.GetCRC16(frame, true));
            Assert.Equal(new byte[] { 0xCD, 0xC5 }, HelperCRC.GetCRC16(frame, false));
        }

        [Fact]
        public void ModbusFramesAreAnalysed()
        {
            // Slave 01, function 03, start address 0x0010 and count 2; the parser puts the count
            // in WriteValue.
            ModbusRequest request = ModbusAnalysisHelper.UniformRequestBytesWithObj(ModbusAnalysisHelper.StrToHexByte("01 03 00 10 00 02 C5 CE"));
            Assert.Equal(0x10, request.RegisterAddress);
            Assert.Equal(2, request.WriteValue);

            ModbusResponse response = ModbusAnalysisHelper.ReadRespond(ModbusAnalysisHelper.StrToHexByte("01 03 04 00 0A 01 02 00 00"));
            // The byte count is 4, so two registers are read big-endian: 00 0A gives 10 and 01 02
            // gives 258.
            Assert.Equal(new List<ushort> { 10, 258 }, response.Data);

            // 0x55 is not a function code the parser knows, so it returns its text for an unknown
            // reply code.
            Assert.Equal("未知的回复功能码", ModbusAnalysisHelper.ProcessModbusMessage(new byte[] { 1, 0x55, 0, 0 }, SendType.Response));
        }

        [Fact]
        public void Hj212PacketHasHeaderLengthCrcAndEnd()
        {
            byte[] data = Encoding.ASCII.GetBytes("QN=1;ST=22;CN=2011");
            byte[] packet = new TCPClient().GetCompleteSendByte(data);
            // The packet starts with "##" and a four-digit data length; the data here is 18
            // characters long, giving "0018".
            string text = Encoding.ASCII.GetString(packet, 0, 6 + data.Length);
            Assert.Equal("##0018QN=1;ST=22;CN=2011", text);
            // The CRC of the data alone follows it low byte first, and the packet ends with CR LF.
            Assert.Equal(HelperCRC.GetCRC16(data, true), packet.Skip(6 + data.Length).Take(2).ToArray());
            Assert.Equal(new byte[] { 0x0D, 0x0A }, packet.Skip(packet.Length - 2).ToArray());
        }

        [Fact]
        public void PagingStaysInsideThePages()
        {
            var pager = new UC_GetPageData();
            var asked = new List<int>();
            pager.GetPageData = asked.Add;
            pager.PageSize = 200;
            pager.DataCount = 450;
            // 450 rows at 200 per page need 3 pages, the last holding 50.
            Assert.Equal(3, pager.PageTotal);
            Invoke(pager, "lb_end_Click");
            Invoke(pager, "lb_down_Click");
            Invoke(pager, "lb_home_Click");
            Invoke(pager, "lb_up_Click");
            // Paging past the last page stays on 3, and paging back from the first stays on 1.
            Assert.Equal(new List<int> { 3, 3, 1, 1 }, asked);
        }

        [Fact]
        public void SequenceConfigAddMoveAndDelete()
        {
            // The name is made unique with the current ticks, so repeated runs against the same
            // store do not collide.
            var config = new SequenceConfigList { Name = "Seq" + DateTime.Now.Ticks, InTime = DateTime.Now };
            Assert.True(HelperDAL.AddSequenceConfigList(config));
            var uc = new UC_SequenceConfig();
            Invoke(uc, "UC_SequenceConfig_Load");
            uc.SelSequenceConfigListTreeNode(config.Id);
            // Each Save adds one item to the configuration, so two calls leave two items.
            Assert.True(new FrmNewSequenceConfig(config.Id, config.Name).Save());
            Assert.True(new FrmNewSequenceConfig(config.Id, config.Name).Save());
            string first = HelperDAL.ls_SequenceConfigItems[0].Name;

            // Moving item 0 down swaps it with item 1, which the list shows once it is reloaded
            // from the store.
            uc.MoveDown(0);
            uc.SelSequenceConfigListTreeNode(config.Id);
            Assert.Equal(first, HelperDAL.ls_SequenceConfigItems[1].Name);
            Assert.Equal(2, uc.dgv_SequenceConfig.Rows.Count);

            Assert.True(HelperDAL.DelSequenceConfig(HelperDAL.ls_SequenceConfigItems[0]));
            uc.SelSequenceConfigListTreeNode(config.Id);
            Assert.Single(HelperDAL.ls_SequenceConfigItems);
        }

        [Fact]
        public void SequenceConfigRowIsClonedWithNoConfigurationChosenInTheControl()
        {
            var config = new SequenceConfigList { Name = "Seq" + DateTime.Now.Ticks, InTime = DateTime.Now };
            Assert.True(HelperDAL.AddSequenceConfigList(config));
            HelperDAL.GetSequenceConfigItems(config.Id);
            Assert.True(new FrmNewSequenceConfig(config.Id, config.Name).Save());
            var uc = new UC_SequenceConfig();     // shows the loaded items; no configuration chosen in it
            Invoke(uc, "UC_SequenceConfig_Load");
            // The selected item is set through reflection, as a click in the grid would set it,
            // leaving no configuration chosen in the control.
            typeof(UC_SequenceConfig).GetField("SelSequenceConfigItem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(uc, HelperDAL.ls_SequenceConfigItems[0]);
            var clone = typeof(UC_SequenceConfig).GetField("Menu_Clone", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(uc);
            typeof(UC_SequenceConfig).GetMethod("Menu_Oper_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(uc, new[] { clone, EventArgs.Empty });
            // The clone is added after the original, named after the configuration with 2
            // appended.
            Assert.Equal(config.Name + "2", HelperDAL.ls_SequenceConfigItems[1].Name);
        }

        [Fact]
        public void TableExportKeepsACodeMissingFromItsList()
        {
            string group = "ExportCodes" + DateTime.Now.Ticks;
            DuiHelperSetting.AddDataType(group, new List<ModelSetting> { new ModelSetting("1", "") { CN = "一" } });
            try
            {
                var table = new System.Data.DataTable();
                table.Columns.Add("code");
                table.Columns.Add("name");
                table.Rows.Add("1", "a");
                table.Rows.Add("9", "b");                   // 9 is not in the list
                var grid = new System.Windows.Forms.DataGridView();
                // The Tag names the data-type group, so the export maps each code through that
                // group's list.
                grid.Columns.Add(new System.Windows.Forms.DataGridViewComboBoxColumn { Name = "code", Tag = group });
                grid.Columns.Add("name", "name");
                grid.Rows.Add("1", "a");
                grid.Rows.Add("9", "b");
                // Code 1 exports as its label 一, code 9 has no entry and is kept as it is, and
                // every cell ends with a comma.
                Assert.Equal("一,a,\r\n9,b,\r\n", Brilerel.Component.Cls.Export.DtToString(table, grid));
            }
            finally
            {
                DuiHelperSetting.RemoveDataType(group);
            }
        }

        [Fact]
        public void BitSetToZeroIsCleared()
        {
            // The arguments are the value, the bit value to set and the bit position: 0 clears bit
            // 3 (1101 to 0101) and 1 sets it again.
            Assert.Equal(0b0000_0101, HelperSingedChanged.SetBits(0b0000_1101, 0, 3));
            Assert.Equal(0b0000_1101, HelperSingedChanged.SetBits(0b0000_0101, 1, 3));
        }

        [Fact]
        public void CustomTextDropsTheLastComma()
        {
            // Only the last comma is removed, and the tab after it stays.
            Assert.Equal("1,\t2\t", "1,\t2,\t".DelLastComma());
        }
    }
}

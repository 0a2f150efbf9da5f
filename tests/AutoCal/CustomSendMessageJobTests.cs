/*
 * Checks that UC_CustomSendMessage's export writes the static modelSettingSource table to a new
 * 自定义参数配置_*.xlsx workbook on the desktop, and that its import reads that workbook back into the
 * same list. The private button handlers are called through reflection. The workbook is found by
 * comparing the desktop before and after the export, and it is deleted at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Renrano.Shinebus.UI.AutoCal;
using Xunit;

namespace Tests.AutoCal
{
    /// <summary>UC_CustomSendMessage's message table: exported to the desktop, then imported again.</summary>
    public class CustomSendMessageJobTests
    {
        private static void Click(UC_CustomSendMessage control, string handler)
        {
            // Calls the named private handler with a null sender and empty event arguments, as a
            // click would apart from the sender.
            typeof(UC_CustomSendMessage).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void AnExportedTableImportsBackIntoTheGrid()
        {
            var control = new UC_CustomSendMessage();
            // row 1: Mono's grid writes its open cell editor (row 0) back when the import resets the list
            var row = UC_CustomSendMessage.modelSettingSource[1];
            // Set on the shared static list, so these values are what the export writes.
            row.Funcode = 3;
            row.Name = "PM寄存器1";
            row.DataType = "BitU16";
            row.Ratio = "1";
            row.Address = "1";
            row.Count = "1";
            row.IsExecute = true;
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The desktop folder may not exist where the tests run; creating it lets the export
            // write there.
            Directory.CreateDirectory(desktop);
            var before = Directory.GetFiles(desktop, "自定义参数配置_*.xlsx");
            Click(control, "button_Export_Click");
            // The new workbook is the one file absent before the export; Single fails if the
            // export wrote none or several.
            string file = Directory.GetFiles(desktop, "自定义参数配置_*.xlsx").Except(before).Single();
            try
            {
                // Changed after the export, so only the import can bring the original name back.
                row.Name = "changed";
                using (var dialogs = new Tests.Component.Dialogs(file))
                {
                    Click(control, "button_Import_Click");
                    // No message text was recorded during the import.
                    Assert.Empty(dialogs.Messages);
                }
                // Re-read because the import replaces the list's entries, leaving the earlier
                // reference stale.
                row = UC_CustomSendMessage.modelSettingSource[1];
                // Values set through Funcode, Address and DataType are checked back through
                // FuncCode, StartAddress and Type.
                Assert.Equal(("PM寄存器1", "3", "1", "BitU16", true), (row.Name, row.FuncCode, row.StartAddress, row.Type, row.IsExecute));
                // the blank rows come back blank
                Assert.True(UC_CustomSendMessage.modelSettingSource.Where(o => o != row).All(o => o.FuncCode == "" && string.IsNullOrEmpty(o.Name)));
            }
            finally
            {
                // Removes the workbook even when an assertion failed.
                File.Delete(file);
            }
        }
    }
}

/*
 * Adds to a grid one read-only, fill-width text column per public property of LogEntry, named and
 * bound by property name, and returns the same grid so calls can be chained.
 */
using Renrano.ForWinform;
using System;
using System.Windows.Forms;

internal static class FrmUpdaterHelpers
{
    public static DataGridView GenerateColumnsForLogEntry(this DataGridView dataGridView)
    {
        Type type = typeof(LogEntry);
        // Column order follows the order reflection returns, which .NET does not guarantee to be
        // declaration order.
        var properties = type.GetProperties();
        foreach (var prop in properties)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn
        {
            HeaderText = prop.Name,
            Name = prop.Name,
            DataPropertyName = prop.Name,
            AutoSizeMode =  DataGridViewAutoSizeColumnMode.Fill ,  //自适应列宽
            ReadOnly = true,
            Visible = true                
        };
        dataGridView.Columns.Add(col);
        }
        return dataGridView;
    }
}

using System;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// Marks a model property for HelperSQL; IsNotSqlField keeps the property out of the table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SQLHelpAttribute : Attribute
    {
        public bool IsNotSqlField { get; set; }

        public SQLHelpAttribute(bool isNotSqlField)
        {
            IsNotSqlField = isNotSqlField;
        }
    }
}

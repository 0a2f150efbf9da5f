namespace Renrano.DuiHelpers.Model
{
    /// <summary>
    /// Connection parameters of one database, registered in DuiHelperSQLConnect under its mark.
    /// </summary>
    public class SQLConnectParam
    {
        public string DataBaseMark { get; set; }
        public string DataBaseName { get; set; }

        /// <summary>
        /// SQLite connection string of the database file named by DataBaseName.
        /// </summary>
        public string ToConnectionString()
        {
            return "Data Source=" + DataBaseName + ";Version=3;";
        }
    }
}

/*
 * Holds the settings and results of one step as plain public string fields, so every value,
 * numbers included, stays text until some caller parses it. Each string starts empty, apart from
 * update_Type.
 */
namespace Renrano.Shinebus.UI.AutoCal
{
    public class AutoUConfigueModel
    {

        public AutoUConfigueModel() { }
        public string step_name = string.Empty;
        public string step_index = string.Empty;
        public string output_value = string.Empty;

        public string com_port = string.Empty;
        public string baud_rate = string.Empty;
        public string slave_address = string.Empty;
        public string instruction = string.Empty;
        public string variable_name = string.Empty;
        public string variable_mapping_table = string.Empty;
        public string start_register = string.Empty;
        public string number_of_registers = string.Empty;
        public string data_type = string.Empty;
        public string Communication_format = string.Empty;
        public string startbit = string.Empty;
        public string bit_length = string.Empty;
        public string write_value = string.Empty;
        public string compare_value = string.Empty;
        public string success_step_index = string.Empty;
        public string failed_jump_step_index = string.Empty;
        public string interval_time = string.Empty;
        public string timeout = string.Empty;
        public string maximum_number_of_retries = string.Empty;
        public string result = string.Empty;
        public string OperationSpanTime = string.Empty;
        public string Remark_Server = string.Empty;
        public string Type_Server = string.Empty;
        /// <summary>
        /// update_Type is the one field with a non-empty default. The view model declares its own
        /// update_Type and RawVal fields, and they are not forwarded to these two.
        /// </summary>
        public string update_Type = "inv";
        public string RawVal = "";
        public bool IsSelected = false;
    }


}

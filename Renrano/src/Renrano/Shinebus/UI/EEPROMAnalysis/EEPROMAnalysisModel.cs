/*
 * Keeps one shared set of EEPROM analysis settings (three file paths, a model string and a serial
 * number) reached through Default, with preset starting values that callers may overwrite.
 */
namespace Renrano.Shinebus.UI.EEPROMAnalysis {
    public class EEPROMAnalysisModel {

        /// <summary>
        /// Stays null until Default is first read; from then on every read of Default returns this
        /// same object.
        /// </summary>
        private static EEPROMAnalysisModel systemSetting;
        public static EEPROMAnalysisModel Default {
            get {
                if (systemSetting == null) {
                    systemSetting = new EEPROMAnalysisModel();
                }

                return systemSetting;
            }
        }

        /// <summary>
        /// All three path properties start with the same preset path, but each is stored
        /// separately, so setting one leaves the others unchanged.
        /// </summary>
        public string EEclear_path { get; set; } = @"C:\Users\user01\Desktop\output.bin";
        public string MultiProductPath { get; set; } = @"C:\Users\user01\Desktop\output.bin";
        public string ECNM3Path { get; set; } = @"C:\Users\user01\Desktop\output.bin";
        public string Model { get; set; } = "S02B00D00T08P0EU01M0000";
        public string SN { get; set; } = "1234567890";
    }
}

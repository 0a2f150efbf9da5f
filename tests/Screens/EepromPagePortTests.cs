using Renrano.Shinebus.Frm;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The EEPROM page (UC_AutoProcess) starts the runner only on a link named 逆变器USB口; the runner
    /// names its links, and accepts a step's com_port, from Form1.ComName.
    /// </summary>
    public class EepromPagePortTests
    {
        [Fact]
        public void TheRunnerHasTheLinkTheEepromPageStartsOn()
        {
            Assert.Contains("逆变器USB口", typeof(Form1.ComName).GetEnumNames());
        }
    }
}

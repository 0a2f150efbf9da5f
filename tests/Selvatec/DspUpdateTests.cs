using System.Windows.Forms;
using Selvatec;
using Selvatec.Coff;
using Tests.Communication;
using Xunit;

namespace Tests.Selvatec
{
    public class DspUpdateTests : IClassFixture<BoardFixture>
    {
        private readonly BoardFixture fixture;

        public DspUpdateTests(BoardFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CoffImageIsProgrammedIntoTheBoardBlockByBlock()
        {
            // The image CoffParser makes of a COFF file (it runs OutToHexTool beside the program's
            // exe, not beside the test host): one 130-word section at 0x3F4000, blocks of 128 and
            // 2 words, and the zero-size end section.
            ushort[] words = new ushort[130];
            CoffSection section = new CoffSection((ushort)words.Length, 0x3F4000);
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = (ushort)(0x8000 + i * 3);
                section.WriteWord(words[i]);
            }
            Coffile coff = new Coffile(0x3F4000);
            coff.AddSection(section);
            coff.AddSection(new CoffSection(0, 0));

            using (DspUpdateForm form = new DspUpdateForm(fixture.Channel, FlashUpdateType.REC_DSP, false, coff))
            using (Timer closer = new Timer { Interval = 200 })
            {
                // The form refuses to close until its update has stopped.
                closer.Tick += (s, e) => form.Close();
                closer.Start();
                form.ShowDialog();
                Assert.Equal("升级成功", form.Controls.Find("labelTip", true)[0].Text);
            }
            byte[] expected = new byte[words.Length * 2];
            for (int i = 0; i < words.Length; i++)
            {
                expected[i * 2] = (byte)(words[i] >> 8);
                expected[i * 2 + 1] = (byte)words[i];
            }
            Assert.Equal(expected, fixture.Board.Flash[1].ToArray());
        }
    }
}

/*
 * Edits one SampleModel through two-way data bindings: the text box, combo box and check box write
 * to the model's Address, Signed and IsChecked properties as they change.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Renrano.Component.Oscilloscope
{
    public partial class UC_SampleAddress : UserControl
    {
        public SampleModel SampleModel { get; set; } = null;
        public UC_SampleAddress(SampleModel sampleModel)
        {
            InitializeComponent();
            this.SampleModel = sampleModel;
            // The sampleModel argument is dereferenced here, so passing null throws
            // NullReferenceException.
            this.checkBox1.Text = $"地址{this.SampleModel.NameNum}";
            // OnPropertyChanged pushes every edit into the model immediately instead of waiting
            // for validation, with formatting enabled so the text is converted to the property's
            // type.
            this.txt_adress.DataBindings.Add(new Binding("Text", this.SampleModel, "Address", true, DataSourceUpdateMode.OnPropertyChanged));
            this.cbb_Signed.DataBindings.Add(new Binding("Text", this.SampleModel, "Signed", true, DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox1.DataBindings.Add(new Binding("Checked", this.SampleModel, "IsChecked", true, DataSourceUpdateMode.OnPropertyChanged));
        }
    }
}

using System;
using System.Windows.Forms;

namespace CommonClass
{
    /// <summary>
    /// Asks for the language of the program. OK sets the language and the core licence ("F");
    /// closing the window without OK leaves both empty, and the program ends.
    /// </summary>
    public partial class FrmLanguageSelect : Form
    {
        public string LanguageSelection = "";
        public string LicenseType = "";

        public FrmLanguageSelect()
        {
            InitializeComponent();
            label1.Text = PelreNo.Resources.Labels.selectLanguageUse;
            Text = PelreNo.Resources.Labels.formlabel;
            listBox1.Items.Add("en-EN");
            listBox1.SelectedIndex = 0;
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem == null)
                return;
            LanguageSelection = listBox1.SelectedItem.ToString();
            LicenseType = "F";
            Close();
        }
    }
}

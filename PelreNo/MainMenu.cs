using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PelreNo.Resources;

namespace PelreNo
{
    /// <summary>
    /// The main menu: the licence, the six processes and a start button that opens the wizard
    /// (Form3) of the chosen process.
    /// </summary>
    public partial class MainMenu : Form
    {
        public MainMenu(string language, string licenseType)
        {
            Labels.Culture = new CultureInfo(language.Split('-')[0]);
            InitializeComponent();
            Text = Labels.formlabel;
            labelLicense.Text = licenseType == "L" ? Labels.proLicense : licenseType == "F" ? Labels.freeLicense : Labels.noLicense;
            radioButton1.Text = Labels.radioButton1Text;
            radioButton2.Text = Labels.radioButton2Text;
            radioButton3.Text = Labels.radioButton3Text;
            radioButton4.Text = Labels.radioButton4Text;
            radioButton5.Text = Labels.radioButton5Text;
            radioButton6.Text = Labels.radioButton6Text;
            buttonStart.Text = Labels.b16AdvanceText;
            buttonExit.Text = Labels.exit;
        }

        /// <summary>The pages of the wizard of a process, in order.</summary>
        public static string[] PagesOf(string processDescr)
        {
            if (processDescr == Labels.radioButton1Text)
                return new[] { Labels.b1WelcomeText, Labels.b2ImportText, Labels.b3ItemKeysText, Labels.b4ItemAn, Labels.b13ScoresText, Labels.b10ExportText };
            if (processDescr == Labels.radioButton2Text)
                return new[] { Labels.b1WelcomeText, Labels.b2ImportText, Labels.b3ItemKeysText, Labels.b4ItemAn, Labels.b5Validity, Labels.b6DIFText, Labels.b7Interpret, Labels.b13ScoresText, Labels.b10ExportText };
            if (processDescr == Labels.radioButton3Text || processDescr == Labels.radioButton4Text)
                return new[] { Labels.b1WelcomeText, Labels.b2ImportText, Labels.b3ItemKeysText, Labels.b4ItemAn, Labels.b14ItemsText, Labels.b8EquatingText, Labels.b13ScoresText, Labels.b10ExportText };
            if (processDescr == Labels.radioButton5Text)
                return new[] { Labels.b1WelcomeText, Labels.b15ItemsText, Labels.b9ItemSelectionText, Labels.b10ExportText };
            if (processDescr == Labels.radioButton6Text)
                return new[] { Labels.b1WelcomeText, Labels.b15ItemsText, Labels.b2ImportText, Labels.b3ItemKeysText, Labels.b7Interpret, Labels.b10ExportText };
            return new string[0];
        }

        private void ButtonStartClick(object sender, EventArgs e)
        {
            RadioButton chosen = new[] { radioButton1, radioButton2, radioButton3, radioButton4, radioButton5, radioButton6 }
                .FirstOrDefault(r => r.Checked);
            if (chosen == null)
                return;
            using (var wizard = new Form3(chosen.Text, PagesOf(chosen.Text)))
            {
                wizard.StartPosition = FormStartPosition.CenterScreen;
                wizard.ShowDialog(this);
            }
        }

        private void ButtonExitClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}

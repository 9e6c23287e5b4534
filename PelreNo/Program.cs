using System;
using System.Windows.Forms;
using System.Resources;
using CommonClass;
namespace PelreNo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            FrmLanguageSelect frmlan = new FrmLanguageSelect();
#if DEBUG 
            frmlan.LanguageSelection = "en-EN";
            frmlan.LicenseType = "L";
#elif Workshop
            frmlan.LanguageSelection = "en-EN";
            frmlan.LicenseType = "F";
#else            
            Application.Run(frmlan);
#endif
            if (frmlan.LanguageSelection != "" && !string.IsNullOrEmpty(frmlan.LicenseType))
            {
                MainMenu menu = new MainMenu(frmlan.LanguageSelection, frmlan.LicenseType);
                menu.StartPosition = FormStartPosition.CenterScreen;
                Application.Run(menu);
                menu.Dispose();
            }
            frmlan.Dispose();

           
        }
    }
}	

namespace PelreNo
{
    partial class MainMenu
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelLicense = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // labelLicense
            //
            this.labelLicense.Location = new System.Drawing.Point(20, 15);
            this.labelLicense.Name = "labelLicense";
            this.labelLicense.Size = new System.Drawing.Size(560, 45);
            //
            // radioButton1 ... radioButton6
            //
            System.Windows.Forms.RadioButton[] radioButtons = { this.radioButton1, this.radioButton2, this.radioButton3, this.radioButton4, this.radioButton5, this.radioButton6 };
            for (int i = 0; i < radioButtons.Length; i++)
            {
                radioButtons[i].Location = new System.Drawing.Point(20, 65 + 32 * i);
                radioButtons[i].Name = "radioButton" + (i + 1);
                radioButtons[i].Size = new System.Drawing.Size(560, 26);
                radioButtons[i].TabIndex = i;
            }
            this.radioButton1.Checked = true;
            //
            // buttonStart
            //
            this.buttonStart.BackColor = System.Drawing.ColorTranslator.FromHtml("#003EBA");
            this.buttonStart.ForeColor = System.Drawing.Color.White;
            this.buttonStart.Location = new System.Drawing.Point(400, 270);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(85, 30);
            this.buttonStart.TabIndex = 6;
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.ButtonStartClick);
            //
            // buttonExit
            //
            this.buttonExit.Location = new System.Drawing.Point(495, 270);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(85, 30);
            this.buttonExit.TabIndex = 7;
            this.buttonExit.Click += new System.EventHandler(this.ButtonExitClick);
            //
            // MainMenu
            //
            this.AcceptButton = this.buttonStart;
            this.ClientSize = new System.Drawing.Size(600, 315);
            this.Controls.Add(this.labelLicense);
            this.Controls.AddRange(radioButtons);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainMenu";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelLicense;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton6;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonExit;
    }
}

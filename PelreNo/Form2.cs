using System;
using System.Windows.Forms;

namespace PelreNo
{
    public partial class Form2 : Form
    {
        private int increment = 1;

        public Form2(string progresstext)
        {
            InitializeComponent();
            this.Text = progresstext;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Step = 1;
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.MarqueeAnimationSpeed = 50;
            progressBar1.BackColor = System.Drawing.ColorTranslator.FromHtml("#003EBA");
            progressBar1.ForeColor = System.Drawing.ColorTranslator.FromHtml("#6677C1"); 
            this.BackColor = System.Drawing.ColorTranslator.FromHtml("#003EBA");
            this.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FFFFFF");
            this.ControlBox = false;
        }

        public void UpdateLabel(string s)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate() { this.UpdateLabel(s); }));
                return;
            }

            this.Text = s;
        }

        private bool AllowClose;

        private void FormProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((e.CloseReason == CloseReason.UserClosing) && (!AllowClose))
            {
                e.Cancel = true;
            }
        }

        public void ForceClose()
        {
            timer1.Stop();
            timer1.Dispose();
            progressBar1.Value = 0;
            AllowClose = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (this.Visible == false)
            {
                timer1.Stop();
            }
        }

        private void Form2_Shown(object sender, EventArgs e)
        {
        }

        public void StartTimer()
        {
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            timer1.Interval = 25;
            AllowClose = false;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    // The tray menu's About box: the program's name and version.
    public class AboutBoxForm : Form
    {
        public AboutBoxForm(Form1 MainForm)
        {
            Label labVersion = new Label { Text = "Pelmetro version " + MainForm.GetShortFileVersionString(), AutoSize = true, Location = new Point(12, 15) };
            Button btnOK = new Button { Text = "OK", Location = new Point(12, 45) };
            btnOK.Click += (sender, e) => Close();
            Controls.Add(labVersion);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new Size(300, 85);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "About Pelmetro";
        }
    }
}

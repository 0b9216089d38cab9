using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    // Last setup step. Closing it starts the program the way a start after setup does
    // (Form1.RunPelmeTro: tray icon, then the first sync).
    public class SetupFinishedForm : Form
    {
        public SetupFinishedForm(Form1 MainForm)
        {
            Label labDone = new Label { Text = "Pelmetro is set up and will now sync your Google Docs with\r\n" + MainForm.Settings.SearchPath1, AutoSize = true, Location = new Point(12, 15) };
            Button btnFinish = new Button { Text = "&Finish", Location = new Point(12, 60) };
            btnFinish.Click += (sender, e) => Close();
            Controls.Add(labDone);
            Controls.Add(btnFinish);
            AcceptButton = btnFinish;
            // Not when the whole program is closing (Application.Exit closes every form).
            FormClosed += (sender, e) => { if (e.CloseReason == CloseReason.UserClosing) MainForm.RunPelmeTro(); };
            ClientSize = new Size(460, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Pelmetro setup";
        }
    }
}

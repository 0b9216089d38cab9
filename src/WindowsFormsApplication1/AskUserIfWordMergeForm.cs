using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    // Asks whether to merge the Word document being edited with its newer Google copy. ShowDialog
    // returns Yes or No; DoNotAskAgain tells the caller to keep that answer for this document.
    public class AskUserIfWordMergeForm : Form
    {
        private CheckBox cbDoNotAskAgain;

        internal bool DoNotAskAgain
        {
            get { return cbDoNotAskAgain.Checked; }
        }

        public AskUserIfWordMergeForm(string Message)
        {
            Label labMessage = new Label { Text = Message, AutoSize = true, MaximumSize = new Size(440, 0), Location = new Point(12, 12) };
            cbDoNotAskAgain = new CheckBox { Text = "Do not ask again for this document", AutoSize = true, Location = new Point(12, 100) };
            Button btnYes = new Button { Text = "&Yes", DialogResult = DialogResult.Yes, Location = new Point(290, 130) };
            Button btnNo = new Button { Text = "&No", DialogResult = DialogResult.No, Location = new Point(375, 130) };
            Controls.AddRange(new Control[] { labMessage, cbDoNotAskAgain, btnYes, btnNo });
            AcceptButton = btnYes;
            CancelButton = btnNo;
            ClientSize = new Size(464, 165);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = "Do you want to merge documents?";
        }
    }
}

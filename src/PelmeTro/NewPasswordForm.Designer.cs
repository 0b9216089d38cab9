namespace PelmeTro
{
    using System.ComponentModel;

    using System.Drawing;

    using System.Windows.Forms;

    public partial class NewPasswordForm
    {
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewPasswordForm));
            labelEncInfo = new Label();
            labelEncWarning = new Label();
            labelRemember = new Label();
            labelPassword = new Label();
            maskedTextBoxPassword = new MaskedTextBox();
            cbShowPassword = new CheckBox();
            maskedTextBoxConfirm = new MaskedTextBox();
            labelConfirm = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            labelSeparator = new Label();
            maskedTextBoxOldPassword = new MaskedTextBox();
            labelOldPassword = new Label();
            SuspendLayout();

            labelEncInfo.AutoSize = true;
            labelEncInfo.Location = new Point(16, 22);
            labelEncInfo.Name = "labelEncInfo";
            labelEncInfo.Size = new Size(46, 17);
            labelEncInfo.TabIndex = 0;
            labelEncInfo.Text = "label1";

            labelEncWarning.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            labelEncWarning.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelEncWarning.Location = new Point(16, 70);
            labelEncWarning.Name = "labelEncWarning";
            labelEncWarning.Size = new Size(469, 58);
            labelEncWarning.TabIndex = 1;
            labelEncWarning.Text = "warning";

            labelRemember.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            labelRemember.Location = new Point(16, 128);
            labelRemember.Name = "labelRemember";
            labelRemember.Size = new Size(469, 57);
            labelRemember.TabIndex = 2;
            labelRemember.Text = "label1";

            labelPassword.AutoSize = true;
            labelPassword.Location = new Point(19, 241);
            labelPassword.Name = "label1";
            labelPassword.Size = new Size(73, 17);
            labelPassword.TabIndex = 3;
            labelPassword.Text = "Password:";

            maskedTextBoxPassword.Location = new Point(22, 262);
            maskedTextBoxPassword.Name = "maskedTextBox1";
            maskedTextBoxPassword.PasswordChar = '*';
            maskedTextBoxPassword.Size = new Size(447, 22);
            maskedTextBoxPassword.TabIndex = 1;

            cbShowPassword.AutoSize = true;
            cbShowPassword.Location = new Point(22, 349);
            cbShowPassword.Name = "cbShowPassword";
            cbShowPassword.Size = new Size(135, 21);
            cbShowPassword.TabIndex = 3;
            cbShowPassword.Text = "Show passwords";
            cbShowPassword.UseVisualStyleBackColor = true;
            cbShowPassword.CheckedChanged += new System.EventHandler(cbShowPassword_CheckedChanged);

            maskedTextBoxConfirm.Location = new Point(22, 314);
            maskedTextBoxConfirm.Name = "maskedTextBox2";
            maskedTextBoxConfirm.PasswordChar = '*';
            maskedTextBoxConfirm.Size = new Size(447, 22);
            maskedTextBoxConfirm.TabIndex = 2;

            labelConfirm.AutoSize = true;
            labelConfirm.Location = new Point(19, 293);
            labelConfirm.Name = "label2";
            labelConfirm.Size = new Size(132, 17);
            labelConfirm.TabIndex = 6;
            labelConfirm.Text = "Re-enter password:";

            btnCancel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(407, 461);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(79, 27);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);

            btnOK.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            btnOK.Location = new Point(326, 461);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(79, 27);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);

            labelSeparator.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            labelSeparator.BorderStyle = BorderStyle.Fixed3D;
            labelSeparator.Location = new Point(-4, 442);
            labelSeparator.Name = "label4";
            labelSeparator.Size = new Size(597, 2);
            labelSeparator.TabIndex = 23;

            maskedTextBoxOldPassword.Location = new Point(22, 206);
            maskedTextBoxOldPassword.Name = "maskedTextBoxOldPassword";
            maskedTextBoxOldPassword.PasswordChar = '*';
            maskedTextBoxOldPassword.Size = new Size(447, 22);
            maskedTextBoxOldPassword.TabIndex = 0;

            labelOldPassword.AutoSize = true;
            labelOldPassword.Location = new Point(19, 185);
            labelOldPassword.Name = "labNewPass";
            labelOldPassword.Size = new Size(98, 17);
            labelOldPassword.TabIndex = 25;
            labelOldPassword.Text = "Old password:";

            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(497, 500);
            Controls.Add(maskedTextBoxOldPassword);
            Controls.Add(labelOldPassword);
            Controls.Add(labelSeparator);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(maskedTextBoxConfirm);
            Controls.Add(labelConfirm);
            Controls.Add(cbShowPassword);
            Controls.Add(maskedTextBoxPassword);
            Controls.Add(labelPassword);
            Controls.Add(labelRemember);
            Controls.Add(labelEncWarning);
            Controls.Add(labelEncInfo);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EncNewPasswordForm";
            Text = "Create Pelmetro Encryption Password";
            Load += new System.EventHandler(NewPasswordForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;

        private Label labelEncInfo;
        private Label labelEncWarning;
        private Label labelRemember;
        private Label labelPassword;
        private MaskedTextBox maskedTextBoxPassword;
        private CheckBox cbShowPassword;
        private MaskedTextBox maskedTextBoxConfirm;
        private Label labelConfirm;
        private Button btnCancel;
        private Button btnOK;
        private Label labelSeparator;
        private MaskedTextBox maskedTextBoxOldPassword;
        private Label labelOldPassword;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

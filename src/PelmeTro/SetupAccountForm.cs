/*
 * Runs the Google Drive account step of Pelmetro setup, with most of its state kept on
 * mainForm.settings, which it shares with the main form and the forms it opens. The constructor
 * refreshes settings and fills the username and terms checkbox from them. Next re-checks
 * authorization, marks the license accepted and saves settings, then treats OAuth as validated or
 * tries the typed credentials. If that works, this form hides and opens a VerifyAccountForm, and
 * reappears if mainForm.RequestExit returns false. Cancel, Escape and the close box all lead to
 * ConfirmCancelSetup, which puts a backup user list back in place before exiting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;

namespace PelmeTro
{
  /// <summary>
  /// This Form provides the user interface to setup Pelmetro user/account information.
  /// </summary>
  public class SetupAccountForm : System.Windows.Forms.Form
  {
    // Pelmetro related vars
    private MainForm mainForm;

    // not used at this time but needed for form designer
    private System.ComponentModel.IContainer components;

    // Setup Account Form controls
    //  NOTE:  we are using multiple labels and setting background color 
    //          to Transparent because doing Bold label in the middle of
    //          a sentence is not possible to do a label style change.
    // vars ending in Acct are for Setup Account Form only

    // BEGIN SetupAcctForm controls and declaractions
    private System.Windows.Forms.Panel SetupAcctTopPanel;
    private System.Windows.Forms.Label SetupAcctFormLabel;
    private System.Windows.Forms.Button btnAcctNext;
    private System.Windows.Forms.Label SetupAcctEmailLabel;
    private System.Windows.Forms.TextBox tbSetupUsername;
    /// <summary>
    /// Hidden and disabled by the designer, but its Checked value is still written to settings on
    /// Next and each time it changes.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBoxPremiumAcct;
    private System.Windows.Forms.LinkLabel linkGmailSignup;

    /// <summary>
    /// Hidden by the designer; its text goes to SaveCredentials only when OAuth is not in use.
    /// </summary>
    private System.Windows.Forms.MaskedTextBox maskedTbPassWd;
    private System.Windows.Forms.Label SetupAcctPasswdLabel;
    /// <summary>
    /// Hidden and disabled by the designer; Next sets it to checked before testing it.
    /// </summary>
    private System.Windows.Forms.CheckBox cbTermsOfServiceAgree;
    private System.Windows.Forms.LinkLabel linkLabel1;
    private System.Windows.Forms.LinkLabel linkLabelAccountProtection;
    private System.Windows.Forms.Button btnAcctCancel;
    private System.Windows.Forms.Button btnSetupProxy;
    private System.Windows.Forms.Label labCanChangeLater;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.LinkLabel labAppSpecificPassword;
    private System.Windows.Forms.LinkLabel linkLabel2;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.LinkLabel linkLabel3;
    // END SetupAcctForm
    
    public SetupAccountForm( MainForm appMainForm)
		{
			// Must run first, because every control field is null until the designer code creates
			// it.
			InitializeComponent();
      // this label is on top of the panel so make background color transparant
      SetupAcctFormLabel.BackColor = Color.Transparent;

      // Every handler below reaches settings and services through this reference.
      mainForm = appMainForm;

      // Load saved setup/exclusion info
      appMainForm.RefreshSettingsAndServices( );

      // set Setup account data
      tbSetupUsername.Text = mainForm.settings.GUserName;

      // if user is not using OAuth and has already pressed next once, they will have already accepted the license
      //    so let them finish with account form
      cbTermsOfServiceAgree.Checked = mainForm.settings.UserAcceptedLicense;
		} // end public SetupAccountForm(...)

    private void linkGmailSignup_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      // Link to gmail account was clicked
      string gmailUrl = "http://www.gmail.com";
      mainForm.OpenUrl( gmailUrl );
    }

    /// <summary>
    /// Setting Checked here raises checkBoxPremiumAcct_CheckedChanged when the value changes, so
    /// the result of ValidateUserName also reaches settings.
    /// </summary>
    private void tbSetupUsername_Leave( object sender, EventArgs e )
    {
      // on leaving username field check for Premium (biz/edu) account
      bool isPremium = mainForm.ValidateUserName( tbSetupUsername.Text );
      checkBoxPremiumAcct.Checked = isPremium;
    }

    private void linkLabelAccountProtection_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      // account protection link clicked
      mainForm.ShowPrivacyInfo( );
    }

    private void btnAcctNext_Click( object sender, EventArgs e )
    {
      // next was pressed
      
      // make sure Terms of Service were accepted before allowing user to continue
      cbTermsOfServiceAgree.Checked = true; // wholesale checking
      // CheckAuthorization runs inside this call, so the UseOAuth value read further down reflects
      // the latest check.
      UpdateOAuthState( );
      if ( !cbTermsOfServiceAgree.Checked )
      {
        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("You need to agree to the terms of service to continue, or hit Cancel to exit", "Terms of service not checked", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      }
      else
      {
        // Settings are changed first, then RefreshSettingsAndServices picks them up, then
        // SaveSettings writes them out, in that order.
        mainForm.settings.UserAcceptedLicense = true;  // they checked the box below and must have acceepted
        mainForm.settings.SetPremiumAccount( checkBoxPremiumAcct.Checked );   // premium biz/edu account?
        mainForm.RefreshSettingsAndServices( );
        mainForm.settings.SaveSettings( );

        // see if we have already validated things e.g. using OAuth or user entered a valid passord
        //  and we can skip this form (saves them pressing next twice)
        bool isValidated = false;
        // With OAuth the username and password boxes are ignored and the step counts as validated.
        if ( mainForm.settings.UseOAuth )
        {
          isValidated = true;
        }
        else
        {
          // Without OAuth, success depends only on what SaveCredentials returns for the typed
          // username and password.
          isValidated = mainForm.SaveCredentials( tbSetupUsername.Text, maskedTbPassWd.Text );
        }

        // if we are setup let the user get the rest of the files
        if ( isValidated )
        {
          // hide this form so we don't switch back and forth
          //  it will be unhidden later if something isn't set
          this.Hide();

          // Do setup of remainder of files and translate docs
          VerifyAccountForm verifyForm;
          // This form is handed over so the verify form can show it again later.
          verifyForm = new VerifyAccountForm( mainForm, this );
          verifyForm.Show();
          // Update repaints the new form at once, before the next call runs.
          verifyForm.Update();
          // A false result closes the verify form and brings this one back; any other result shows
          // the success message.
          if (mainForm.RequestExit( ) == false)
          {
            // they cancelled
            // close the current form if cancel at final stage
            verifyForm.Close( );
            this.Show( );
          }
          else
          {
            // Reached only when RequestExit returns true.
            verifyForm.ShowTestSuccess( );
          }
        }
      }
    }

    private void btnAcctCancel_Click( object sender, EventArgs e )
    {
      // cancel button was pressed
      ConfirmCancelSetup( );
    }

    /// <summary>
    /// Returns true when the user answers No, and false after starting the exit; FormClosing uses
    /// this value directly as e.Cancel.
    /// </summary>
    private bool ConfirmCancelSetup( )
    {
      // cancel button was pressed
      DialogResult answer = MessageBox.Show( "This will cancel your setup and exit Pelmetro.\r\nYou can rerun Pelmetro at any later time to resume the setup.\r\nDo you really want to quit now?"
                                            , "Do you want to exit Pelmetro?"
                                            , MessageBoxButtons.YesNo
                                            , MessageBoxIcon.Question );

      if ( answer == DialogResult.Yes)
      {
        // if something went wrong setup may have forced a warning/switch to backup file
        //  so we need to clean it up
        string userListPath = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\UserList.xml";
        string backupPath = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\UserList.xml.backup";
        try
        {
          // The current user list is deleted only when a backup exists, because File.Move fails if
          // the destination file is already there.
          if ( File.Exists( userListPath ) & File.Exists( backupPath ) )
          {
            File.Delete( userListPath );
          }
          // If a backup exists, it is moved to the name of the user list.
          if ( File.Exists( backupPath ) )
          {
            File.Move( backupPath, userListPath );
          }
        }
        catch (Exception ex)
        {
          // A failure is reported with code 9, but the exit below still goes ahead.
          mainForm.ReportError( 9, ex, "Could not change active user" );
        }
        // exit the app
        System.Windows.Forms.Application.Exit( );
        // Application.Exit closes forms with reason ApplicationExitCall rather than UserClosing,
        // so FormClosing does not ask the user a second time.
        return false;
      }
      // user cancelled exit, or something else went wrong prompt
      return true;
    }

    private void SetupAccountForm_KeyPress( object sender, KeyPressEventArgs e )
    {
      // If Escape key is hit, go back to cancelling
      if (e.KeyChar == (char) 27)
      {
        // Routes Escape through the cancel handler so the same confirmation prompt appears.
        btnAcctCancel_Click( sender, e );
      }
    }

    /// <summary>
    /// Each change goes straight to settings, including a change made in code by
    /// tbSetupUsername_Leave.
    /// </summary>
    private void checkBoxPremiumAcct_CheckedChanged( object sender, EventArgs e )
    {
      // set premium account checkbox
      mainForm.settings.SetPremiumAccount( checkBoxPremiumAcct.Checked );
    }

    private void btnSetupProxy_Click( object sender, EventArgs e )
    {
      // Setup proxy button clicked - so show PROXY SETUP FORM
      AccountSettingsForm settingsForm = new AccountSettingsForm( mainForm );

      // The restricted view is set before Show so the settings form opens in that view.
      settingsForm.ShowRestrictedView( );
      settingsForm.Show( );
    }

    // BEGIN functions only used by SetupAccountForm
    private void linkLabel1_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      // TOS link clicked
      mainForm.OpenUrl( mainForm.settings.TOSURL );
    }

    private void SetupAccountForm_FormClosing( object sender, FormClosingEventArgs e )
    {
      // let user know about cancel form - unless they cancel that
      // when user click X - so intercept
      if ( e.CloseReason == CloseReason.UserClosing )
      {
        // Only a close by the user is intercepted; answering No returns true and keeps the form
        // open.
        e.Cancel = ConfirmCancelSetup( );
      }
    } // end private void SetupAccountForm_FormClosing(...)

    private void SetupAccountForm_Shown( object sender, EventArgs e )
    {
      // called again after proxy or if something goes wrong seee below
      this.BringToFront( );
      // Activate gives the form focus, while BringToFront only changes the z-order.
      Activate( );
      this.Show( );
    }

    private void labAppSpecificPassword_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      // App-specific password help link clicked
      mainForm.OpenUrl( mainForm.settings.AppSpecURLGuide );
    }

    /// <summary>
    /// The link is hidden and disabled by the designer; a click only reruns the OAuth check.
    /// </summary>
    private void linkLabel2_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      // use Oauth link clicked
      UpdateOAuthState( );
    }

    /// <summary>
    /// Calls CheckAuthorization, then uses settings.UseOAuth to turn the username and password
    /// boxes on or off.
    /// </summary>
    private void UpdateOAuthState( )
    {
      // see if we already authenticated this request (e.g. code exists)
      mainForm.driveService.CheckAuthorization( );

      // enable/disable based on whether we need username/password
      if (mainForm.settings.UseOAuth == true)
      {
        // make username read-only/disabled
        // Using OAuth, so set username to previously authenticated username so it can't be changed
        tbSetupUsername.Text = mainForm.settings.GUserName;
        // Under OAuth the username is reset to the saved GUserName and both boxes are disabled, so
        // the credentials cannot be edited.
        tbSetupUsername.Enabled = false;
        maskedTbPassWd.Enabled = false;
      }
      else
      {
        // Without OAuth both boxes are enabled again, so calling this method again undoes an
        // earlier disable.
        tbSetupUsername.Enabled = true;
        maskedTbPassWd.Enabled = true;
      }
    }

    private void linkLabel3_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      // Open URL for more infor about reasons to use Oauth2
      mainForm.OpenUrl( mainForm.settings.OAuthHelpURL );
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // The designer code never assigns components, so the null check keeps this from throwing.
      if( disposing && components != null )
        components.Dispose();
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupAccountForm));
      this.SetupAcctTopPanel = new System.Windows.Forms.Panel();
      this.SetupAcctFormLabel = new System.Windows.Forms.Label();
      this.btnAcctNext = new System.Windows.Forms.Button();
      this.SetupAcctEmailLabel = new System.Windows.Forms.Label();
      this.tbSetupUsername = new System.Windows.Forms.TextBox();
      this.checkBoxPremiumAcct = new System.Windows.Forms.CheckBox();
      this.linkGmailSignup = new System.Windows.Forms.LinkLabel();
      this.maskedTbPassWd = new System.Windows.Forms.MaskedTextBox();
      this.SetupAcctPasswdLabel = new System.Windows.Forms.Label();
      this.cbTermsOfServiceAgree = new System.Windows.Forms.CheckBox();
      this.linkLabel1 = new System.Windows.Forms.LinkLabel();
      this.linkLabelAccountProtection = new System.Windows.Forms.LinkLabel();
      this.btnAcctCancel = new System.Windows.Forms.Button();
      this.btnSetupProxy = new System.Windows.Forms.Button();
      this.labCanChangeLater = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.labAppSpecificPassword = new System.Windows.Forms.LinkLabel();
      this.linkLabel2 = new System.Windows.Forms.LinkLabel();
      this.label8 = new System.Windows.Forms.Label();
      this.linkLabel3 = new System.Windows.Forms.LinkLabel();
      this.SetupAcctTopPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // SetupAcctTopPanel
      // 
      this.SetupAcctTopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.SetupAcctTopPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
      this.SetupAcctTopPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.SetupAcctTopPanel.Controls.Add(this.SetupAcctFormLabel);
      this.SetupAcctTopPanel.Location = new System.Drawing.Point(0, 0);
      this.SetupAcctTopPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.SetupAcctTopPanel.Name = "panel1";
      this.SetupAcctTopPanel.Size = new System.Drawing.Size(742, 112);
      this.SetupAcctTopPanel.TabIndex = 0;
      // 
      // SetupAcctFormLabel
      // 
      this.SetupAcctFormLabel.AutoSize = true;
      this.SetupAcctFormLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.SetupAcctFormLabel.Location = new System.Drawing.Point(35, 40);
      this.SetupAcctFormLabel.Margin = new System.Windows.Forms.Padding(0);
      this.SetupAcctFormLabel.Name = "SetupAcctFormLabel";
      this.SetupAcctFormLabel.Size = new System.Drawing.Size(251, 29);
      this.SetupAcctFormLabel.TabIndex = 1;
      this.SetupAcctFormLabel.Text = "Link to Google Drive";
      // 
      // btnAcctNext
      // 
      this.btnAcctNext.Location = new System.Drawing.Point(632, 598);
      this.btnAcctNext.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.btnAcctNext.Name = "btnAcctNext";
      this.btnAcctNext.Size = new System.Drawing.Size(96, 35);
      this.btnAcctNext.TabIndex = 5;
      this.btnAcctNext.Text = "&Next";
      this.btnAcctNext.UseVisualStyleBackColor = true;
      this.btnAcctNext.Click += new System.EventHandler(this.btnAcctNext_Click);
      // 
      // SetupAcctEmailLabel
      // 
      this.SetupAcctEmailLabel.AutoSize = true;
      this.SetupAcctEmailLabel.Enabled = false;
      this.SetupAcctEmailLabel.Location = new System.Drawing.Point(686, 259);
      this.SetupAcctEmailLabel.Name = "label1";
      this.SetupAcctEmailLabel.Size = new System.Drawing.Size(136, 20);
      this.SetupAcctEmailLabel.TabIndex = 2;
      this.SetupAcctEmailLabel.Text = "Google username";
      this.SetupAcctEmailLabel.Visible = false;
      // 
      // tbSetupUsername
      // 
      this.tbSetupUsername.Location = new System.Drawing.Point(846, 255);
      this.tbSetupUsername.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.tbSetupUsername.Name = "tbSetupUsername";
      this.tbSetupUsername.Size = new System.Drawing.Size(328, 26);
      this.tbSetupUsername.TabIndex = 0;
      this.tbSetupUsername.Visible = false;
      this.tbSetupUsername.Leave += new System.EventHandler(this.tbSetupUsername_Leave);
      // 
      // checkBoxPremiumAcct
      // 
      this.checkBoxPremiumAcct.AutoSize = true;
      this.checkBoxPremiumAcct.Enabled = false;
      this.checkBoxPremiumAcct.Location = new System.Drawing.Point(578, 394);
      this.checkBoxPremiumAcct.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.checkBoxPremiumAcct.Name = "checkBoxPremiumAcct";
      this.checkBoxPremiumAcct.Size = new System.Drawing.Size(456, 24);
      this.checkBoxPremiumAcct.TabIndex = 4;
      this.checkBoxPremiumAcct.Text = "This is a Google Premium (business or educational) account";
      this.checkBoxPremiumAcct.UseVisualStyleBackColor = true;
      this.checkBoxPremiumAcct.Visible = false;
      this.checkBoxPremiumAcct.CheckedChanged += new System.EventHandler(this.checkBoxPremiumAcct_CheckedChanged);
      // 
      // linkGmailSignup
      // 
      this.linkGmailSignup.AutoSize = true;
      this.linkGmailSignup.LinkArea = new System.Windows.Forms.LinkArea(44, 21);
      this.linkGmailSignup.Location = new System.Drawing.Point(37, 526);
      this.linkGmailSignup.Name = "linkGmailSignup";
      this.linkGmailSignup.Size = new System.Drawing.Size(529, 24);
      this.linkGmailSignup.TabIndex = 5;
      this.linkGmailSignup.TabStop = true;
      this.linkGmailSignup.Text = "If you don\'t have a Google (gmail) account, click here to sign up for free.";
      this.linkGmailSignup.UseCompatibleTextRendering = true;
      this.linkGmailSignup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGmailSignup_LinkClicked);
      // 
      // maskedTbPassWd
      // 
      this.maskedTbPassWd.Location = new System.Drawing.Point(846, 291);
      this.maskedTbPassWd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.maskedTbPassWd.Name = "maskedTbPassWd";
      this.maskedTbPassWd.PasswordChar = '*';
      this.maskedTbPassWd.Size = new System.Drawing.Size(156, 26);
      this.maskedTbPassWd.TabIndex = 1;
      this.maskedTbPassWd.UseSystemPasswordChar = true;
      this.maskedTbPassWd.Visible = false;
      // 
      // SetupAcctPasswdLabel
      // 
      this.SetupAcctPasswdLabel.AutoSize = true;
      this.SetupAcctPasswdLabel.Enabled = false;
      this.SetupAcctPasswdLabel.Location = new System.Drawing.Point(686, 294);
      this.SetupAcctPasswdLabel.Name = "label2";
      this.SetupAcctPasswdLabel.Size = new System.Drawing.Size(133, 20);
      this.SetupAcctPasswdLabel.TabIndex = 8;
      this.SetupAcctPasswdLabel.Text = "Google password";
      this.SetupAcctPasswdLabel.Visible = false;
      // 
      // cbTermsOfServiceAgree
      // 
      this.cbTermsOfServiceAgree.AutoSize = true;
      this.cbTermsOfServiceAgree.Enabled = false;
      this.cbTermsOfServiceAgree.Location = new System.Drawing.Point(708, 365);
      this.cbTermsOfServiceAgree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.cbTermsOfServiceAgree.Name = "cbTermsOfServiceAgree";
      this.cbTermsOfServiceAgree.Size = new System.Drawing.Size(22, 21);
      this.cbTermsOfServiceAgree.TabIndex = 3;
      this.cbTermsOfServiceAgree.UseVisualStyleBackColor = true;
      this.cbTermsOfServiceAgree.Visible = false;
      // 
      // linkLabel1
      // 
      this.linkLabel1.AutoSize = true;
      this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(74, 16);
      this.linkLabel1.Location = new System.Drawing.Point(37, 498);
      this.linkLabel1.Name = "linkLabel1";
      this.linkLabel1.Size = new System.Drawing.Size(646, 24);
      this.linkLabel1.TabIndex = 4;
      this.linkLabel1.TabStop = true;
      this.linkLabel1.Text = "You can change any settings after install. By installing you agree to the terms of" +
    " service.";
      this.linkLabel1.UseCompatibleTextRendering = true;
      this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
      // 
      // linkLabelAccountProtection
      // 
      this.linkLabelAccountProtection.AutoSize = true;
      this.linkLabelAccountProtection.LinkArea = new System.Windows.Forms.LinkArea(33, 16);
      this.linkLabelAccountProtection.Location = new System.Drawing.Point(37, 469);
      this.linkLabelAccountProtection.Name = "linkLabelAccountProtection";
      this.linkLabelAccountProtection.Size = new System.Drawing.Size(367, 24);
      this.linkLabelAccountProtection.TabIndex = 2;
      this.linkLabelAccountProtection.TabStop = true;
      this.linkLabelAccountProtection.Text = "Your account information is kept safe and private.";
      this.linkLabelAccountProtection.UseCompatibleTextRendering = true;
      this.linkLabelAccountProtection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAccountProtection_LinkClicked);
      // 
      // btnAcctCancel
      // 
      this.btnAcctCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnAcctCancel.Location = new System.Drawing.Point(532, 598);
      this.btnAcctCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.btnAcctCancel.Name = "btnAcctCancel";
      this.btnAcctCancel.Size = new System.Drawing.Size(93, 35);
      this.btnAcctCancel.TabIndex = 6;
      this.btnAcctCancel.Text = "&Cancel";
      this.btnAcctCancel.UseVisualStyleBackColor = true;
      this.btnAcctCancel.Click += new System.EventHandler(this.btnAcctCancel_Click);
      // 
      // btnSetupProxy
      // 
      this.btnSetupProxy.Location = new System.Drawing.Point(40, 598);
      this.btnSetupProxy.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.btnSetupProxy.Name = "btnSetupProxy";
      this.btnSetupProxy.Size = new System.Drawing.Size(84, 34);
      this.btnSetupProxy.TabIndex = 7;
      this.btnSetupProxy.Text = "&Proxy";
      this.btnSetupProxy.UseVisualStyleBackColor = true;
      this.btnSetupProxy.Click += new System.EventHandler(this.btnSetupProxy_Click);
      // 
      // labCanChangeLater
      // 
      this.labCanChangeLater.AutoSize = true;
      this.labCanChangeLater.Location = new System.Drawing.Point(37, 501);
      this.labCanChangeLater.Name = "labCanChangeLater";
      this.labCanChangeLater.Size = new System.Drawing.Size(0, 20);
      this.labCanChangeLater.TabIndex = 14;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Enabled = false;
      this.label3.Location = new System.Drawing.Point(641, 216);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(505, 20);
      this.label3.TabIndex = 15;
      this.label3.Text = "or, Please enter your account details and agree to the terms of service.";
      this.label3.Visible = false;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Enabled = false;
      this.label4.Location = new System.Drawing.Point(629, 424);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(358, 20);
      this.label4.TabIndex = 2;
      this.label4.Text = "Your account information is kept safe and private.";
      this.label4.Visible = false;
      // 
      // label5
      // 
      this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label5.Location = new System.Drawing.Point(0, 578);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(753, 2);
      this.label5.TabIndex = 17;
      // 
      // label6
      // 
      this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label6.Location = new System.Drawing.Point(0, 112);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(753, 2);
      this.label6.TabIndex = 18;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(37, 140);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(445, 20);
      this.label7.TabIndex = 19;
      this.label7.Text = "To connect to Google Drive, Pelmetro needs your permission.";
      // 
      // labAppSpecificPassword
      // 
      this.labAppSpecificPassword.AutoSize = true;
      this.labAppSpecificPassword.Enabled = false;
      this.labAppSpecificPassword.LinkArea = new System.Windows.Forms.LinkArea(42, 31);
      this.labAppSpecificPassword.Location = new System.Drawing.Point(616, 465);
      this.labAppSpecificPassword.Name = "labAppSpecificPassword";
      this.labAppSpecificPassword.Size = new System.Drawing.Size(539, 24);
      this.labAppSpecificPassword.TabIndex = 20;
      this.labAppSpecificPassword.TabStop = true;
      this.labAppSpecificPassword.Text = "If you don\'t want to enter your password, get Pelmetro only Authorization";
      this.labAppSpecificPassword.UseCompatibleTextRendering = true;
      this.labAppSpecificPassword.Visible = false;
      this.labAppSpecificPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labAppSpecificPassword_LinkClicked);
      // 
      // linkLabel2
      // 
      this.linkLabel2.AutoSize = true;
      this.linkLabel2.Enabled = false;
      this.linkLabel2.LinkArea = new System.Windows.Forms.LinkArea(0, 39);
      this.linkLabel2.Location = new System.Drawing.Point(686, 179);
      this.linkLabel2.Name = "linkLabel2";
      this.linkLabel2.Size = new System.Drawing.Size(586, 24);
      this.linkLabel2.TabIndex = 21;
      this.linkLabel2.TabStop = true;
      this.linkLabel2.Text = "Use Google to authorize Pelmetro online (OAuth) and agree to terms of service";
      this.linkLabel2.UseCompatibleTextRendering = true;
      this.linkLabel2.Visible = false;
      this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(37, 182);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(510, 20);
      this.label8.TabIndex = 22;
      this.label8.Text = "Click \"Next\" below to give Pelmetro permission to access Google Drive.";
      // 
      // linkLabel3
      // 
      this.linkLabel3.AutoSize = true;
      this.linkLabel3.LinkArea = new System.Windows.Forms.LinkArea(36, 11);
      this.linkLabel3.Location = new System.Drawing.Point(37, 440);
      this.linkLabel3.Name = "linkLabel3";
      this.linkLabel3.Size = new System.Drawing.Size(352, 24);
      this.linkLabel3.TabIndex = 23;
      this.linkLabel3.TabStop = true;
      this.linkLabel3.Text = "To learn more about the permissions click here.";
      this.linkLabel3.UseCompatibleTextRendering = true;
      this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
      // 
      // SetupAccountForm
      // 
      this.AcceptButton = this.btnAcctNext;
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnAcctCancel;
      this.ClientSize = new System.Drawing.Size(744, 648);
      this.Controls.Add(this.linkLabel3);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.linkLabel2);
      this.Controls.Add(this.labAppSpecificPassword);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.labCanChangeLater);
      this.Controls.Add(this.btnSetupProxy);
      this.Controls.Add(this.btnAcctCancel);
      this.Controls.Add(this.linkLabelAccountProtection);
      this.Controls.Add(this.linkLabel1);
      this.Controls.Add(this.cbTermsOfServiceAgree);
      this.Controls.Add(this.SetupAcctPasswdLabel);
      this.Controls.Add(this.maskedTbPassWd);
      this.Controls.Add(this.linkGmailSignup);
      this.Controls.Add(this.checkBoxPremiumAcct);
      this.Controls.Add(this.tbSetupUsername);
      this.Controls.Add(this.SetupAcctEmailLabel);
      this.Controls.Add(this.btnAcctNext);
      this.Controls.Add(this.SetupAcctTopPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SetupAccountForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Pelmetro Setup";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(SetupAccountForm_FormClosing);
      this.Shown += new System.EventHandler(this.SetupAccountForm_Shown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SetupAccountForm_KeyPress);
      this.SetupAcctTopPanel.ResumeLayout(false);
      this.SetupAcctTopPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion   
  }
}

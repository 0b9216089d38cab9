using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using App.Holders;

namespace CryptAES 
{
   /// <summary>
   /// Two drop areas share one password, held in memory until an error clears it.
   /// </summary>
   public sealed class FormCryptAES : Form 
   {
      #region Private Fields
       //class that does the encryption
      internal AESCryptoLib.AESUtils CryptoUtils;
      
      private System.ComponentModel.IContainer components;
      private Label labelProgress;
      private Label labelMessage;
      private Panel panelCrypt;
      private Label labelCrypt;
      private PictureBox pictureBoxEncrypt;
      private Label labelDecrypt;
      private PictureBox pictureBoxDecrypt;
      private Panel panelDecrypt;
      private LinkLabel linkLabelLansaVan;
      private string passWord = "";
      private string FILEEXTENSION = ".aes";
      #endregion

      #region Constructors
      public FormCryptAES() 
      {
         InitializeComponent();
      }
      #endregion
      #region Methods - public

      /// <summary>
      /// Set up form with minimal needed resources.
      /// This occurs at start up.
      /// </summary>
      private void FormCryptAES_Load(object sender, EventArgs e)
      {
         ShowHelpMessage();
         pictureBoxDecrypt.Image = ImageResources.big_key_file_icon;
         labelProgress.Text = "";
      }
            
      /// <summary>
      /// Check for arguments from file menu and show help message
      /// 
      /// Only the first argument after the program's path is checked.
      /// </summary>
      private void ShowHelpMessage()
      {
         string strTmp = "";
         
         string[] args = System.Environment.GetCommandLineArgs();

         //the only valid thing is the program's full path which we DON"T want
         if (args.Length==1) return;
         
         // args[0] is the program path. The match is exact and case-sensitive.
         if (args[1].Equals("/Enabled"))
         {
            //setup help message and print
            strTmp = "You are amazing!";
            labelProgress.Text = strTmp;
         }

      }

      //code to handle drag and drop of files

      private void panelDecrypt_DragEnter(object sender, DragEventArgs e)
      {
         // The Copy effect is set only for file drops. For other data the effect stays None and
         // DragDrop is not raised.
         if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
         {
            e.Effect = DragDropEffects.Copy;
         }
      }
      private void pictureBoxDecrypt_DragEnter(object sender, DragEventArgs e)
      {
         if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
         {
            e.Effect = DragDropEffects.Copy;
         }
      }
              
      /// <summary>
      /// dropped file on decrypt panel. Decrypt the file if it was encrypted with this program
      /// </summary>
      private void HandleDecryptDrop(object sender, System.Windows.Forms.DragEventArgs e) 
      {
         //get the full path of the file (not the underlying File data in the DataObject
         string[] strFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
         bool outExisted = false;

         string strOutPut = "";
         
         try
         {
            // The password is asked for only while it is empty, and CryptoUtils is rebuilt only
            // right after a new one is entered.
            if (String.IsNullOrEmpty(passWord)) 
            {
               GetPassword();
               //if form closed without entering password we're done; check belt/suspenders
               if (String.IsNullOrEmpty(passWord)) return;
               
               //else initialize encryption class only *once* using new password & make sure it has your password
               InitializeCrypto();
            }

            // The first exception ends the loop. Files decrypted before it keep their output, and
            // later files are not attempted.
            foreach (string file in strFiles)
            {
               // Reset per file so the catch below deletes only the output of the file that
               // failed. If the extension check throws, this is still "", File.Exists("") is false
               // and nothing is deleted.
               strOutPut = "";

               //does name end with .aes?; if not, skip this file and throw exception
               if (!file.EndsWith(FILEEXTENSION))
                  throw new Exception(" does not have encrypted extension: " + FILEEXTENSION);
               
               //remove the '.aes' file extension to build the destination path
               strOutPut = GetOutputPath(file);
               outExisted = File.Exists(strOutPut);

               //do the decryption and save the result
               bool retVal = CryptoUtils.VerifyAndDecryptFile(file, strOutPut);
               labelProgress.Text = "Successfully decrypted " + file ;
            }

         }
         catch (Exception ex)
         {
            labelProgress.Text = "Error: " + ex.Message;
            // Any failure clears the password, so the next drop prompts again and rebuilds
            // CryptoUtils with whatever the user then enters.
            passWord = "";
            
            //delete outfile (if it exists and was not there before) since decryption went bad
            
            if (!outExisted && File.Exists(strOutPut)) File.Delete(strOutPut);
            
         }
      }

      /// <summary>
      /// Password not known, so need it from user
      /// </summary>
      void GetPassword()
      {
         PelmeTro.NewPasswordForm frmPW = new PelmeTro.NewPasswordForm(false);
         DialogResult result = frmPW.ShowDialog();
         // The dialog result is not checked. A null or empty newPass is caught by the
         // IsNullOrEmpty checks in the drop handlers.
         passWord = frmPW.ResultPassword;
      }

      /// <summary>
      /// create a CryptoUtils object; requires user's password
      /// </summary>
      internal void InitializeCrypto()
      {
         string password = passWord;
         string salt = "SALT_PLACEHOLDER";
         string hmacKey = "HMAC_KEY_PLACEHOLDER";
         
         try
         {
            //files are encrypted with AES and verified with HMAC
            CryptoUtils = new AESCryptoLib.AESUtils(password, salt, hmacKey);
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }

      /// <summary>
      /// Handle the drag/drop event for the encryption panel. 
      /// </summary>
      private void HandleEncryptDrop(object sender, System.Windows.Forms.DragEventArgs e) 
      {
         //get the full path of the file (not the underlying File data in the DataObject)
         string[] strFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
         string strOutPut = "";
         try
         {
            if (String.IsNullOrEmpty(passWord)) 
            {
               GetPassword();
               //if form closed without entering password we're done; check belt/suspenders
               if (String.IsNullOrEmpty(passWord)) return;

               //else initialize encryption class only *once* using new password
               InitializeCrypto();
            }

            // As with decryption, a throw stops the remaining files, and earlier ones stay
            // encrypted.
            foreach (string file in strFiles)
            {
               //is this already an encrypted file? if so don't bother re-encrypting
               if (file.EndsWith(FILEEXTENSION))
               {
                  throw new Exception(" already has encrypted extension: " + FILEEXTENSION);
               }
               
               // E.g. "report.txt" is written as "report.txt.aes", next to the source file.
               strOutPut = file + FILEEXTENSION;
               CryptoUtils.EncryptFile(file, strOutPut);
               // Runs on the finished output file, so it must follow EncryptFile.
               CryptoUtils.AddHMACtoFile(strOutPut);

               labelProgress.Text = "Successfully encrypted " + file;
            }
            
         }
         catch (Exception ex)
         {
            labelProgress.Text = "Error: " + ex.Message;
            passWord = "";
         }
      }

      /// <summary>
      /// build the destination path of a decrypted file by removing the encrypted extension
      /// </summary>
      internal string GetOutputPath(string strOut)
      {
         // Paths without the extension come back unchanged. HandleDecryptDrop has already rejected
         // them before calling this.
         if (strOut.EndsWith(FILEEXTENSION))
         {
            return StripExtension(strOut, FILEEXTENSION);
         }
         return strOut;
      }
      
      /// <summary>
      /// to decrypt file, need to remove the extension we add to enable us to see encrypted files
      /// </summary>
      /// <returns>file with file extension removed</returns>
      internal string StripExtension(string infile, string ext)
      {
         if (infile.Contains(ext))
         {
            // LastIndexOf removes only the final occurrence, e.g. "a.aes.txt.aes" becomes
            // "a.aes.txt". GetOutputPath calls this only when the path ends with the extension, so
            // that occurrence is the suffix.
            int loc = infile.LastIndexOf(ext);
            return infile.Substring(0, loc);
         }
         return infile;
      }

      private void linkLabelLansaVan_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         OpenUrl("http://www.vendor.example");
      }
      /// <summary>
      /// handle launching the default browser, falling back to Internet Explorer
      /// </summary>
      internal void OpenUrl(string strUrl)
      {
         try
         {
            // The URL opens through its shell association. A Win32Exception, e.g. when no handler
            // is registered, falls through to IExplore.
            System.Diagnostics.Process.Start(strUrl);
         }
         catch (System.ComponentModel.Win32Exception)
         {
            System.Diagnostics.Process.Start("IExplore", strUrl);
         }
      }

      #endregion      

      #region Methods - protected
      /// <summary>
      /// Clean Up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) 
      {
         if (disposing) 
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }
      #endregion 

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() 
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCryptAES));
         this.labelProgress = new Label();
         this.labelMessage = new Label();
         this.panelDecrypt = new Panel();
         this.labelCrypt = new Label();
         this.labelDecrypt = new Label();
         this.panelCrypt = new Panel();
         this.pictureBoxDecrypt = new PictureBox();
         this.pictureBoxEncrypt = new PictureBox();
         this.linkLabelLansaVan = new LinkLabel();
         this.panelDecrypt.SuspendLayout();
         this.panelCrypt.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDecrypt)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEncrypt)).BeginInit();
         this.SuspendLayout();

         //progress label
         this.labelProgress.Location = new System.Drawing.Point(13, 351);
         this.labelProgress.Name = "labelProgress";
         this.labelProgress.Size = new System.Drawing.Size(613, 92);
         this.labelProgress.TabIndex = 2;
         this.labelProgress.Text = "In Progress";

         //title label
         this.labelMessage.AutoSize = true;
         this.labelMessage.Location = new System.Drawing.Point(13, 35);
         this.labelMessage.Name = "labelMessage";
         this.labelMessage.Size = new System.Drawing.Size(301, 17);
         this.labelMessage.TabIndex = 3;
         this.labelMessage.Text = "Drag and drop files for encrypt or decrypt";
         // 
         // panelDecrypt
         // 
         this.panelDecrypt.AllowDrop = true;
         this.panelDecrypt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
         this.panelDecrypt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panelDecrypt.Controls.Add(this.pictureBoxEncrypt);
         this.panelDecrypt.Controls.Add(this.labelCrypt);
         this.panelDecrypt.Location = new System.Drawing.Point(16, 94);
         this.panelDecrypt.Name = "panelDecrypt";
         this.panelDecrypt.Size = new System.Drawing.Size(295, 229);
         this.panelDecrypt.TabIndex = 0;
         this.panelDecrypt.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleDecryptDrop);
         this.panelDecrypt.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDecrypt_DragEnter);
         // 
         // labelCrypt
         // 
         this.labelCrypt.AutoSize = true;
         this.labelCrypt.Location = new System.Drawing.Point(23, 15);
         this.labelCrypt.Name = "labelCrypt";
         this.labelCrypt.Size = new System.Drawing.Size(231, 17);
         this.labelCrypt.TabIndex = 0;
         this.labelCrypt.Text = "Drag and Drop Here to Decrypt";
         this.labelCrypt.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleDecryptDrop);
         this.labelCrypt.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDecrypt_DragEnter);
         // 
         // labelDecrypt
         // 
         this.labelDecrypt.AutoSize = true;
         this.labelDecrypt.Location = new System.Drawing.Point(31, 15);
         this.labelDecrypt.Name = "labelDecrypt";
         this.labelDecrypt.Size = new System.Drawing.Size(230, 17);
         this.labelDecrypt.TabIndex = 1;
         this.labelDecrypt.Text = "Drop Files to Have them Encrypted";
         // 
         // panelCrypt
         // 
         this.panelCrypt.AllowDrop = true;
         this.panelCrypt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panelCrypt.Controls.Add(this.pictureBoxDecrypt);
         this.panelCrypt.Controls.Add(this.labelDecrypt);
         this.panelCrypt.Location = new System.Drawing.Point(388, 94);
         this.panelCrypt.Name = "panelCrypt";
         this.panelCrypt.Size = new System.Drawing.Size(305, 229);
         this.panelCrypt.TabIndex = 1;
         this.panelCrypt.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleEncryptDrop);
         this.panelCrypt.DragEnter += new System.Windows.Forms.DragEventHandler(this.pictureBoxDecrypt_DragEnter);
         // 
         // pictureBoxDecrypt
         // 
         this.pictureBoxDecrypt.BackgroundImage = ImageResources.lockg1;
         this.pictureBoxDecrypt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
         this.pictureBoxDecrypt.Location = new System.Drawing.Point(33, 54);
         this.pictureBoxDecrypt.Name = "pictureBoxDecrypt";
         this.pictureBoxDecrypt.Size = new System.Drawing.Size(228, 154);
         this.pictureBoxDecrypt.TabIndex = 2;
         this.pictureBoxDecrypt.TabStop = false;
         // 
         // pictureBoxEncrypt
         // 
         this.pictureBoxEncrypt.BackgroundImage = ImageResources.unlockg1;
         this.pictureBoxEncrypt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
         this.pictureBoxEncrypt.Location = new System.Drawing.Point(26, 54);
         this.pictureBoxEncrypt.Name = "pictureBoxEncrypt";
         this.pictureBoxEncrypt.Size = new System.Drawing.Size(228, 154);
         this.pictureBoxEncrypt.TabIndex = 1;
         this.pictureBoxEncrypt.TabStop = false;
         this.pictureBoxEncrypt.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleDecryptDrop);
         this.pictureBoxEncrypt.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDecrypt_DragEnter);
         // 
         // linkLabelLansaVan
         // 
         this.linkLabelLansaVan.AutoSize = true;
         this.linkLabelLansaVan.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
         this.linkLabelLansaVan.Location = new System.Drawing.Point(16, 460);
         this.linkLabelLansaVan.Name = "linkLabelLansaVan";
         this.linkLabelLansaVan.Size = new System.Drawing.Size(383, 20);
         this.linkLabelLansaVan.TabIndex = 4;
         this.linkLabelLansaVan.TabStop = true;
         this.linkLabelLansaVan.Text = "http://www.vendor.example";
         this.linkLabelLansaVan.UseCompatibleTextRendering = true;
         this.linkLabelLansaVan.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLansaVan_LinkClicked);
         // 
         // FormCryptAES
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(720, 489);
         this.Controls.Add(this.linkLabelLansaVan);
         this.Controls.Add(this.labelMessage);
         this.Controls.Add(this.labelProgress);
         this.Controls.Add(this.panelCrypt);
         this.Controls.Add(this.panelDecrypt);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
         this.Name = "FormCryptAES";
         this.Text = "Encrypt/Decrypt Via AES";
         this.Load += new System.EventHandler(this.FormCryptAES_Load);
         this.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDecrypt_DragEnter);
         this.panelDecrypt.ResumeLayout(false);
         this.panelDecrypt.PerformLayout();
         this.panelCrypt.ResumeLayout(false);
         this.panelCrypt.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDecrypt)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEncrypt)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}

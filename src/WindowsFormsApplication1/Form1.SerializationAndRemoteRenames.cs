/*
 * Saves and restores the sync state lists as XML files, optionally AES-encrypted with an HMAC. It
 * also reacts to automatic updater events and matches local and remote entries by stripped name
 * and MD5 so that identical pairs can be set aside. Remote renames and deletions are mirrored onto
 * the local folder under Settings.SearchPath1. The Serialize and DeSerialize methods choose the
 * encrypted or plain route from EncryptFileList, so writer and reader must agree on that flag.
 * OptimizeStruct must run on FL1 and FL2 before HashReduce, which reads the cached values it fills
 * in. VolumeUtils wraps the kernel32 DOS-device calls that map, unmap and query
 * folder-to-drive-letter substitutions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Timers;
using LocalFileListGen;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using AESCryptoLib;
using AppSettings;
using Console = System.Console;
using Timer = System.Timers.Timer;
using wyDay.Controls;


namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        #region recent menu vars
        /// <summary>
        /// One recent-document menu entry: a short display name, its remote URI, the full local
        /// path and the icon shown beside it.
        /// </summary>
        internal class RecentGUIDocListC
        {
            internal string ShortName;
            internal string URI;
            internal string FullLocalPathFile;
            internal Image Icon;
        }

        #endregion Vars

        #region delegates
        public delegate void ListGDocsDelegate();
        #endregion delegates

        /// <summary>
        /// Runs when the updater has an update ready. It either installs now, defers installation
        /// until the running sync finishes, or tells the user it is postponed.
        /// </summary>
        private void automaticUpdater1_ReadyToBeInstalled(object sender, EventArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.InstallUpdateMenu);
            string str = "There is a Pelmetro update ready to install.  Do you want to install it now?" + "\r\nUpdate details: " + automaticUpdater1.Changes;

            DialogResult dlgResult;
            // With AskBeforeProgramUpdate off, no prompt is shown and the answer is taken as Yes.
            if (Settings.AskBeforeProgramUpdate)
            {
                dlgResult = MessageBox.Show(str, "Pelmetro: Do you want to update now?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                dlgResult = DialogResult.Yes;
            }

            // JustAutomaticallyUpdated is set before the answer is checked, so it ends up true
            // even when the user chooses No.
            JustAutomaticallyUpdated = true;
            if (dlgResult == DialogResult.Yes)
            {
                // While the main sync loop is busy, installing now is skipped.
                // InstallUpdateAfterThisSync is raised so the sync code can install once the
                // current pass ends.
                if (MainLoopThreadBusy)
                {
                    ProgramErrorHandler(0, new Exception("About to install update"), "Program update ready. Will install update when this sync is done.");
                    InstallUpdateAfterThisSync = true;
                }
                else
                {
                    // The status text is set before InstallNow is called, since the message warns
                    // that the program may restart.
                    SetUpdateText("Update is now being installed. Pelmetro may restart...");
                    JustAutomaticallyUpdated = true;
                    this.automaticUpdater1.InstallNow();
                }
            }
            else
            {
                MessageBox.Show("Pelmetro will update after you next quit the program.", "Pelmetro Update Postponed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Puts the button back to its check-for-updates caption and shows the executing assembly's
        /// four-part version number.
        /// </summary>
        private void automaticUpdater1_UpToDate(object sender, SuccessArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.CheckForUpdatesMenu);
            SetUpdateText("You have the latest version (" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")");

        }

        /// <summary>
        /// A failed check resets the button caption and passes the updater's error title and
        /// message to ProgramErrorHandler at level 0.
        /// </summary>
        private void automaticUpdater1_CheckingFailed(object sender, FailArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.CheckForUpdatesMenu);
            SetUpdateText("Update checking failed " + e.ErrorTitle);
            ProgramErrorHandler(0, new Exception("Update checking Failed"), "\r\nError: " + e.ErrorTitle + " : " + e.ErrorMessage);

        }

        /// <summary>
        /// Download or extraction failure is reported at level 1, with both the updater's error
        /// title and its details in the text.
        /// </summary>
        private void automaticUpdater1_DownloadingOrExtractingFailed(object sender, FailArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.CheckForUpdatesMenu);
            SetUpdateText("Update failed to download or extract.");
            ProgramErrorHandler(1, new Exception("Auto update failure"), "Program update failed to download or extract correctly, will retry in a few minutes.\r\nError: " + e.ErrorTitle + ",details: " + e.ErrorMessage);
        }


        #region Serialization
		/// <summary>
		/// Writes FL3 to Settings.SyncConfigFileName. In encrypted mode the XML is built in memory,
		/// encrypted into the file and then given an HMAC. In plain mode the XML goes straight to
		/// the file, followed by an appended warning comment. Any exception is reported at level 9
		/// instead of being thrown.
		/// </summary>
		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		internal void SerializeF3()
        {
            string SyncConfigFileName;
            // This warning is written only in plain mode. It lands after the XML root element as
            // an XML comment, which the deserializer accepts.
            string ueString = "<!-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";

            SyncConfigFileName = Settings.SyncConfigFileName;
            // A null FL3 returns before any field is touched or any file is opened.
            if (FL3 == null)
            {
                UpdateLogEvent("FL3 empty, nothing serialized");
                return;
            }
            // UserName and the changestamp are stamped onto FL3 before the empty-list check, so
            // they change even when nothing is written.
            FL3.UserName = Settings.GUserName;

            // After a changes-feed pass the last changestamp actually processed is saved. After a
            // full listing the largest changestamp from the metadata is saved instead.
            if (LastFeedListWasChangesList)
            {
                FL3.LastChangeStampProcessedSerialized = LastChangeStampProcessed;
            }
            else
            {
                FL3.LastChangeStampProcessedSerialized = GDocs.MetaDataLargestChangestamp;
            }

            try
            {
                // This check comes before the FileStream is opened with FileMode.Create. An empty
                // list therefore returns without truncating the file already on disk.
                if (FL3.DocFileInfo.Count == 0)
                {
                    UpdateLogEvent("FL3 empty, nothing serialized");
                    return;
                }

                // FileMode.Create creates the file or truncates an existing one. FileShare.None
                // keeps any other opener out until it is closed.
                Stream DriveConfigFile = new FileStream(SyncConfigFileName,
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.None);
                MemoryStream RamStream = new MemoryStream();

                // CopyDocFileInfoToCDF runs before serializing. DFISerialized is cleared after
                // writing, mirroring the load side, which calls CopyCDFtoDocFileInfo and then
                // clears it.
                FL3.CopyDocFileInfoToCDF();

                XmlSerializer DriveSerializer = new XmlSerializer(typeof(FileList));

                if (EncryptFileList)
                {
                    DriveSerializer.Serialize(RamStream, FL3);
                    // Serialize leaves RamStream at its end, so it is rewound; otherwise
                    // EncryptStream would start reading at the end.
                    RamStream.Seek(0, SeekOrigin.Begin);

                    this.FileListAES.EncryptStream(RamStream, DriveConfigFile);
                    // The file must be closed here because it was opened with FileShare.None, and
                    // AddHMACtoFile works on the file by its name.
                    DriveConfigFile.Close();
                    this.FileListAES.AddHMACtoFile(SyncConfigFileName);

                }
                else {
                    DriveSerializer.Serialize(DriveConfigFile, FL3);
                    System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    // The warning text is written as ASCII bytes directly after the serialized
                    // XML.
                    DriveConfigFile.Write(encoding.GetBytes(ueString), 0, encoding.GetByteCount(ueString));//add a disclaimer comment
                }

                FL3.DFISerialized.Clear();
                RamStream.Close();
                // In the encrypted branch DriveConfigFile is already closed, and closing a
                // FileStream a second time has no further effect.
                DriveConfigFile.Close();
            }
            catch (Exception e)
            {
                ProgramErrorHandler(9, e, "Writing sync status file: " + SyncConfigFileName);
            }
        }


        /// <summary>
        /// Restores the sync status list from the sync config file, decrypting it first when the file list is encrypted.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
        bool DeSerialize_CDocFileInfo(ref LocalFileListGen.FileList FL)
        {
            string SyncConfigFile;

            // Reads the same path SerializeF3 writes. FL is assigned only after Deserialize
            // succeeds, so on any failure the caller's list is left as it was passed in.
            SyncConfigFile = Settings.SyncConfigFileName;

            XmlSerializer DriveSerializer = new XmlSerializer(typeof(FileList));
            try
            {
                // The branch must match how the file was written. Reading an encrypted file as
                // plain XML, or the reverse, throws and falls into the catch below.
                if (!EncryptFileList)
                {
                    using (Stream DriveConfigFile = new FileStream(SyncConfigFile, FileMode.Open))
                    {
                        FL = (FileList)DriveSerializer.Deserialize(DriveConfigFile);
                    }
                }
                else
                {
                    Stream DriveConfigFile = new FileStream(SyncConfigFile, FileMode.Open);
                    MemoryStream RamStream = new System.IO.MemoryStream();

                    try
                    {
                        // VerifyAndDecryptStream fills RamStream from the file. RamStream is then
                        // rewound so XmlSerializer reads from its start.
                        this.FileListAES.VerifyAndDecryptStream(DriveConfigFile, RamStream);
                        RamStream.Seek(0, System.IO.SeekOrigin.Begin);
                        FL = (FileList)DriveSerializer.Deserialize(RamStream);
                    }
                    finally
                    {
                        // Both streams are closed whether verification, decryption or parsing
                        // fails, and the exception still reaches the outer catch.
                        RamStream.Close();
                        DriveConfigFile.Close();
                    }
                }
            }
            catch (Exception e)
            {
                int errorlevel = 6;
                // Before the first full sync a missing or unreadable file is expected. Settings
                // are saved, a note is logged, and false is returned without calling
                // ProgramErrorHandler.
                if (!Settings.FirstFullSyncDone)
                {
                    UpdateSettings();
                    Settings.DoSerialization();
                    UpdateErrEvent("First run. No data_FL3.db file present yet, ignoring.");
                    errorlevel = 0;
                    return false;
                }
                // When GDocs.fast_all is empty the failure also returns false without calling
                // ProgramErrorHandler.
                if (GDocs.fast_all.Count == 0) // if FL3 was freshly created from GoogleDocs.fast_all
                {
                    errorlevel = 0;
                    return false;
                }
                // Any other failure is passed to ProgramErrorHandler at level 6 before returning
                // false.
                ProgramErrorHandler(errorlevel, e, "Loading or parsing sync status file: " + SyncConfigFile);
                return false;//restore failed
            }

            // After loading, the serialized entries are copied back into DocFileInfo, and
            // DFISerialized is emptied so it does not hold a second copy.
            FL.CopyCDFtoDocFileInfo();
            FL.DFISerialized.Clear();

            
            // A successful load before the first full sync also saves the settings.
            if (!Settings.FirstFullSyncDone)
            {
                UpdateSettings();
                Settings.DoSerialization();
            }
            return true;
        }


		/// <summary>
		/// Writes FL1Hash to Settings.SyncConfigFileName1 only when HashDBDirty is set. It follows
		/// the same encrypted or plain pattern as SerializeF3.
		/// </summary>
		internal void SerializeF1()
        {
            string SyncConfigFile;
            string ueString = "<!--  This file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";

            if (!FL1Hash.HashDBDirty)
            {
                UpdateLogEvent("FL1Hash.HashDBDirty = false, not serializing F1");
                return;
            }
            UpdateLogEvent("FL1Hash.HashDBDirty is dirty, serializing F1");
            SyncConfigFile = Settings.SyncConfigFileName1;
            


            try
            {
                // A null or empty hash database returns without opening the file. HashDBDirty
                // stays true, so the next call checks again.
                if (FL1Hash.F1HashDB == null || FL1Hash.F1HashDB.Count == 0)
                {
                    UpdateLogEvent("FL1 Hash list empty, nothing serialized");
                    return;
                }

                // Opening with FileMode.Create truncates the old hash file, so a failure after
                // this point can leave it partly written.
                Stream DriveConfigFile = new FileStream(SyncConfigFile,
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.None);
                MemoryStream RamStream = new System.IO.MemoryStream();

                XmlSerializer DriveSerializer = new XmlSerializer(typeof(FL1HashC));
                if (this.EncryptFileList)
                {
                    DriveSerializer.Serialize(RamStream, FL1Hash);
                    RamStream.Seek(0, System.IO.SeekOrigin.Begin);
                    this.FileListAES.EncryptStream(RamStream, DriveConfigFile);
                    DriveConfigFile.Close();
                    // The HMAC is added by file name, after the FileShare.None stream has been
                    // closed.
                    this.FileListAES.AddHMACtoFile(SyncConfigFile);
                }
                else {
                    DriveSerializer.Serialize(DriveConfigFile, FL1Hash);
                    System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    DriveConfigFile.Write(encoding.GetBytes(ueString), 0, encoding.GetByteCount(ueString));
                }

                RamStream.Close();
                DriveConfigFile.Close();
                // The dirty flag is cleared only after a complete write. When an exception is
                // caught it stays set, and the next call retries.
                FL1Hash.HashDBDirty = false;
            }
            catch (Exception e)
            {
                ProgramErrorHandler(9, e, "Writing sync hash file: " + SyncConfigFile);
            }
        }


		/// <summary>
		/// Loads FL1Hash from Settings.SyncConfigFileName1, decrypting first when EncryptFileList
		/// is set, and returns false on any failure.
		/// </summary>
		bool DeSerializeFL1Hash(ref FL1HashC FL)
        {
            string SyncConfigFile;

            SyncConfigFile = Settings.SyncConfigFileName1;

            XmlSerializer DriveSerializer = new XmlSerializer(typeof(FL1HashC));
            try
            {
                if (!this.EncryptFileList)
                {
                    using (Stream DriveConfigFile = new FileStream(SyncConfigFile, FileMode.Open))
                    {
                        FL = (FL1HashC)DriveSerializer.Deserialize(DriveConfigFile);
                        // XmlSerializer builds a fresh object, so the back-reference to this form
                        // is set again after every load.
                        FL.SetMain(this);
                    }
                }
                else {
                    Stream DriveConfigFile = new FileStream(SyncConfigFile, FileMode.Open);
                    MemoryStream RamStream = new System.IO.MemoryStream();

                    try
                    {
                        this.FileListAES.VerifyAndDecryptStream(DriveConfigFile, RamStream);
                        RamStream.Seek(0, System.IO.SeekOrigin.Begin);
                        FL = (FL1HashC)DriveSerializer.Deserialize(RamStream);
                        FL.SetMain(this);
                    }
                    finally
                    {
                        RamStream.Close();
                        DriveConfigFile.Close();
                    }
                }
            }
            catch (Exception e)
            {
                int errorlevel = 6;
                // Before the first full sync a missing hash file is expected. Settings are saved
                // and false is returned without an error report.
                if (!Settings.FirstFullSyncDone)
                {
                    UpdateSettings();
                    Settings.DoSerialization();
                    UpdateErrEvent("First run. No data_FL1.db file present yet, ignoring.");
                    errorlevel = 0;
                    return false;
                }

                // When FL1 has no entries, the failure returns false without calling
                // ProgramErrorHandler.
                if (FL1.DocFileInfo.Count == 0) // if FL1 was freshly created from file system
                {
                    errorlevel = 0;
                    return false;
                }

                // Any other failure is reported at level 6 before returning false.
                ProgramErrorHandler(errorlevel, e, "Loading or parsing local sync status file: " + SyncConfigFile);
                return false;//restore failed
            }

            return true;
        }
        #endregion Serialization

        #region FL2 hash reduce
        /// <summary>
        /// calculate and cache some compares values for use in sorts and string compares.
        /// </summary>
        /// <param name="FLin">FileList to work on.</param>
		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		internal void OptimizeStruct(FileList FLin)
        {
            // Sorting by PathFile comes first because HashReduce compares each entry only with its
            // immediate neighbours.
            FLin.SortbyPathFile();
            foreach (LocalFileListGen.CDocFileInfo doc in FLin.DocFileInfo)
            {
                // Every entry starts as "unique" with both match flags cleared, so stale results
                // from an earlier pass cannot survive.
                doc.SyncStatus = "unique";
                doc.fastLowerPF = doc.PathFile.ToLower();
                String match = this.StripExtLC(doc.PathFile);
                // For "Docs\Report.Final.DOC" this caches "docs\report.final", with only the last
                // extension removed.
                doc.fastStrippedOfExt = match;
                match = this.StripAllExtLC(doc.PathFile);
                // The same path reduces to "docs\report" with every extension removed, and its
                // hash is stored. Equal strings always hash alike, but different strings can share
                // a hash, which is why HashReduce also checks MD5 and the full lowercase path.
                doc.fastStrippedOfExtHash = match.GetHashCode();
                doc.IgnoreAsHashMatch = false;
                doc.HashMatch = false;
            }
        }


		/// <summary>
		/// Removes only the last extension and keeps the directory: "docs\report.final.doc" becomes
		/// "docs\report.final".
		/// </summary>
		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		internal string StripExt(string pf)
        {
            string work = pf;

            string sPath;
            try
            {
                sPath = System.IO.Path.GetDirectoryName(pf);
            }
            catch (ArgumentException)
            {
                work = FixBadPF(pf);
                sPath = System.IO.Path.GetDirectoryName(work) ?? String.Empty;
            }

            // The separator is added only when there is a directory part, so "report.doc" becomes
            // "report", not "\report".
            if (sPath.Length > 0)
            {
                sPath = sPath + "\\";
            }

            // When FixBadPF returned null, GetFileNameWithoutExtension returns null and the result
            // is just sPath.
            string noext = sPath + System.IO.Path.GetFileNameWithoutExtension(work);
            return noext;
        }


		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		string StripExtLC(string pf)
        {
            // Lowercasing makes comparisons between local and remote names ignore case.
            string noext = this.StripExt(pf);
            return noext.ToLower();
        }


		/// <summary>
		/// Like StripExt, but removes every extension and lowercases the result, so
		/// "Docs\Report.Final.DOC" becomes "docs\report".
		/// </summary>
		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		internal string StripAllExtLC(string pf)
        {
            string work = pf;

            string sPath;
            try
            {
                sPath = System.IO.Path.GetDirectoryName(pf);
            }
            catch (ArgumentException)
            {
                work = FixBadPF(pf);
                sPath = System.IO.Path.GetDirectoryName(work) ?? String.Empty;
               
            }

            if (sPath.Length > 0)
            {
                sPath = sPath + "\\";
            }

            string name = System.IO.Path.GetFileNameWithoutExtension(work) ?? String.Empty;
            string noext = name;

            // Each pass removes one more extension: "report.final" becomes "report". The loop
            // stops once no dot is left.
            while (noext.Contains("."))
            {
                noext = System.IO.Path.GetFileNameWithoutExtension(noext);
            }

            noext = sPath + noext;

            return noext.ToLower();
        }

        /// <summary>
        /// Replaces each character in Settings.BadFilePathChars with an underscore. For example,
        /// "a&lt;b.doc" becomes "a_b.doc" when '&lt;' is in that list.
        /// </summary>
        string FixBadPF(String pfIn)
        {
            //replace characters that are invalid in a path so the compare can work
            foreach (char BadChar in Settings.BadFilePathChars)
            {
                pfIn = pfIn.Replace(BadChar.ToString(), "_");
            }

            if (GDocs.IsUnfixableBadName(pfIn))
            {
                // Returns null for a name GDocs marks as unfixable. GetDirectoryName(null) gives
                // null, which the callers treat as an empty path.
                pfIn = null;
            }
            return pfIn;
        }


		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		internal void FillInDocTypeAndMD5(FileList FL)
        {
        }

		/// <summary>
		/// Compares every local entry (FL1) with every remote entry (FL2), O(n·m). When a pair
		/// shares the stripped-name hash, a nonzero equal MD5 and the same lowercase path, both are
		/// flagged HashMatch. If no neighbouring entry shares that stripped name, both are also
		/// marked "md5" and ignored, and the remote entry records the local path.
		/// </summary>
		[System.Reflection.Obfuscation(Feature = "controlflow;encryptstrings")]
		internal void HashReduce()
        {
            Marktime("HashReduce start");
            int total = 0;
            int usize = FL1.DocFileInfo.Count;
            bool finalusize = false, finalwsize = false;
            int wsize = FL2.DocFileInfo.Count;

            // p and r hold the current local and remote stripped-name hashes. lu and s hold the
            // previous ones, and q and t the next ones.
            int lu, p, q, r, s, t; //hash placeholders for lookbacks and -forwards
            int md5u, md5w;

            int u, w;

            // The lookbacks start at 0. s is not reset between outer passes, so at w = 0 it still
            // holds a value from the previous local entry's inner loop.
            lu = p = q = r = s = t = 0;
            md5u = md5w = 0;
            for (u = 0; u < usize; u++)
            {
                // On the last local entry there is no next entry, so q is set to -1 below.
                finalusize = (u == (usize - 1));

                p = FL1.DocFileInfo[u].fastStrippedOfExtHash;

                for (w = 0; w < wsize; w++)
                {
                    finalwsize = (w == (wsize - 1));

                    r = FL2.DocFileInfo[w].fastStrippedOfExtHash;
                    if (r == p)
                    {
                        md5u = FL1.DocFileInfo[u].HashedMD5;
                        md5w = FL2.DocFileInfo[w].HashedMD5;
                        // An MD5 of 0 on the remote side never counts as a match, even when the
                        // local value is also 0.
                        if (md5w != 0 && md5u == md5w)
                        {
                            // Equal hashes and MD5s are not enough. The full lowercase paths must
                            // also be identical, otherwise this remote entry is skipped.
                            if (FL1.DocFileInfo[u].fastLowerPF != FL2.DocFileInfo[w].fastLowerPF)
                                continue;

                            FL1.DocFileInfo[u].HashMatch = true;
                            FL2.DocFileInfo[w].HashMatch = true;

                            bool renameDetected = false;
                            if (!finalusize)
                                q = FL1.DocFileInfo[u + 1].fastStrippedOfExtHash;
                            else
                                q = -1;

                            // A neighbouring local entry with the same stripped name, such as
                            // "a.doc" beside "a.pdf", makes the pair ambiguous. It keeps HashMatch
                            // but is not marked "md5".
                            if ((p == lu) | (p == q))
                                renameDetected = true;

                            if (!renameDetected)
                            {
                                if (!finalwsize)
                                    t = FL2.DocFileInfo[w + 1].fastStrippedOfExtHash;
                                else
                                    t = -1;

                                // The same ambiguity test is applied to the remote side's previous
                                // and next entries.
                                if ((r == s) | (r == t))//check to see if next doc is also a potential identical copy
                                    renameDetected = true;
                            }

                            if (!renameDetected)
                            {
                                FL1.DocFileInfo[u].IgnoreAsHashMatch = true;
                                FL1.DocFileInfo[u].SyncStatus = "md5";

                                FL2.DocFileInfo[w].IgnoreAsHashMatch = true;
                                FL2.DocFileInfo[w].SyncStatus = "md5";
                                // Recording the local path lets later steps treat the remote entry
                                // as already matched to this file.
                                FL2.DocFileInfo[w].LocalMatchPathFile = FL1.DocFileInfo[u].PathFile;
                                total++;
                            }
                        }
                    }
                    // This is reached only when the iteration is not left early by the continue
                    // above, so s can then lag further behind.
                    s = r;
                }
                lu = p;
            }
            Marktime("HashReduce end");

            UpdateLogEvent("Hash reduce cleared F1 and F2: " + total);
        }
        #endregion FL2 hash reduce

        #region handle remote movements - done AFTER downloads!

		/// <summary>
		/// Mirrors a remote rename by moving the local file or folder recorded in
		/// oldDoc.LocalMatchPathFile to currentDoc.PathFile under Settings.SearchPath1. Returns
		/// false if renames are turned off or on any exception.
		/// </summary>
		internal bool RenameFile(LocalFileListGen.CDocFileInfo oldDoc, LocalFileListGen.CDocFileInfo currentDoc)
        {
            UpdateLogEvent("Google Rename, mirroring locally on:" + oldDoc.LocalMatchPathFile + "  to  " + currentDoc.PathFile);
            // This return happens before the try, so the finally block's watcher calls do not run
            // for it.
            if (!Settings.HandleGoogleRenames)
            {
                UpdateLogEvent("HandleGoogleRenames says ignore rename");
                return false;
            }

            String newpfnoext = "";
            try
            {

                // An empty local match is turned into an exception so it is reported through the
                // catch below.
                if (String.IsNullOrEmpty(oldDoc.LocalMatchPathFile))
                {
                    throw new Exception("rename local match empty");
                }

                if (Settings.KeepExtOnRename)
                {
                    String oldext = System.IO.Path.GetExtension(oldDoc.LocalMatchPathFile);
                    String newext = System.IO.Path.GetExtension(currentDoc.PathFile);

                    // A remote name with no extension keeps the known local extension, so
                    // "report.doc" renamed to "summary" becomes "summary.doc" on disk. PathFile is
                    // put back to the bare name before returning.
                    if (IsKnownExtension(oldext) &&
                        String.IsNullOrEmpty(newext))
                    {
                        newpfnoext = currentDoc.PathFile;
                        currentDoc.PathFile = currentDoc.PathFile + oldext;
                        UpdateLogEvent("  known type, keeping ext " + currentDoc.PathFile);
                    }
                }

                // The local watchers are paused and their events ignored while this method changes
                // the disk. The finally block restarts them on every exit once the try has been
                // entered.
                LocalDelRen.StopWatchers();
                LocalDelRen.SetIgnoreEvents(true);

                // A file is moved only if the source exists and the target does not. Otherwise the
                // folder case is tried, and if neither applies nothing is moved and true is still
                // returned.
                if (System.IO.File.Exists(Settings.SearchPath1 + oldDoc.LocalMatchPathFile) &&
                    !System.IO.File.Exists(Settings.SearchPath1 + currentDoc.PathFile))
                {

                    // Creates the target's parent folder first, since File.Move needs the
                    // destination directory to exist.
                    string dir = System.IO.Path.GetDirectoryName(Settings.SearchPath1 + currentDoc.PathFile);
                    if (!System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    //set readonly bit off for if being moved onto another existing "junk" file
                    //will enable the delete on move occur.
                    //this happens in google junk files due to different case sensitivity. "test.doc" and "Test.doc" exist in google. we only have one of them locally.

                    SetReadOnlyBit(Settings.SearchPath1 + currentDoc.PathFile, false);

                    // The source's read-only bit is cleared too, before the move.
                    SetReadOnlyBit(Settings.SearchPath1 + oldDoc.LocalMatchPathFile, false);

                    System.IO.File.Move(Settings.SearchPath1 + oldDoc.LocalMatchPathFile, Settings.SearchPath1 + currentDoc.PathFile);
                    // For example, with "report.doc" renamed to "summary", this stores
                    // "summary.doc", which includes the kept extension, even though PathFile is
                    // put back to "summary" later.
                    currentDoc.LocalMatchPathFile = currentDoc.PathFile;
                    DidUpOrDownloadRenDel = true;
                }
                else if (System.IO.Directory.Exists(Settings.SearchPath1 + oldDoc.LocalMatchPathFile) &&
                    !System.IO.Directory.Exists(Settings.SearchPath1 + currentDoc.PathFile))
                {
                    //set readonly bit off for if being moved onto another existing "junk" file
                    //will enable the delete on move occur.
                    SetReadOnlyBit(Settings.SearchPath1 + currentDoc.PathFile, false);

                    SetReadOnlyBit(Settings.SearchPath1 + oldDoc.LocalMatchPathFile, false);

                    // A folder is moved only when the source folder exists and the target folder
                    // does not.
                    System.IO.Directory.Move(Settings.SearchPath1 + oldDoc.LocalMatchPathFile, Settings.SearchPath1 + currentDoc.PathFile);
                    currentDoc.LocalMatchPathFile = currentDoc.PathFile;
                    DidUpOrDownloadRenDel = true;
                }

                return true;
            }
            catch (Exception e)
            {
                // Both messages go to ProgramErrorHandler at level 1. The path is included only
                // when there is one to show.
                if (String.IsNullOrEmpty(oldDoc.LocalMatchPathFile))
                    ProgramErrorHandler(1, e, "Google rename failed of local file");
                else
                    ProgramErrorHandler(1, e, "Google rename failed of local file " + oldDoc.LocalMatchPathFile);
                return false;
            }
            finally
            {
                LocalDelRen.StartWatchers(); ;
                LocalDelRen.SetIgnoreEvents(false);
                // Undoes the extension added above, so currentDoc.PathFile again matches the
                // remote name.
                if (!String.IsNullOrEmpty(newpfnoext))
                    currentDoc.PathFile = newpfnoext;
                // Pumps pending window messages so the UI stays responsive between rename
                // operations.
                Application.DoEvents();
            }
        }


		/// <summary>
		/// Mirrors remote deletions locally by sending them to the recycle bin. Files go at once;
		/// folders are collected and handled afterwards, deepest first. Each item's failure is
		/// caught separately, so one bad path does not stop the rest.
		/// </summary>
		internal void DeleteFiles(List<LocalFileListGen.CDocFileInfo> ChangedDFIList)
        {
            if (!Settings.HandleGoogleDeletes)
                return;

            try
            {
                LocalDelRen.StopWatchers();
                LocalDelRen.SetIgnoreEvents(true);

                List<string> DeletedDirList = new List<string>();
                int FileDelCount = 0; //count google recursChange event counts

                foreach (LocalFileListGen.CDocFileInfo doc in ChangedDFIList)
                {
                    // Only these five status values lead to a local delete. Entries with any other
                    // status are passed over.
                    if (doc.SyncStatus == "reallyTrashed" | doc.SyncStatus == "reallyWiped" |
                        doc.SyncStatus == "reallyTrashedIgnoreList" | doc.SyncStatus == "to_wipe" | doc.SyncStatus == "to_delete")
                    {
                        // A PathFile ending in a backslash is treated as a folder, and anything
                        // else as a file.
                        if (!doc.PathFile.EndsWith("\\"))
                        {
                            // Files with no recorded local match, or for which IsADuplicateFile is
                            // true, are left alone.
                            if (!String.IsNullOrEmpty(doc.LocalMatchPathFile) && !IsADuplicateFile(doc.PathFile))
                            {
                                UpdateLogEvent("Google Del file, mirroring locally on: " + doc.PathFile);
                                StatForm.SetText("Syncing Google delete locally on " + doc.PathFile);
                                try
                                {
                                    if (System.IO.File.Exists(Settings.SearchPath1 + doc.LocalMatchPathFile))
                                    {
                                        UpdateLogEvent("  found local match to recycle: " + Settings.SearchPath1 + doc.LocalMatchPathFile);
                                        Recycle(Settings.SearchPath1 + doc.LocalMatchPathFile); //send to recycle bin

                                        DidUpOrDownloadRenDel = true;
                                        // FileDelCount counts only files that were found on disk
                                        // and recycled.
                                        FileDelCount++;
                                    }
                                }
                                catch (Exception e)
                                {
                                    ProgramErrorHandler(1, e, "Google delete failed of local file");
                                }
                            }
                        }
                        else
                        { //do dirs after we've sent and deleted all contents of dirs

                            if (!String.IsNullOrEmpty(doc.LocalMatchPathFile))
                            {
                                DeletedDirList.Add(Settings.SearchPath1 + doc.LocalMatchPathFile);
                            }
                            else
                            {
                                UpdateLogEvent("Google del dir error, no local match");
                            }
                        }
                    }
                }

                if (DeletedDirList.Count > 0)
                {
                    // After sorting, a parent such as "X\a\" comes before "X\a\b\". Walking the
                    // list backwards therefore recycles children before their parents.
                    DeletedDirList.Sort();

                    for (int i = DeletedDirList.Count - 1; i >= 0; i--)
                    {
                        string psToDel = DeletedDirList[i];
                        UpdateLogEvent("Google Del dir, mirroring locally on: " + psToDel);
                        try
                        {
                            // A folder already gone, for example removed with a parent, is skipped
                            // without an error.
                            if (System.IO.Directory.Exists(psToDel))
                            {
                                UpdateLogEvent("  found local match to delete: " + psToDel);
                                StatForm.SetText("Mirroring Google delete: " + psToDel);
                                Recycle(psToDel); //send folder to recycle bin
                            }
                        }
                        catch (Exception e)
                        {
                            ProgramErrorHandler(1, e, "Google delete failed of local folder");
                        }
                    }
                }

                // The flag is set whenever the number of deleted folders is above
                // GoogleServerRecursDelThreshDir. The second test can only be true when the first
                // one already is.
                if ((DeletedDirList.Count > Settings.GoogleServerRecursDelThreshDir) |
                   (DeletedDirList.Count > Settings.GoogleServerRecursDelThreshDir & FileDelCount > Settings.GoogleServerRecursDelThreshFile))
                {
                    GoogleServerBusyWithRecursDel = true;
                }
            
            }
            finally
            {
                LocalDelRen.StartWatchers();
                LocalDelRen.SetIgnoreEvents(false);
                Application.DoEvents();
            }
        }

        internal void RemoveDeletionsFromDFI2(List<LocalFileListGen.CDocFileInfo> ChangedDFIList)
        {
            //remove the mirrored remote deletions from the google doc listing (list FL2)
            //in some cases, there are more google deletions than are processed.
            //If they are not removed here, new locals clash with google ghosts

            foreach (LocalFileListGen.CDocFileInfo docDFI1 in ChangedDFIList)
            {
                // "to_wipe" and "to_delete" entries are looked up with different GDocs finders.
                // Entries with other deletion statuses are left in FL2.
                if (docDFI1.SyncStatus == "to_wipe")
                {
                    LocalFileListGen.CDocFileInfo docDFI2 = GDocs.FindFL2MatchOfWiped(docDFI1);
                    if (docDFI2 != null)
                        FL2.DocFileInfo.Remove(docDFI2);
                }
                else if (docDFI1.SyncStatus == "to_delete")
                {
                    LocalFileListGen.CDocFileInfo docDFI2 = GDocs.FindFL2Match(docDFI1);
                    if (docDFI2 != null)
                        FL2.DocFileInfo.Remove(docDFI2);
                }
            }
        }
        #endregion changed files

        #region music mapping utils
        /// <summary>
        /// Holds one music entry: its path, title, length in seconds, link and resource identifier.
        /// </summary>
        public class MusicInfoC
        {
            public String PathFile;
            public String Title;
            public int Seconds;
            public String Link;
            public String ResID;
        }
        /// <summary>
        /// Orders MusicInfoC entries by PathFile.
        /// </summary>
        public class MusicInfoPathFileComparer : IComparer<MusicInfoC>
        {
            public int Compare(MusicInfoC t1, MusicInfoC t2)
            {
                // String.Compare here is culture-sensitive and case-sensitive, and a null PathFile
                // sorts before any non-null one.
                return String.Compare(t1.PathFile, t2.PathFile);
            }
        }
        #endregion

        #region shell file operations
        /// <summary>
        /// Mirrors the shell's SHFILEOPSTRUCT layout for platform calls. CharSet.Auto picks how the
        /// string fields are marshalled, and Pack = 1 removes padding between fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            /// <summary>
            /// wFunc is marshalled as a 4-byte unsigned value.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int wFunc;
            public string pFrom;
            public string pTo;
            public short fFlags;
            /// <summary>
            /// fAnyOperationsAborted is marshalled as a 4-byte Win32 BOOL, not a 1-byte bool.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }
        #endregion shell file operations
    }

    /// <summary>
    /// This class is used to hold the utilities needed to map directories to drive letters 
    /// for a more local file system feel, non-API, like using drive letters to directories in windows.
    /// </summary>
	internal class VolumeUtils
    {
        #region volume utils

        /// <summary>
        /// Both functions are the kernel32 exports for defining and querying DOS device names. A
        /// drive letter such as "X:" is the device name.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "DefineDosDevice")]
        internal static extern bool DefineDosDevice(uint dwFlags, string lpDeviceName, string lpTargetPath);
        [DllImport("kernel32.dll", EntryPoint = "QueryDosDevice")]
        internal static extern uint QueryDosDevice(string lpDeviceName, System.Text.StringBuilder lpTargetPath, uint ucchMax);

        /// <summary>
        /// These are the documented Win32 flag values, which can be combined bitwise. This class
        /// uses only DDD_REMOVE_DEFINITION.
        /// </summary>
        internal const uint DDD_RAW_TARGET_PATH = 1;
        internal const uint DDD_REMOVE_DEFINITION = 2;
        internal const uint DDD_EXACT_MATCH_ON_REMOVE = 4;
        internal const uint DDD_NO_BROADCAST_SYSTEM = 8;
        #endregion volume utils

        /// <summary>
        /// QueryDosDevice returns targets that start with this prefix for drives mapped to a
        /// folder. DriveIsMappedTo strips these four characters.
        /// </summary>
        private const string MAPPED_FOLDER_INDICATOR = "\\??\\";  //Used to identify a drive as being a substituted/mapped drive

        /// <summary>
        /// These are kept for callers; the static methods here do not read or set them.
        /// </summary>
        internal string CurrentDrive = "";     //Placeholder of currently based drive
        internal string CurrentMapFolder = ""; //Placeholder of currently mapped folder

        //~/availableDrives contains a list of all drives currently NOT used on the machine.
        // Method BuildDriveList builds this list
        internal List<string> availableDrives;
        /// <summary>
        /// This method maps a folder to a drive letter just like the Subst command does.
        /// </summary>
        /// <param name="driveLetter">String - Letter of the drive followed by its colon, such as "X:"</param>
        /// <param name="folderName">String - Full path of the folder to be mapped to a drive letter</param>
        /// <returns>A message describing the result of the mapping</returns>
		internal static string MapFolderToDrive(string driveLetter, string folderName)
        {
            bool result;
            // With flags 0, folderName is passed as a normal path, not a raw target, and a new
            // definition is added.
            uint flags = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);
            //First step is to check to be sure the volume is not already mapped to anything
            QueryDosDevice(driveLetter, sb, 1024);

            // If the letter already maps to a folder, the call stops without changing it.
            if (sb.ToString().StartsWith(MAPPED_FOLDER_INDICATOR))
            {
                return "Volume is already mapped - map not changed";
            }
            //This actually defines the drive mapping
            result = DefineDosDevice(flags, driveLetter, folderName);

            //This section returns a more meaningful error message
            string errorText = new Win32Exception(Marshal.GetLastWin32Error()).ToString();
            // The message text comes from the last Win32 error. Everything up to and including the
            // first colon of Win32Exception.ToString is cut off, leaving only the message.
            errorText = errorText.Substring(errorText.IndexOf(":") + 1);
            return errorText;
        }

        /// <summary>
        ///This method clears a drive letter mapping.  
        ///<remarks> As of this version you must know WHAT the original drive was mapped to.
        /// This method cannot automatically determine it unless you use the QueryDosDevice method first
        /// to get the original folder name.</remarks>
        /// </summary>
        /// <param name="driveLetter">String - Letter of drive to break</param>
        /// <param name="folderName">String - Full filespec for the drive being unmapped<remarks>Example: subst x: /d c:\Temp\TestDrive
        /// would end up being  UnmapFolderToDrive("X","C:\Temp\TestDrive" )
        /// </remarks></param>
        /// <returns>A message describing the result of the unmapping</returns>
		internal static string UnmapFolderFromDrive(string driveLetter, string folderName)
        {
            bool result;
            // DDD_REMOVE_DEFINITION removes the mapping. The method returns the last-error
            // message, trimmed the same way as in MapFolderToDrive.
            uint flags = DDD_REMOVE_DEFINITION;
            result = DefineDosDevice(flags, driveLetter, folderName);
            string errorText = new Win32Exception(Marshal.GetLastWin32Error()).ToString();
            errorText = errorText.Substring(errorText.IndexOf(":") + 1);
            return errorText;
        }


        /// <summary>
        ///This method tells if a drive is mapped.  Returns the filespec it is mapped to or a blank if it 
        ///is free
        /// </summary>
        /// <param name="driveLetter">String - Letter of drive to check</param>
        internal static string DriveIsMappedTo(string driveLetter)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(512);
            string ret = "";
            // QueryDosDevice returns 0 on failure, such as an unused letter, and the method then
            // returns an empty string.
            uint result = QueryDosDevice(driveLetter, sb, 512);
            if (result != 0 && sb.ToString().StartsWith(MAPPED_FOLDER_INDICATOR))  //If true then there is a drive letter mapping
            {
                // Removes the four-character prefix: "\??\C:\Temp" becomes "C:\Temp".
                ret = sb.ToString().Substring(4);
            }
            return ret;
        }

        /// <summary>
        /// Method populates availableDrives with a list of currently available volume letters
        /// <remarks>It should be noted these are volume letters, not directory mappings.  A mapped directory
        /// takes a volume letter 
        /// </remarks>
        /// </summary>
        internal void BuildDriveList()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);
            // The list is rebuilt from scratch on each call, so a drive removed since the last
            // call comes back as available.
            availableDrives = new List<string>(); //Rebuild drive list
            // Build a list of possible volumes, letters A-Z
            char x;
            // Starts with all 26 letters, then removes the ones in use.
            for (x = 'A'; x <= 'Z'; x++)
            {
                availableDrives.Add(x.ToString());
            }

            //Get the system specified drives.  This call returns lettered drives, removable volumes, scanners, readers, etc...

            DriveInfo[] Drives = System.IO.DriveInfo.GetDrives();
            foreach (DriveInfo s in Drives)
            {
                string sresult = DriveIsMappedTo(s.Name.Substring(0, 2)); //This function only recognizes mapped drives.
                // Name looks like "C:\", so Substring(0, 1) gives "C". With only C: and D:
                // present, the other 24 letters remain.
                availableDrives.Remove(s.Name.Substring(0, 1));

            }
        }
    }

}

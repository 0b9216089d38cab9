/*
 * Counts how many FL2 entries with mismatched hashes a download pass will copy, and how many bytes
 * they hold, from each entry's SyncStatus and the overwrite and merge settings. It then puts that
 * count into the download progress bar's Maximum, the log and the status form. Each counted entry
 * matches only the first rule in the else-if chain, so its size is added once.
 */
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    partial class Form1
    {
        void CountFilesToDownload()
        {
            int i = 0;
            long n = 0;
            FL2FilesToCopy = 0;
            newFL2FilesToCopy = 0;
            long bytesToCopy = 0;


            foreach (LocalFileListGen.CDocFileInfo DFI2 in FL2.DocFileInfo)
            {
                string sStatus = DFI2.SyncStatus;

                i = i + 1;
                n += DFI2.FileSize;

                // Entries whose hashes match are skipped, but they still count toward the i and n
                // totals above.
                if (DFI2.HashMatch == false)
                {
                    if (sStatus == "unique")
                        newFL2FilesToCopy++;
                    // Overwrite-all is tested first, so with it on every mismatched entry counts,
                    // whatever its status.
                    if (Settings.AppOverwriteAllLocal == true)
                    {
                        FL2FilesToCopy = FL2FilesToCopy + 1;
                        bytesToCopy += DFI2.FileSize;
                    }
                    else if (sStatus == "unique" | sStatus == "newer+1" | sStatus == "newest-D")
                    {
                        FL2FilesToCopy = FL2FilesToCopy + 1;
                        bytesToCopy += DFI2.FileSize;
                    }
                    else if (((Settings.AppMergeFiles == true) && ((sStatus == "merge-olderA") | (sStatus == "merge-newestB"))))
                    {
                        FL2FilesToCopy = FL2FilesToCopy + 1;
                        bytesToCopy += DFI2.FileSize;
                    }
                    else if (Settings.AppDoTimeOWMerge == true && sStatus == "merge-newestB")
                    {
                        FL2FilesToCopy = FL2FilesToCopy + 1;
                        bytesToCopy += DFI2.FileSize;
                    }
                }
            }

            // Invoke on the upload bar runs the delegate synchronously on the UI thread, where the
            // download bar's Maximum can be set.
            progressBarUL.Invoke(
                (MethodInvoker)delegate 
                    {
                        progressBarDL.Maximum = FL2FilesToCopy;
                        IsFileCountExceeded();
                    }
                );
            UpdateLogEvent("Counted " + FL2FilesToCopy + " files and folders to download out of " + i+ " possible.  (  " + bytesToCopy + " bytes out of " + n + " possible)");
            if (FL2FilesToCopy > 0)
                DidUpOrDownloadRenDel = true;
            StatForm.SetTotalFiles(FL2FilesToCopy, bytesToCopy);

        }
    }
}

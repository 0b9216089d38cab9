/*
 * Wraps one Microsoft Word automation session for the rest of the program, either attached to a
 * Word instance that is already running or to a new hidden one it starts itself. The constructors
 * connect at once, and the startedNewInstance flag recorded there later decides whether Merge
 * looks for the file among documents already open and whether Quit shuts Word down. The
 * document-level methods (open, compare, merge, save, property edits) act on the shared wordDoc
 * field, which one of the open, compare, merge or create methods must set first. The typing,
 * formatting and cursor methods act on Word's current Selection instead, so they follow whichever
 * document Word has active.
 */
using System;
using PelmeTro;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

namespace WordApplication
{
    public class SDWordApp
    {
        private bool startedNewInstance = false; //did I start MS Word as a new instance?
        public bool IsConnected = false; //did start successfully?

        /// <summary>
        /// Set by ConnectOrStartWord; every other method assumes it is non-null, so check
        /// IsConnected before calling them.
        /// </summary>
        Microsoft.Office.Interop.Word._Application wordApp;
        /// <summary>
        /// The current document, replaced by OpenDocument, CompareDocuments, Merge and
        /// CreateDocument; EnsureAuthor, AddComment and the save methods use whatever it last held.
        /// </summary>
        Microsoft.Office.Interop.Word._Document wordDoc;

        object missingValue = System.Reflection.Missing.Value;
        object endOfDocBookmark = @"\endofdoc"; /* \endofdoc is a predefined bookmark */
        
        public string SDAuthorName;
        public string SDCommentsToAppend;
        public string SDLastIgnoreUpdateName = null;

        /// <summary>
        /// Starts a new Word instance when none is running, the same as passing true.
        /// </summary>
        public SDWordApp()
        {
            ConnectOrStartWord(true);
        }

        public SDWordApp(bool startIfNotRunning)
        {
            ConnectOrStartWord(startIfNotRunning);
        }

        /// <summary>
        /// Tries to attach to a running Word first and only starts one on failure, so IsConnected
        /// tells whether wordApp is usable. A COMException with any other error code is caught and
        /// leaves both IsConnected and startedNewInstance unchanged. Exceptions other than
        /// COMException are not caught here.
        /// </summary>
        public void ConnectOrStartWord(bool startIfNotRunning)
        {
            try
            {
                //try to connect to a running instance of MS Word
                wordApp = System.Runtime.InteropServices.Marshal.GetActiveObject("Word.Application") as Microsoft.Office.Interop.Word.Application;
                startedNewInstance = false;
                // An attached instance is made visible because it is shared with the user, unlike
                // a started one.
                wordApp.Visible = true;
                IsConnected = true;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                if (ex.ErrorCode == -2147221021)
                {
                    //No running instance of MS Word was found
                    if (startIfNotRunning)
                    {
                        //if true then start a new instance of MS Word
                        wordApp = new Microsoft.Office.Interop.Word.ApplicationClass();
                        startedNewInstance = true;
                        wordApp.Visible = false; /* keep the new Word instance hidden - conversion works anyway. */
                        IsConnected = true;
                    }
                    else {
                        IsConnected = false;
                    }
                }
            }
        }

        public void OpenDocument(string path)
        {
            object fileName = path;
            object readOnly = false;
            object visible = true;
            object missing = System.Reflection.Missing.Value;
            // Only the file name, read-only flag and visibility are given; every other Open option
            // stays at Word's default through Missing.Value.
            wordDoc = wordApp.Documents.Open(ref fileName, ref missing, ref readOnly, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref visible, ref missing, ref missing, ref missing, ref missing);
            // Activating makes Word's Selection point into this document, which the Type and Move
            // methods rely on.
            wordDoc.Activate();
        }

        public void CompareDocuments(string originalPath, string revisedPath)
        {
            object fileName = originalPath;
            object saveChanges = false;
            object readOnly = false;
            object visible = true;
            object missing = System.Reflection.Missing.Value;
            // The original is opened so that Compare runs from it against the revised file.
            wordDoc = wordApp.Documents.Open(ref fileName, ref missing, ref readOnly, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref visible, ref missing, ref missing, ref missing, ref missing);
            wordDoc.Compare(revisedPath, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            // The original is closed without saving, but wordDoc still refers to it, so later
            // document calls need a fresh open or create first.
            wordDoc.Close(ref saveChanges, ref missing, ref missing);
        }

        /// <summary>
        /// This method merges a set of changes. It keeps open a single document until all the merges are done and then closes it.
        /// </summary>
        public void Merge(string mainPath, string revisionPath, bool showRevisions, WindowsFormsApplication1.Form1 mainForm)
        {
            object fileName = mainPath;
            bool alreadyOpen = false;
            object saveChanges = false;
            object readOnly = false;
            object visible = true;
            object detectFormatChanges = false;
            object mergeTarget = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetCurrent;
            object addToRecentFiles = false;
            object missing = System.Reflection.Missing.Value;

            // A Word instance this object started cannot hold the user's documents, so the search
            // is skipped and the file is always opened fresh.
            if (!startedNewInstance) { //Only do this if Word was already running and we connected to it.
                foreach(Microsoft.Office.Interop.Word.Document document in wordApp.Documents)
                {
                    // Matches on the full path ignoring case, so mainPath must be a full path in
                    // the form Word reports; a relative path never matches and the file is opened
                    // a second time.
                    if (document.FullName.ToLower() == mainPath.ToLower())
                    {
                        wordDoc = document;
                        alreadyOpen = true;
                        break;
                    }
                }
            }

            if (alreadyOpen)
            {
                wordDoc.ActiveWindow.Visible = true; //make the Word window visible (some documents are loaded hidden)
                wordDoc.ActiveWindow.Activate(); //focus the Word window (changes must be accepted with focus)
                // Declining stores the path in SDLastIgnoreUpdateName and leaves the document
                // untouched, with no merge and no property changes.
                if (mainForm.AskUserIfWordMerge(mainPath) == DialogResult.No)
                {
                    this.SDLastIgnoreUpdateName = mainPath;
                    return;
                }
            }

            if (!alreadyOpen)
            {
                wordDoc = wordApp.Documents.Open(ref fileName, ref missing, ref readOnly, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref visible, ref missing, ref missing, ref missing, ref missing);
            }
            // Merges revisionPath into the current document itself, without recording format
            // changes and without adding the file to Word's recent list.
            wordDoc.Merge(revisionPath, ref mergeTarget, ref detectFormatChanges, ref missing, ref addToRecentFiles);
            EnsureAuthor(SDAuthorName);
            AddComment(SDCommentsToAppend);
            AddComment(SDCommentsToAppend);
            wordDoc.ShowRevisions = showRevisions;
            // Only a document opened here is saved and closed; one the user already had open keeps
            // the merged changes unsaved in their window.
            if (!alreadyOpen)
            {
                wordDoc.Save();
                // The Save just above already wrote the file, so closing with saveChanges false
                // loses nothing.
                wordDoc.Close(ref saveChanges, ref missing, ref missing);
            }
        }

        /// <summary>
        /// Returns the full path of each document open in the connected Word instance, or an empty
        /// list when none are open.
        /// </summary>
        public List<string> ListOpenDocs()
        {
            List<string> paths = new List<string>();
            foreach (Microsoft.Office.Interop.Word.Document document in wordApp.Documents) {
                paths.Add(document.FullName); 
            }

            return paths;
        }

        public void CreateDocument() {
            object missing = System.Reflection.Missing.Value;
            wordDoc = wordApp.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            wordDoc.Activate();
        }

        /// <summary>
        /// Does nothing when attached to the user's Word, so their session is never closed. For a
        /// started instance it waits 556 ms (300 + 256), refreshes the screen, waits again, then
        /// quits with default save options.
        /// </summary>
        public void Quit() {
            if (startedNewInstance)
            {
                System.Threading.Thread.Sleep(300 + 256);
                wordApp.ScreenRefresh();
                System.Threading.Thread.Sleep(300 + 256);
                object missing = System.Reflection.Missing.Value;
                wordApp.Application.Quit(ref missing, ref missing, ref missing);
            }
        }

        /// <summary>
        /// Writes the Author property only when it is null or empty, so an existing author is kept.
        /// For example, Author "" with author "Kim" becomes "Kim", while "Lee" stays "Lee".
        /// </summary>
        public void EnsureAuthor(string author) {
            string propertyName = "Author";
            object propertyValue = GetDocumentProperty(wordDoc, propertyName);
            string currentValue = "";
            if (propertyValue != null)
            {
                currentValue = propertyValue.ToString();
            }
            if (string.IsNullOrEmpty(currentValue))
            {
                currentValue = author;
                SetDocumentProperty(wordDoc, propertyName, currentValue);
            }
        }

        /// <summary>
        /// Appends the text on a new line of the Comments property unless the property already
        /// contains it, so repeat calls add it once. For example, "A" plus "B" gives "A\r\nB", and
        /// an empty property gives "\r\nB". A null comment makes Contains throw.
        /// </summary>
        public void AddComment(string comment) {
            string propertyName = "Comments";
            object propertyValue = GetDocumentProperty(wordDoc, propertyName);
            string currentValue = "";
            if (propertyValue != null) {
                currentValue = propertyValue.ToString(); 
            }
            if (!currentValue.Contains(comment))
            {
                currentValue = currentValue + "\r\n" + comment;
                SetDocumentProperty(wordDoc, propertyName, currentValue);
            }
        }

        /// <summary>
        /// BuiltInDocumentProperties comes back as a late-bound COM object, so the named entry and
        /// its Value are reached through reflection instead of typed calls.
        /// </summary>
        private object GetDocumentProperty(Microsoft.Office.Interop.Word._Document document, string propertyName)
        {
            object properties = document.BuiltInDocumentProperties;
            object property = properties.GetType().InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, properties, new object[] { propertyName });
            return property.GetType().InvokeMember("Value", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, property, new object[] { });
        }

        /// <summary>
        /// Uses the same reflection lookup as GetDocumentProperty, but sets Value to the given
        /// string.
        /// </summary>
        private void SetDocumentProperty(Microsoft.Office.Interop.Word._Document document, string propertyName, string value)
        {
            object properties = document.BuiltInDocumentProperties;
            object property = properties.GetType().InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, properties, new object[] { propertyName });
            object result = property.GetType().InvokeMember("Value", System.Reflection.BindingFlags.SetProperty, (System.Reflection.Binder)null, property, new object[] { value });
        }

        /// <summary>
        /// Saves wordDoc under its current name and format.
        /// </summary>
        public void SaveDocument() {
            wordDoc.Save();
        }

        /// <summary>
        /// Writes wordDoc to path with Word's default format and options.
        /// </summary>
        public void SaveDocumentAs(string path)
        {
            object missing = System.Reflection.Missing.Value;
            object fileName = path;
            wordDoc.SaveAs(ref fileName, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
        }

        public void SaveDocumentAsHtml(string path)
        {
            object missing = System.Reflection.Missing.Value;
            object fileName = path;
            // Saves as HTML. After SaveAs, Word treats the document as the file at the new path.
            object fileFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatHTML;
            wordDoc.SaveAs(ref fileName, ref fileFormat, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
        }

        /// <summary>
        /// Inserts at the current Selection of the active document, which may differ from wordDoc.
        /// </summary>
        public void TypeText(string text)
        {
            wordApp.Selection.TypeText(text);
        }

        public void TypeNewParagraph() {
            wordApp.Selection.TypeParagraph();
        }

        /// <summary>
        /// Inserts count paragraph marks; zero or a negative count inserts nothing.
        /// </summary>
        public void TypeNewParagraph(int count)
        {
            for (int i = 0; i < count; i++) {
                wordApp.Selection.TypeParagraph();
            }
        }

        /// <summary>
        /// Matching is case-sensitive, and any string other than the four shown leaves the
        /// alignment unchanged.
        /// </summary>
        public void SetParagraphAlignment(string alignment) {
            switch(alignment)
            {
                case "Center":
                    wordApp.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    break;
                case "Left":
                    wordApp.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    break;
                case "Right":
                    wordApp.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
                    break;
                case "Justify":
                    wordApp.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphJustify;
                    break;
            }
        }

        /// <summary>
        /// Each style adds to the ones already set rather than replacing them, until ResetFontStyle
        /// clears all three. Unknown names change nothing.
        /// </summary>
        public void SetFontStyle(string style)
        {
            switch(style)
            {
                case "Bold":
                    wordApp.Selection.Font.Bold = 1;
                    break;
                case "Italic":
                    wordApp.Selection.Font.Italic = 1;
                    break;
                case "Underlined":
                    wordApp.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineSingle;
                    break;
            }
        }

        /// <summary>
        /// Turns off bold, italic and underline together for text typed from the Selection onward.
        /// </summary>
        public void ResetFontStyle() {
            wordApp.Selection.Font.Bold = 0;
            wordApp.Selection.Font.Italic = 0;
            wordApp.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
        }

        public void SetFontName(string fontName) {
            wordApp.Selection.Font.Name = fontName;
        }

        public void SetFontSize(int size) {
            wordApp.Selection.Font.Size = size;
        }

        public void InsertPageBreak() {
            object breakType = 7;
            wordApp.Selection.InsertBreak(ref breakType);
        }

        /// <summary>
        /// Jumps the Selection to the bookmark named bookmarkName; the returned range is not used.
        /// </summary>
        public void GoToBookmark(string bookmarkName)
        {
            object missing = System.Reflection.Missing.Value;
            object what = -1;
            object name = bookmarkName;
            Microsoft.Office.Interop.Word.Range range = wordApp.Selection.GoTo(ref what, ref missing, ref missing, ref name);
        }
        
        /// <summary>
        /// Using wdStory as the unit moves to the end of the whole main text, not just the current
        /// line.
        /// </summary>
        public void MoveToDocumentEnd() {
            object missing = System.Reflection.Missing.Value;
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
            wordApp.Selection.EndKey(ref unit, ref missing);
        }

        /// <summary>
        /// Same unit as MoveToDocumentEnd, but to the very start of the text.
        /// </summary>
        public void MoveToDocumentStart() {
            object missing = System.Reflection.Missing.Value;
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
            int moved = wordApp.Selection.HomeKey(ref unit, ref missing);
        }

        /// <summary>
        /// Moves the Selection to the first table in the document, then replaces whatever the
        /// Selection then covers with empty text. The line argument does not affect where it goes.
        /// </summary>
        public void ClearSelection(int line)
        {
            object missing = System.Reflection.Missing.Value;
            object what = Microsoft.Office.Interop.Word.WdGoToItem.wdGoToTable;
            object which = Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToFirst;
            object count = 1;
            Microsoft.Office.Interop.Word.Range range = wordApp.Selection.GoTo(ref what, ref which, ref count, ref missing);
            wordApp.Selection.Find.ClearFormatting();
            wordApp.Selection.Text = "";
        }

        /// <summary>
        /// Moves one table cell to the right, since the count is left at its default.
        /// </summary>
        public void MoveSelectionRight() {
            object missing = System.Reflection.Missing.Value;
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdCell;
            int moved = wordApp.Selection.MoveRight(ref unit, ref missing, ref missing);
        }

        /// <summary>
        /// Moves one table cell to the left.
        /// </summary>
        public void MoveSelectionLeft() {
            object missing = System.Reflection.Missing.Value;
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdCell;
            int moved = wordApp.Selection.MoveLeft(ref unit, ref missing, ref missing);
        }

        /// <summary>
        /// Moves down one line.
        /// </summary>
        public void MoveSelectionDown() {
            object missing = System.Reflection.Missing.Value;
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
            int moved = wordApp.Selection.MoveDown(ref unit, ref missing, ref missing);
        }

        /// <summary>
        /// Moves up one line.
        /// </summary>
        public void MoveSelectionUp() {
            object missing = System.Reflection.Missing.Value;
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
            int moved = wordApp.Selection.MoveUp(ref unit, ref missing, ref missing);
        }
    }
}

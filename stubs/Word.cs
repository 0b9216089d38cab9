// Stand-in for Microsoft.Office.Interop.Word (Microsoft Word over COM). Word is not installed here:
// creating it fails as COM does for a class that is not registered. Only the types and members that
// WordDocumentHelper calls.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdGoToDirection { wdGoToFirst }
    public enum WdGoToItem { wdGoToTable }
    public enum WdMergeTarget { wdMergeTargetCurrent }
    public enum WdParagraphAlignment { wdAlignParagraphLeft, wdAlignParagraphCenter, wdAlignParagraphRight, wdAlignParagraphJustify }
    public enum WdSaveFormat { wdFormatHTML }
    public enum WdUnderline { wdUnderlineNone, wdUnderlineSingle }
    public enum WdUnits { wdLine, wdStory, wdCell }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Selection Selection { get; }
        Application Application { get; }
        void ScreenRefresh();
        void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument);
    }

    public interface Application : _Application { }

    public class ApplicationClass : Application
    {
        public ApplicationClass() { throw new COMException("Class not registered", unchecked((int)0x80040154)); }
        public bool Visible { get; set; }
        public Documents Documents { get; }
        public Selection Selection { get; }
        public Application Application { get { return this; } }
        public void ScreenRefresh() { }
        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument) { }
    }

    public interface Documents : IEnumerable
    {
        Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
            ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
            ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible,
            ref object openAndRepair, ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform);
        Document Add(ref object template, ref object newTemplate, ref object documentType, ref object visible);
    }

    public interface _Document
    {
        string FullName { get; }
        Window ActiveWindow { get; }
        object BuiltInDocumentProperties { get; }
        bool ShowRevisions { get; set; }
        void Activate();
        void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument);
        void Compare(string name, ref object authorName, ref object compareTarget, ref object detectFormatChanges,
            ref object ignoreAllComparisonWarnings, ref object addToRecentFiles, ref object removePersonalInformation, ref object removeDateAndTime);
        void Merge(string fileName, ref object mergeTarget, ref object detectFormatChanges, ref object useFormattingFrom, ref object addToRecentFiles);
        void Save();
        void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
            ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended, ref object embedTrueTypeFonts,
            ref object saveNativePictureFormat, ref object saveFormsData, ref object saveAsAOCELetter, ref object encoding,
            ref object insertLineBreaks, ref object allowSubstitutions, ref object lineEnding, ref object addBiDiMarks);
    }

    public interface Document : _Document { }

    public interface Window
    {
        bool Visible { get; set; }
        void Activate();
    }

    public interface Range { }

    public interface Selection
    {
        string Text { get; set; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        Find Find { get; }
        void TypeText(string text);
        void TypeParagraph();
        void InsertBreak(ref object type);
        Range GoTo(ref object what, ref object which, ref object count, ref object name);
        int HomeKey(ref object unit, ref object extend);
        int EndKey(ref object unit, ref object extend);
        int MoveLeft(ref object unit, ref object count, ref object extend);
        int MoveRight(ref object unit, ref object count, ref object extend);
        int MoveUp(ref object unit, ref object count, ref object extend);
        int MoveDown(ref object unit, ref object count, ref object extend);
    }

    public interface Font
    {
        int Bold { get; set; }
        int Italic { get; set; }
        WdUnderline Underline { get; set; }
        string Name { get; set; }
        float Size { get; set; }
    }

    public interface ParagraphFormat { WdParagraphAlignment Alignment { get; set; } }

    public interface Find { void ClearFormatting(); }
}

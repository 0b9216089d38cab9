using System.Runtime.InteropServices;

namespace A
{
    /// <summary>
    /// No generated class interface; COM reaches this sink only through the interfaces it
    /// implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class KNC : HHC
    {
        public MBC windowSizeDelegate = null;
        public LBC mailMergeWizardStateChangeDelegate = null;
        public KBC mailMergeWizardSendToCustomDelegate = null;
        public JBC mailMergeDataSourceValidateDelegate = null;
        public IBC mailMergeDataSourceLoadDelegate = null;
        public HBC mailMergeBeforeRecordMergeDelegate = null;
        public GBC mailMergeBeforeMergeDelegate = null;
        public FBC mailMergeAfterRecordMergeDelegate = null;
        public EBC mailMergeAfterMergeDelegate = null;
        public DBC ePostageInsertDelegate = null;
        public CBC ePostagePropertyDialogDelegate = null;
        public BBC windowBeforeDoubleClickDelegate = null;
        public ABC windowBeforeRightClickDelegate = null;
        public ZAC windowSelectionChangeDelegate = null;
        public YAC windowDeactivateDelegate = null;
        public XAC windowActivateDelegate = null;
        public WAC newDocumentDelegate = null;
        public VAC documentBeforeSaveDelegate = null;
        public UAC documentBeforePrintDelegate = null;
        public TAC documentBeforeCloseDelegate = null;
        public SAC documentOpenDelegate = null;
        public RAC documentChangeDelegate = null;
        public QAC quitDelegate = null;
        public PAC startupDelegate = null;
        /// <summary>
        /// Holds the connection cookie for this sink, needed later to unadvise it.
        /// </summary>
        public int cookie = 0;
        /// <summary>
        /// All fields start empty, so until a delegate is assigned every incoming event is ignored.
        /// </summary>
        internal KNC() { cookie = 0; windowSizeDelegate = null; mailMergeWizardStateChangeDelegate = null; mailMergeWizardSendToCustomDelegate = null; mailMergeDataSourceValidateDelegate = null; mailMergeDataSourceLoadDelegate = null; mailMergeBeforeRecordMergeDelegate = null; mailMergeBeforeMergeDelegate = null; mailMergeAfterRecordMergeDelegate = null; mailMergeAfterMergeDelegate = null; ePostageInsertDelegate = null; ePostagePropertyDialogDelegate = null; windowBeforeDoubleClickDelegate = null; windowBeforeRightClickDelegate = null; windowSelectionChangeDelegate = null; windowDeactivateDelegate = null; windowActivateDelegate = null; newDocumentDelegate = null; documentBeforeSaveDelegate = null; documentBeforePrintDelegate = null; documentBeforeCloseDelegate = null; documentOpenDelegate = null; documentChangeDelegate = null; quitDelegate = null; startupDelegate = null; }
        public void WindowSize(MDC Doc, HTB Wn)
        {
            if (windowSizeDelegate != null) { windowSizeDelegate(Doc, Wn); return; }
        }
        public void MailMergeWizardStateChange(MDC param0, ref int param1, ref int param2, ref bool param3)
        {
            // ref parameters are passed straight through, so a handler's changes flow back to
            // Word.
            if (mailMergeWizardStateChangeDelegate != null) { mailMergeWizardStateChangeDelegate(param0, ref param1, ref param2, ref param3); return; }
        }
        public void MailMergeWizardSendToCustom(MDC param0)
        {
            if (mailMergeWizardSendToCustomDelegate != null) { mailMergeWizardSendToCustomDelegate(param0); return; }
        }
        public void MailMergeDataSourceValidate(MDC param0, ref bool param1)
        {
            if (mailMergeDataSourceValidateDelegate != null) { mailMergeDataSourceValidateDelegate(param0, ref param1); return; }
        }
        public void MailMergeDataSourceLoad(MDC param0)
        {
            if (mailMergeDataSourceLoadDelegate != null) { mailMergeDataSourceLoadDelegate(param0); return; }
        }
        public void MailMergeBeforeRecordMerge(MDC param0, ref bool param1)
        {
            if (mailMergeBeforeRecordMergeDelegate != null) { mailMergeBeforeRecordMergeDelegate(param0, ref param1); return; }
        }
        public void MailMergeBeforeMerge(MDC param0, int param1, int param2, ref bool param3)
        {
            if (mailMergeBeforeMergeDelegate != null) { mailMergeBeforeMergeDelegate(param0, param1, param2, ref param3); return; }
        }
        public void MailMergeAfterRecordMerge(MDC param0)
        {
            if (mailMergeAfterRecordMergeDelegate != null) { mailMergeAfterRecordMergeDelegate(param0); return; }
        }
        public void MailMergeAfterMerge(MDC param0, MDC param1)
        {
            if (mailMergeAfterMergeDelegate != null) { mailMergeAfterMergeDelegate(param0, param1); return; }
        }
        public void EPostageInsert(MDC param0)
        {
            if (ePostageInsertDelegate != null) { ePostageInsertDelegate(param0); return; }
        }
        public void EPostagePropertyDialog(MDC param0)
        {
            if (ePostagePropertyDialogDelegate != null) { ePostagePropertyDialogDelegate(param0); return; }
        }
        public void WindowBeforeDoubleClick(SWB param0, ref bool param1)
        {
            if (windowBeforeDoubleClickDelegate != null) { windowBeforeDoubleClickDelegate(param0, ref param1); return; }
        }
        public void WindowBeforeRightClick(SWB param0, ref bool param1)
        {
            if (windowBeforeRightClickDelegate != null) { windowBeforeRightClickDelegate(param0, ref param1); return; }
        }
        public void WindowSelectionChange(SWB param0)
        {
            if (windowSelectionChangeDelegate != null) { windowSelectionChangeDelegate(param0); return; }
        }
        public void WindowDeactivate(MDC Doc, HTB Wn)
        {
            if (windowDeactivateDelegate != null) { windowDeactivateDelegate(Doc, Wn); return; }
        }
        public void WindowActivate(MDC Doc, HTB Wn)
        {
            if (windowActivateDelegate != null) { windowActivateDelegate(Doc, Wn); return; }
        }
        public void NewDocument(MDC Doc)
        {
            if (newDocumentDelegate != null) { newDocumentDelegate(Doc); return; }
        }
        /// <summary>
        /// Setting Cancel in the handler is returned to Word through the ref parameter; with no
        /// handler both flags come back unchanged.
        /// </summary>
        public void DocumentBeforeSave(MDC Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            if (documentBeforeSaveDelegate != null) { documentBeforeSaveDelegate(Doc, ref SaveAsUI, ref Cancel); return; }
        }
        public void DocumentBeforePrint(MDC Doc, ref bool Cancel)
        {
            if (documentBeforePrintDelegate != null) { documentBeforePrintDelegate(Doc, ref Cancel); return; }
        }
        /// <summary>
        /// With no handler Cancel is left as Word supplied it, so closing proceeds.
        /// </summary>
        public void DocumentBeforeClose(MDC Doc, ref bool Cancel)
        {
            if (documentBeforeCloseDelegate != null) { documentBeforeCloseDelegate(Doc, ref Cancel); return; }
        }
        public void DocumentOpen(MDC Doc)
        {
            if (documentOpenDelegate != null) { documentOpenDelegate(Doc); return; }
        }
        public void DocumentChange()
        {
            if (documentChangeDelegate != null) { documentChangeDelegate(); return; }
        }
        public void Quit()
        {
            if (quitDelegate != null) { quitDelegate(); return; }
        }
        public void Startup()
        {
            if (startupDelegate != null) { startupDelegate(); return; }
        }
    }
}

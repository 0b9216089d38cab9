// Word types that the Office/Word interop pieces here name by their short names (the Word stand-in in stubs/ has them;
// stubs/Office.cs holds the other Office types that the declarations here name).
global using RCC = Microsoft.Office.Interop.Word.Application;
global using MDC = Microsoft.Office.Interop.Word.Document;
global using SWB = Microsoft.Office.Interop.Word.Selection;
global using HTB = Microsoft.Office.Interop.Word.Window;

// Word types that the Office/Word interop pieces here name by their short names (the Word stand-in in stubs/ has them),
// the Office base interface that many of them derive from, and the types that the declarations here use only in signatures.
global using RCC = Microsoft.Office.Interop.Word.Application;
global using MDC = Microsoft.Office.Interop.Word.Document;
global using SWB = Microsoft.Office.Interop.Word.Selection;
global using HTB = Microsoft.Office.Interop.Word.Window;

namespace A
{
    // Office's base dispatch interface (Application, Creator); the interfaces that derive from it redeclare both.
    public interface HUC { }

    // Used only in member signatures of the interfaces and coclasses here; nothing calls those members.
    public interface BLC { }
    public interface UJC { }
    public interface VSB { }
    public interface TVC { }
    public interface UYC { }
    public interface ZKC { }
    public interface TID { }
    public interface GHD { }
    public interface VGC { }
    public interface ZID { }
    public interface GZC { }
    public enum BMB { }
    public enum JWC { }
    public enum QHC { }
    public enum XID { }
    public enum CZC { A }
    // Interfaces of the coclasses UQC, YLD and YMD.
    public interface TQC { }
    public interface VQC { }
    public interface EKD { }
    public interface ZLD { }
    public interface QKD { }
    public interface ZMD { }
}

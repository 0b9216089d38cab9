// Stand-in for Office interop types (Microsoft.Office.Core and Word) that the COM declarations in
// src/A/ name by their short names: empty interfaces and enums, since nothing calls
// their members.
namespace A
{
    // Office's base dispatch interface (Application, Creator); the interfaces that derive from it redeclare both.
    public interface HUC { }

    // Used only in member signatures of the interfaces and coclasses in src/A/; nothing calls those members.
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

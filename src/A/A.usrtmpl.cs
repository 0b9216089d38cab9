/*
 * Defines three small enums; GGD numbers its members in descending order.
 */
namespace A {
    using System.Runtime.InteropServices;
    
    
    public enum GEC {               
        A = 0,                
        B = 1,                
        C = 2,        
        D = 3,
    }
    
    /// <summary>
    /// GFC starts at 1, so default(GFC) is 0 and matches no named member.
    /// </summary>
    public enum GFC {               
        A = 1,                
        B = 2,                
        C = 3,        
    }
    
    [TypeLibType(((short)(16)))] public enum GGD {               
        A = 3,                
        B = 2,                
        C = 1,        
    }
}

/*
 * Declares an interface with a single int-returning method G that carries SpecialName metadata.
 */
namespace A {
    using System.Runtime.CompilerServices;
    
    
    public interface YJB {
        
        [SpecialName()]
        int G();
    }
}

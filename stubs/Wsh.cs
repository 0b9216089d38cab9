// Stand-in for IWshRuntimeLibrary (Windows Script Host shortcuts, COM). Save() writes a small text
// file at the shortcut's path holding the target and the arguments. Only the members the program calls.
namespace IWshRuntimeLibrary
{
    public class WshShellClass
    {
        public object CreateShortcut(string pathLink) { return new IWshShortcut { FullName = pathLink }; }
    }

    public class IWshShortcut
    {
        public string FullName, TargetPath, Arguments, Description, IconLocation;

        public void Save() { System.IO.File.WriteAllLines(FullName, new[] { TargetPath, Arguments }); }
    }
}

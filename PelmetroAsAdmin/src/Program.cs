/*
 * Starts pelmetro.exe from the current working directory with a fixed "/user:Administrator
 * /savecred" prefix followed by this program's own arguments, each quoted by QuoteArg. On OS major
 * version 6 or higher, it uses the shell "runas" verb to request elevation. Any error is printed
 * to the console rather than thrown.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Text;

namespace PelmetroAsAdmin
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string file = "pelmetro.exe"; /* file exe for elevation */
                string argument = "/user:Administrator /savecred"; /* argument */

                if (args.Length > 0)
                {
                    /* process the args */
                    for (int i = 0; i < args.Length; i++)
                    {
                        // Each argument is quoted individually so that one passed through
                        // containing spaces or quotes still reaches pelmetro as a single argument.
                        argument += " " + QuoteArg(args[i]);
                    }
                }

                /* try to find pelmetro.exe */
                if (!File.Exists(file))
                {
                    // The relative name is resolved against the current working directory, not
                    // this executable's folder; the outer catch prints this message.
                    throw new Exception("Pelmetro.exe not found. Run this util in the same folder as pelmetro");
                }

                /* prepare processing info */
                ProcessStartInfo process = new ProcessStartInfo();
                process.Arguments = argument;
                process.FileName = file;
                // The Verb property is only honoured through shell execution, so runas depends on
                // this setting.
                process.UseShellExecute = true;

                // Versions before major 6 start pelmetro without the runas verb.
                if (IsVistaOrBetter())
                {
                    process.Verb = "runas";
                }


                /* do the magic */
                try
                {
                    Process.Start(process);
                }
                catch(Win32Exception e)
                {
                    // Shell launch failures, such as a declined elevation prompt, are reported
                    // here without the "Error: " prefix.
                    Console.WriteLine(e.Message);
                }
            }
            catch(Exception e)
            {
                Console.Write("Error: " +  e.Message);
            }
        }


        /// <summary>
        /// check if vista or betterr
        /// </summary>
        static bool IsVistaOrBetter()
        {
            /* check for windows version */
            if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// quote one argument for the command line
        /// </summary>
        private static string QuoteArg(string arg)
        {
            // A non-empty argument with no space, tab or quote is passed unchanged; an empty one
            // becomes "".
            if (arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
            {
                return arg;
            }
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes are literal unless they precede a quote; then they are doubled, plus
                // one to escape it, so say "hi" becomes "say \"hi\"".
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: a b\ becomes
            // "a b\\".
            sb.Append('\\', backslashes * 2).Append('"');
            return sb.ToString();
        }
    }
}

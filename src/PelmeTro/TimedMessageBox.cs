using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace PelmeTro
{
    /// <summary>
    /// The TimedMessageBox allows a message box to be disaplyed but if the user does not respond to this message box
    /// within a time period specified the TimedMessageBox will close it and return the value DialogResult.None.
    /// </summary>
    public class TimedMessageBox
    {
        /// <summary>
        /// Represents the system timer
        /// </summary>
        private System.Threading.Timer _MyTestTimer;

        /// <summary>
        /// Stores the caption of the message box
        /// </summary>
        private string _caption;

        /// <summary>
        /// Stores the result of the message box
        /// </summary>
        private DialogResult _result;

        /// <summary>
        /// Stores the result to return when the message box times out
        /// </summary>
        private DialogResult _timerResult;

        private const int WM_CLOSE = 0x0010;
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Constructs the TimedMessageBox object
        /// </summary>
        /// <param name="msg">The message to display in the message box</param>
        /// <param name="caption">The caption to give to the message box</param>
        /// <param name="timeout">The time to display this message box for</param>
        private TimedMessageBox(string msg, string caption, int timeout, MessageBoxButtons buttons = MessageBoxButtons.OK, DialogResult timerResult = DialogResult.None)
        {

            _caption = caption;
            _MyTestTimer = new System.Threading.Timer(_timerFunction, null, timeout, -1);
            _timerResult = timerResult;
            _result = MessageBox.Show(msg, caption, buttons);
            // Stops the timer when the user answers first, so it cannot close a later box.
            _MyTestTimer.Dispose();
        }

        /// <summary>
        /// Shows the message box with the specified text, caption, and timeout.
        /// </summary>
        /// <param name="msg">The message to display in the message box</param>
        /// <param name="caption">The caption to give to the message box</param>
        /// <param name="timeout">The time to display this message box for</param>
        /// <returns>Either the user selected value of the return value from the timeout</returns>
        public static DialogResult Show(string msg, string caption, int timeout, MessageBoxButtons buttons = MessageBoxButtons.OK, DialogResult timerResult = DialogResult.None)
        {


            return new TimedMessageBox(msg, caption, timeout, buttons, timerResult)._result;
        }

        /// <summary>
        /// This is the callback method for the Timer that closes the message box
        /// </summary>
        /// <param name="state">This parameter is not used</param>
        private void _timerFunction(object state)
        {
            // close the message box...   
            IntPtr windowPtr = FindWindow("#32770", _caption);
            if (windowPtr != IntPtr.Zero)
            {
                SendMessage(windowPtr, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }

            _MyTestTimer.Dispose();

            // set the result value on timeout
            _result = _timerResult;
        }
    }
}

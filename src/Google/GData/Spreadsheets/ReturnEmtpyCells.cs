/*
 * A three-state choice: keep the server default, or force yes or no.
 */
using System.Windows.Forms;
using Google.GData.Spreadsheets;

namespace Google.GData.Spreadsheets
{
    public enum ReturnEmtpyCells
    {
        serverDefault,
        yes,
        no
    }
}

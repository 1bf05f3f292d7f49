/*
 * Starts the Windows Forms message loop with UpdateICD10 as the main window.
 */
using System;
using System.Windows.Forms;

namespace WPDataViewer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new UpdateICD10());
        }
    }
}

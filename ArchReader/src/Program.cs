/*
 * Starts the Windows Forms message loop on an STA thread, with WorkForm as the main window.
 */
using System;
using System.Windows.Forms;

namespace ArchReader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new WorkForm());
        }
    }
}

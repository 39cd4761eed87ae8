/*
 * Starts the test program and shows FrmTest as its main window until that window closes.
 */
using System;
using System.Windows.Forms;

namespace ImageProcessingTest
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FrmTest());
        }
    }
}

/*
 * Entry point: runs Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace SYN101_WIN
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}

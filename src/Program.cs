/*
 * Runs MainWindow's message loop on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace Velravan.Wallpapers
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainWindow());
        }
    }
}

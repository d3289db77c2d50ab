using System;
using System.Windows.Forms;

namespace GmadConvGUI
{
    static class Program
    {
        // The command-line arguments, read by frmFMAD when it loads.
        public static string[] Args;

        [STAThread]
        static void Main(string[] args)
        {
            Args = args;
            Application.Run(new frmFMAD());
        }
    }
}

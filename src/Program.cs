/*
 * Runs MainForm on the port named by the first argument, or on an empty name without one.
 */
using System;
using System.Windows.Forms;

namespace uSMS
{
    static class Program
    {
        public static Log uLog = new Log("uSMS.log");

        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new MainForm(args.Length > 0 ? args[0] : ""));
        }
    }
}

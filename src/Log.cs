using System;
using System.IO;

namespace uSMS
{
    class Log
    {
        string file;

        public Log(string file)
        {
            this.file = file;
        }
        public void outLog(string text)
        {
            outLog(text, 1);
        }
        // One line "time level text" per call; CSMS calls it from the UI and the port's thread.
        public void outLog(string text, int level)
        {
            lock (this)
            {
                File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + text + Environment.NewLine);
            }
        }
    }
}

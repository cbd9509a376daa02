/*
 * Writes text lines to a log file; when no file was opened, every later call returns without doing
 * anything.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace SYN101_WIN
{
    /// <summary>
    /// Just Log Function
    /// </summary>
    public class MyLog
    {
        private StreamWriter fout;

        public MyLog()
        {}
        public MyLog(string x)
         {
            try
            {
                 // FileMode.Create overwrites any existing log of the same name, so each run
                 // starts empty.
                 fout= new StreamWriter(new FileStream(x+".log",FileMode.Create, FileAccess.Write));
            }

            catch (Exception e)
            {
                MessageBox.Show("File Opening Error: Can Not Open" + x + ".log");
            }
            message("Log File for " + x);
         }

        public void close()
        {
            if (fout == null)
                return;
            fout.Close();
        }

        public void message(string x)
        {
            if (fout == null)
                return;
            fout.WriteLine(x);
            // Flushing after every line keeps the file current even if close() is never reached.
            fout.Flush();
        }

    }
}

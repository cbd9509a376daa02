/*
 * Writes lines to a file named after the given text plus ".log", flushing after each one. If the
 * file cannot be opened, the user is told and every later call does nothing; the same happens with
 * the parameterless constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TALRELIO
{
    public class MyLog
    {
        private StreamWriter fout;   // Logger output file stream

		public MyLog()
		{
		}

		public MyLog (string x)
		{
            try
            {
                // FileMode.Create overwrites any earlier log of the same name.
                fout = new StreamWriter(new FileStream(x + ".log", FileMode.Create, FileAccess.Write));
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("File Opening Error: Can Not Open" + x + ".log");
            }
			message ("Log File for " + x);
		}

		// close logger output file stream
		public void close()
		{
			if (fout == null)
				return;
			fout.Close();
		}
		
		// message logging utility
		public void message (string x)
		{
            if (fout == null)
                return;
            fout.WriteLine(x);
            fout.Flush();
		}
	}
}

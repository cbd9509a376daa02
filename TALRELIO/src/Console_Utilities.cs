/*
 * Loads lists of command lines for numbered function keys from a text file and replays them
 * through the caller's Command delegate. ini_Fn lowercases each line, treats "[n]" as a header
 * that selects key n, skips blank lines and ';' lines, and stores the other lines as My_Event
 * entries in slot n-1. Fn_Click on the last slot reloads the remembered file; on any other slot it
 * sends each stored line to Command, which must be assigned first. Progress text and errors build
 * up in a buffer that Message hands back.
 */
namespace TALRELIO
{
    using System;
    using System.IO;

    /// <summary>
    /// Receives one stored command line, already lowercased by ini_Fn.
    /// </summary>
    public delegate void command_delegate(string x);

    public class Console_Utilities
    {
        public command_delegate Command;

        /// <summary>
        /// Number of key slots: 12 from the parameterless constructor, otherwise the caller's
        /// value.
        /// </summary>
        private int FN_NUMBER;
        private My_Fn[] Fn;
        private string CurrentUserFile;

        private string __Talk;
        public bool does_function_key_exist = false;

        public Console_Utilities()
        {
            FN_NUMBER = 12;
            ini();
        }

        public Console_Utilities(int i)
        {
            FN_NUMBER = i;
            ini();
        }

        private void ini()
        {
            Fn = new My_Fn[FN_NUMBER];
            Talk_Clear();
        }

        /// <summary>
        /// Returns all text gathered since the last read and empties the buffer, so each read shows
        /// only new output.
        /// </summary>
        public string Message
        {
            get
            {
                string dummy;
                dummy = __Talk;
                Talk_Clear();
                return dummy;
            }
        }

        private void Talk(string x)
        {
            __Talk = __Talk + x;
        }

        private void Talk_Clear()
        {
            __Talk = "";
        }

        public void ini_Fn()
        {
            ini_Fn(CurrentUserFile);
        }

        public void ini_Fn(string file)
        {
            int i, fn_index;
            string LINE, strIndex;
            fn_index = 0;

            CurrentUserFile = file;
            does_function_key_exist = false;

            // Every slot is replaced first, so a reload drops the old commands even if the file
            // then fails to open.
            for (i = 0; i < FN_NUMBER; i++)
                Fn[i] = new My_Fn();

            try
            {
                using (StreamReader fin = File.OpenText(file))
                {
                    while ((LINE = fin.ReadLine()) != null)
                    {
                        LINE = LINE.ToLower();
                        if (LINE.Length == 0)
                            continue;
                        switch (LINE[0])
                        {
                            case ';':
                                break;
                            case '[':
                                // The key number ends at the first ']', tab, space, CR or LF: "[3]
                                // x" gives "3". A header that does not convert stops the whole
                                // load through the catch below and keeps the keys read so far.
                                i = LINE.IndexOfAny("]\t \r\n".ToCharArray());
                                strIndex = LINE.Substring(1, i - 1);
                                fn_index = Convert.ToInt32(strIndex);
                                Talk("Fn[" + fn_index + "]\n");
                                // A negative key becomes 0, and the default branch then skips its
                                // lines.
                                if (fn_index < 0)
                                    fn_index = 0;
                                break;
                            default:
                                // Key n is stored in slot n-1; a line outside keys 1 to FN_NUMBER
                                // is skipped.
                                if (fn_index < 1 || fn_index > FN_NUMBER)
                                    break;
                                Fn[fn_index - 1].Add(new My_Event(LINE));
                                Talk(LINE + "\n");
                                break;
                        }
                    }
                    // Set only when the whole file has been read without an exception.
                    does_function_key_exist = true;
                }
            }
            catch (Exception e)
            {
                Talk(e.Message + "\n");
            }
        }

        /// <summary>
        /// i is a zero-based slot, so key n is slot n-1.
        /// </summary>
        public void Fn_Click(int i)
        {
            if (i == (FN_NUMBER-1))   // Last Function Shall Reload The File
                ini_Fn();
            else
            {
                foreach (My_Event E in Fn[i])
                {
                    Event_Interpreter(E.s);
                }
            }
        }

        public void Event_Interpreter(string s)
        {
            Command(s);
        }
	}
}

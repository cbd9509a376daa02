/*
 * Holds one command string s and a number u that defaults to 0. ini resets an instance in place;
 * Console_Utilities reads only s.
 */
namespace TALRELIO
{
    public class My_Event
    {
        public string s;
        public ulong u;

        public My_Event()
        {
            s = "";
            u = 0;
        }

        public My_Event(string x)
        {
            ini(x);
        }
        public void ini(string x)
        {
            s = x;
            u = 0;
        }

        public My_Event(string x, ulong y)
        {
            ini(x, y);
        }
        public void ini(string x, ulong y)
        {
            s = x;
            u = y;
        }
    }
}

using System;
using TALRELIO;
using TALRELIO.SYN_API;

/// <summary>
/// Example of the library calls the window doesn't make:
/// Example.exe KEY_FILE KEY_NUMBER (1-based) presses that function key on the first unit,
/// before and after a USB reconnect, then shows the unit's API info.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        SYN_Group_API ug = new SYN_Group_API();
        for (ushort i = 0; i < ug.number; i++)
            Console.WriteLine("unit SN" + ug.sn_get(i));
        SYN_API syn = new SYN_API();
        syn.Initialize(ug.number == 0 ? (ushort)0 : ug.sn_get(0));

        Console_Utilities keys = new Console_Utilities();
        keys.Command = line => Console.WriteLine(line + " -> " + syn.parser(line + "\n"));
        keys.ini_Fn(args[0]);
        Console.Write(keys.Message);
        int key = Convert.ToInt32(args[1]) - 1;
        keys.Fn_Click(key);

        Module_Control_Compact_Common common = new Module_Control_Compact_Common();
        common.device = syn;
        common.USB_Reconnect(null, EventArgs.Empty);
        Console.WriteLine("reconnected: " + ((Device_Generic)syn).is_device_exist);
        keys.Fn_Click(key);

        common.PHY_API_Info(null, EventArgs.Empty);
        syn.Dispose();
        ug.Dispose();
    }
}

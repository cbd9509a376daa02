// Stand-in for the synthesizer units and their native USB core, which are not
// on these machines. The attached units are listed in the text file that the
// environment variable USB_UNITS names (see units.txt); each unit keeps its 256
// FPGA registers for the life of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using RALSANIX_USB;

public static unsafe class Module1
{
    /// <summary>
    /// The most units a group's list holds.
    /// </summary>
    private const Int32 MAX_UNITS = 16;

    private class Unit
    {
        public String key;
        public Byte[] sfr = new Byte[256];
        public String log_name;
        public StreamWriter log;

        public void message(String x)
        {
            if (log == null)
                return;
            log.WriteLine(x);
            log.Flush();
        }

        public void write(Byte address, Byte x)
        {
            sfr[address] = x;
            message("sfr " + address.ToString("X2") + " <- " + x.ToString("X2"));
        }
    }

    /// <summary>
    /// Every unit opened so far; a handle is its index plus 1.
    /// </summary>
    private static List<Unit> units = new List<Unit>();

    /// <summary>
    /// The units file: ';' starts a comment, "[serial]" starts a unit, then "key value" lines.
    /// </summary>
    private static List<KeyValuePair<UInt32, Dictionary<String, String>>> attached()
    {
        List<KeyValuePair<UInt32, Dictionary<String, String>>> list = new List<KeyValuePair<UInt32, Dictionary<String, String>>>();
        Dictionary<String, String> values = null;
        String file = Environment.GetEnvironmentVariable("USB_UNITS");
        if (file == null || !File.Exists(file))
            return list;
        foreach (String raw in File.ReadAllLines(file))
        {
            String line = raw.Trim();
            if (line.Length == 0 || line[0] == ';')
                continue;
            if (line[0] == '[')
            {
                values = new Dictionary<String, String>();
                list.Add(new KeyValuePair<UInt32, Dictionary<String, String>>(Convert.ToUInt32(line.Trim('[', ']')), values));
            }
            else if (values != null)
            {
                String[] kv = line.Split(new Char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                values[kv[0]] = kv.Length > 1 ? kv[1].Trim() : "";
            }
        }
        return list;
    }

    private static String value(Dictionary<String, String> values, String key)
    {
        String x;
        return values.TryGetValue(key, out x) ? x : "";
    }

    private static UInt32 number(Dictionary<String, String> values, String key)
    {
        String x = value(values, key);
        return x.Length == 0 ? 0 : Convert.ToUInt32(x);
    }

    private static void text(String x, SByte* y)
    {
        Int32 i;
        for (i = 0; i < x.Length && i < Module_Compact.TEXT_SIZE - 1; i++)
            y[i] = (SByte)x[i];
        y[i] = 0;
    }

    private static Unit unit(Int32 handle)
    {
        return handle > 0 && handle <= units.Count ? units[handle - 1] : null;
    }

    private static Unit unit(Module_Compact* m)
    {
        return m == null ? null : unit(m->unit);
    }

    /// <summary>
    /// Lists the attached units of product pid into the group.
    /// </summary>
    public static void bbc(USB_Group* g, UInt32 pid)
    {
        g->s = (USB_Dev*)@new((UInt32)(MAX_UNITS * sizeof(USB_Dev)));
        g->usb_count = 0;
        foreach (KeyValuePair<UInt32, Dictionary<String, String>> u in attached())
            if (number(u.Value, "product") == pid && g->usb_count < MAX_UNITS)
                g->s[g->usb_count++].dev_sn = u.Key;
    }

    /// <summary>
    /// Releases what bbc took; a null group is accepted.
    /// </summary>
    public static void bbd(USB_Group* g)
    {
        if (g == null)
            return;
        delete(g->s);
        g->s = null;
        g->usb_count = 0;
    }

    public static void ara(USB_Group* g, Int32 x)
    {
        delete(g);
    }

    public static void* @new(UInt32 size)
    {
        IntPtr p = Marshal.AllocHGlobal((Int32)size);
        for (UInt32 i = 0; i < size; i++)
            ((Byte*)p)[i] = 0;
        return (void*)p;
    }

    public static void delete(void* p)
    {
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void asq(Module_0* m, SByte* x)
    {
        text(new String(x), m->module_param.module_name);
    }

    /// <summary>
    /// Opens unit sn of product pid into m; false when it is not attached.
    /// </summary>
    public static Boolean module_open(Module_Compact* m, UInt32 pid, UInt32 sn)
    {
        foreach (KeyValuePair<UInt32, Dictionary<String, String>> u in attached())
        {
            Dictionary<String, String> v = u.Value;
            if (u.Key != sn || number(v, "product") != pid)
                continue;
            String key = pid + "/" + sn;
            Int32 handle = units.FindIndex(x => x.key == key) + 1;
            if (handle == 0)
            {
                units.Add(new Unit { key = key });
                handle = units.Count;
            }
            text(value(v, "device_name"), m->module_param.module_name);
            text(value(v, "device_alias"), m->device_alias);
            m->module_id = number(v, "device_cat");
            m->module_id_sub = number(v, "device_subcat");
            m->device_aux = number(v, "device_aux");
            text(value(v, "firmware_name"), m->firmware_name);
            text(value(v, "firmware_alias"), m->firmware_alias);
            m->firmware_cat = number(v, "firmware_cat");
            m->module_build = number(v, "firmware_version");
            m->module_build_sub = number(v, "firmware_subversion");
            m->firmware_aux = number(v, "firmware_aux");
            m->api_version = number(v, "api_version");
            m->api_subversion = number(v, "api_subversion");
            m->api_aux = number(v, "api_aux");
            text(value(v, "api_description"), m->api_description);
            m->api_date = (Byte)number(v, "api_date");
            m->api_month = (Byte)number(v, "api_month");
            m->api_year = (Byte)number(v, "api_year");
            m->core_api_version = number(v, "core_api_version");
            m->core_api_subversion = number(v, "core_api_subversion");
            m->core_api_aux = number(v, "core_api_aux");
            text(value(v, "core_api_description"), m->core_api_description);
            m->unit = m->parser_usb_cpu.unit = m->parser_epcs.unit = m->parser_fpga.unit = handle;
            return true;
        }
        return false;
    }

    public static void module_close(Module_Compact* m)
    {
        if (m != null)
            m->unit = m->parser_usb_cpu.unit = m->parser_epcs.unit = m->parser_fpga.unit = 0;
    }

    public static Byte sfr_get(Module_Compact* m, Byte address)
    {
        Unit u = unit(m);
        return u == null ? (Byte)0 : u.sfr[address];
    }

    public static void sfr_set(Module_Compact* m, Byte address, Byte x)
    {
        Unit u = unit(m);
        if (u != null)
            u.write(address, x);
    }

    /// <summary>
    /// Sends the open unit's log to name + ".log".
    /// </summary>
    public static void log_redirect(Module_Compact* m, String name)
    {
        Unit u = unit(m);
        if (u == null || u.log_name == name)
            return;
        if (u.log != null)
            u.log.Close();
        u.log = new StreamWriter(new FileStream(name + ".log", FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
        u.log_name = name;
    }

    /// <summary>
    /// USB controller parser: takes the lines whose first word is "usb".
    /// </summary>
    public static Int32 azv(Parser* p, SByte* x)
    {
        return parse(p, x, "usb");
    }

    /// <summary>
    /// EPCS parser: takes the lines whose first word is "epcs".
    /// </summary>
    public static Int32 azw(Parser* p, SByte* x)
    {
        return parse(p, x, "epcs");
    }

    /// <summary>
    /// FPGA parser: takes the lines whose first word is "fpga"; "fpga register value", both hex,
    /// writes that register.
    /// </summary>
    public static Int32 azx(Parser* p, SByte* x)
    {
        return parse(p, x, "fpga");
    }

    private static Int32 parse(Parser* p, SByte* x, String own)
    {
        Unit u = unit(p->unit);
        String line = new String(x).Trim();
        String[] words = line.Split(new Char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        Byte address, data;
        if (u == null || words.Length == 0 || words[0].ToLowerInvariant() != own)
            return 0;
        u.message(line);
        if (own == "fpga" && words.Length > 2
            && Byte.TryParse(words[1], NumberStyles.HexNumber, null, out address)
            && Byte.TryParse(words[2], NumberStyles.HexNumber, null, out data))
            u.write(address, data);
        return 1;
    }
}

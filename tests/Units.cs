using System.IO;
using System.Reflection;
using System.Windows.Forms;

// The units file is one environment variable for the whole process.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Units
{
    /// <summary>
    /// Writes a units file with these synthesizer units and points USB_UNITS at it. Each test
    /// takes serials of its own, since a unit's registers live as long as the process.
    /// </summary>
    public static void Attach(params uint[] serials)
    {
        string file = Path.GetFullPath("units_test.txt");
        string text = "; written by the tests\n";
        foreach (uint sn in serials)
            text += "[" + sn + "]\nproduct 6\ndevice_name SYN\napi_version 7\napi_description API " + sn + "\n";
        File.WriteAllText(file, text);
        System.Environment.SetEnvironmentVariable("USB_UNITS", file);
    }

    /// <summary>
    /// Reads a log that its writer still holds open.
    /// </summary>
    public static string Read(string file)
    {
        using (StreamReader r = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            return r.ReadToEnd();
    }

    public static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>
    /// Types text into a box of owner, then presses Enter (OnKeyDown) or leaves it (OnLeave).
    /// </summary>
    public static void Type(object owner, string box, string text, string how)
    {
        TextBox t = Field<TextBox>(owner, box);
        t.Text = text;
        Raise(t, how);
    }

    /// <summary>
    /// Raises an event of a control of a window that is not shown, with the Enter key's arguments.
    /// </summary>
    public static void Raise(Control c, string how)
    {
        c.GetType().GetMethod(how, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(c, new object[] { new KeyEventArgs(Keys.Return) });
    }
}

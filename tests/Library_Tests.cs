/*
 * Checks two helpers of the TALRELIO library. The first is the function-key file reader of
 * Console_Utilities, which sends the lines of a numbered section through its Command delegate. The
 * second is the number helpers of Module_Control_Common_Utilities.
 */
using System.Collections.Generic;
using System.IO;
using TALRELIO;
using Xunit;

public class Library_Tests
{
    [Fact]
    public void Function_keys_send_their_lines_and_the_last_key_reloads()
    {
        List<string> sent = new List<string>();
        Console_Utilities keys = new Console_Utilities();
        keys.Command = x => sent.Add(x);
        // Lines starting with ';' are skipped, and lines are sent in lower case; section [1]
        // answers key 0.
        File.WriteAllText("keys_test.txt", "; comment\n[1]\nFPGA 30 01\n; inside\nusb a\n[2]\nepcs b\n");
        keys.ini_Fn("keys_test.txt");
        Assert.True(keys.does_function_key_exist);
        Assert.Contains("Fn[2]", keys.Message);
        keys.Fn_Click(0);
        keys.Fn_Click(1);
        Assert.Equal(new[] { "fpga 30 01", "usb a", "epcs b" }, sent);

        File.WriteAllText("keys_test.txt", "[1]\nusb new\n");
        // Key 11 reloads the file, so its single rewritten section replaces both earlier ones.
        keys.Fn_Click(11);
        sent.Clear();
        keys.Fn_Click(0);
        keys.Fn_Click(1);
        Assert.Equal(new[] { "usb new" }, sent);

        Console_Utilities none = new Console_Utilities();
        none.ini_Fn("no_such_keys.txt");
        Assert.False(none.does_function_key_exist);
    }

    [Fact]
    public void Number_helpers()
    {
        Assert.Equal("1,234,567.89", Module_Control_Common_Utilities.FreqFormat(1234567.891));
        // Each Qualify helper returns true for an empty string and false for these well-formed
        // numbers.
        Assert.True(Module_Control_Common_Utilities.QualifyHexNumber(""));
        Assert.False(Module_Control_Common_Utilities.QualifyHexNumber("1F"));
        Assert.True(Module_Control_Common_Utilities.QualifyNumber(""));
        Assert.False(Module_Control_Common_Utilities.QualifyNumber("42"));
        Assert.True(Module_Control_Common_Utilities.QualifyDouble(""));
        Assert.False(Module_Control_Common_Utilities.QualifyDouble("25"));
    }
}

/*
 * Drives the main window of SYN101_WIN without showing it. Each test attaches two units, builds a
 * Form1, and types into its private boxes or raises its private events through Units. It then
 * checks the registers of the window's SYN_API and the GUI log. Log disposes the form before that
 * log is read.
 */
using SYN101_WIN;
using TALRELIO.SYN_API;
using Xunit;

public class Form1_Tests
{
    /// <summary>
    /// Attaches the serial and the next one, so the window has two units; the tests expect it to
    /// open on the first.
    /// </summary>
    static Form1 Window(uint sn)
    {
        Units.Attach(sn, sn + 1);
        return new Form1();
    }

    static string Log(Form1 form, uint sn)
    {
        form.Dispose();
        return Units.Read("SYN_SN" + sn + "_GUI.log");
    }

    [Fact]
    public void Opens_on_the_first_unit_at_2_GHz()
    {
        Form1 form = Window(301);
        SYN_API syn = Units.Field<SYN_API>(form, "syn");
        Assert.Equal(301u, syn.device_sn);
        // The two low bits of register 13 read 3 at the 2000 MHz start clock and 0 once the clock
        // is 1000 MHz.
        Assert.Equal(3, syn.fpga_sfr_get(13) & 3);
        Assert.Contains("Clock Frequency -> 2000 MHz", Log(form, 301));
    }

    [Fact]
    public void Clock_in_MHz_recomputes_both_channels()
    {
        Form1 form = Window(303);
        SYN_API syn = Units.Field<SYN_API>(form, "syn");
        Units.Type(Units.Field<Channel>(form, "cha"), "_tb_Frequency", "100", "OnLeave");
        Units.Type(form, "_tb_Clock", "1000", "OnKeyDown");
        // Leaving the box empty must keep 1000 MHz: the code checked below is 100/1000 of 2^32,
        // 429496729.6, truncated to 0x19999999.
        Units.Type(form, "_tb_Clock", "", "OnLeave");
        Assert.Equal(0, syn.fpga_sfr_get(13) & 3);
        Assert.Equal(0x19999999u, syn.frequency_code_cha);
        string log = Log(form, 303);
        Assert.Contains("Clock Frequency -> 1000 MHz", log);
        Assert.Contains("Channel A Frequency Code -> 19999999", log);
    }

    [Fact]
    public void Channel_A_frequency_reaches_the_unit()
    {
        Form1 form = Window(305);
        SYN_API syn = Units.Field<SYN_API>(form, "syn");
        Units.Type(Units.Field<Channel>(form, "cha"), "_tb_Frequency", "100", "OnKeyDown");
        // 100 MHz at the 2000 MHz start clock gives 2^32/20, 214748364.8, truncated to 0x0CCCCCCC
        // and stored low byte first in registers 0x1E to 0x21.
        Assert.Equal(new byte[] { 0xCC, 0xCC, 0xCC, 0x0C },
            new byte[] { syn.fpga_sfr_get(0x1E), syn.fpga_sfr_get(0x1F), syn.fpga_sfr_get(0x20), syn.fpga_sfr_get(0x21) });
        Assert.Contains("Channel A Frequency Code -> CCCCCCC", Log(form, 305));
    }

    [Fact]
    public void Empty_frequency_changes_nothing()
    {
        Form1 form = Window(307);
        Channel cha = Units.Field<Channel>(form, "cha");
        Units.Type(cha, "_tb_Frequency", "100", "OnKeyDown");
        Units.Type(cha, "_tb_Frequency", "", "OnKeyDown");
        Assert.Equal(0x0CCCCCCCu, Units.Field<SYN_API>(form, "syn").frequency_code_cha);
    }

    [Fact]
    public void Channel_B_phase_reaches_the_unit()
    {
        Form1 form = Window(309);
        SYN_API syn = Units.Field<SYN_API>(form, "syn");
        Units.Type(Units.Field<Channel>(form, "chb"), "_tb_Phase", "90", "OnLeave");
        Assert.Equal(0x00, syn.fpga_sfr_get(0x2C));
        // 90 degrees is a quarter of a 12-bit phase, 0x400: low byte 0x00 in 0x2C, upper bits 0x4
        // in 0x2D.
        Assert.Equal(0x04, syn.fpga_sfr_get(0x2D));
        Assert.Contains("Channel B Phase Code -> 400", Log(form, 309));
    }

    [Fact]
    public void SYNC_pulses_register_10()
    {
        Form1 form = Window(311);
        Units.Raise(Units.Field<System.Windows.Forms.Button>(form, "_SYNCI"), "OnClick");
        string log = Units.Read("SYN_SN311.log");
        // The device log must show register 10 written with 0x50 and later with 0xA0.
        Assert.True(log.IndexOf("sfr 0A <- 50") >= 0 && log.IndexOf("sfr 0A <- A0") > log.IndexOf("sfr 0A <- 50"));
        form.Dispose();
    }

    [Fact]
    public void Console_line_reaches_the_FPGA_parser()
    {
        Form1 form = Window(313);
        System.Windows.Forms.TextBox console = Units.Field<System.Windows.Forms.TextBox>(form, "_ConsoleHead");
        // A trailing CRLF submits the line, which clears the box.
        console.Text = "FPGA 30 5a\r\n";
        Assert.Equal("", console.Text);
        Assert.Equal(0x5A, Units.Field<SYN_API>(form, "syn").fpga_sfr_get(0x30));
        Assert.Contains("syn Command: FPGA 30 5a", Log(form, 313));
    }
}

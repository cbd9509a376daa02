/*
 * Tests SYN_API against units listed in the USB_UNITS file. Open attaches one serial and
 * initializes an API on it. Each test then writes properties or registers and reads the registers
 * back. Register values last per serial for the whole process, so each test uses serials of its
 * own.
 */
using System.IO;
using TALRELIO;
using TALRELIO.SYN_API;
using Xunit;

public class SYN_API_Tests
{
    static SYN_API Open(uint sn)
    {
        Units.Attach(sn);
        SYN_API syn = new SYN_API();
        syn.Initialize(sn);
        return syn;
    }

    [Fact]
    public void Initialize_runs_the_configuration_file_then_writes_the_start_values()
    {
        File.WriteAllText("SYN_SN201.ini", "fpga 30 5a\nfpga 1e 55\n");
        SYN_API syn = Open(201);
        Assert.True(((Device_Generic)syn).is_device_exist);
        Assert.Equal(0x5A, syn.fpga_sfr_get(0x30));
        // The ini file set register 0x1E, but it reads 0: the start values are written after the
        // file runs.
        Assert.Equal(0, syn.fpga_sfr_get(0x1E));
        Assert.Equal(0xA0, syn.fpga_sfr_get(10));
        Assert.Equal(7u, syn.api_version);
        Assert.Equal("API 201", syn.api_description);
        Assert.Equal("SYN", syn.device_name);
        // parser returns 1 for a command it knows and 0 for anything else.
        Assert.Equal(1, syn.parser("USB status\r\n"));
        Assert.Equal(0, syn.parser("nothing\n"));
        syn.frequency_code_cha = 0x12345678;
        Assert.Contains("sfr 21 <- 12", Units.Read("SYN_SN201.log"));
        syn.Dispose();
    }

    [Fact]
    public void Register_rules()
    {
        SYN_API syn = Open(202);
        syn.frequency_code_cha = 0x12345678;
        syn.frequency_code_chb = 0x9ABCDEF0;
        // Frequency codes go low byte first into four registers, from 0x1E for channel A and from
        // 40 (0x28) for channel B.
        Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, Sfr(syn, 0x1E, 4));
        Assert.Equal(new byte[] { 0xF0, 0xDE, 0xBC, 0x9A }, Sfr(syn, 40, 4));

        // 12 bits of a phase: low byte, then the next four bits.
        syn.phase_code_cha = 0xABCDE;
        syn.phase_code_chb = 0x321;
        // 0xABCDE keeps only its low 12 bits, 0xCDE, split into 0xDE and then 0x0C.
        Assert.Equal(new byte[] { 0xDE, 0x0C }, Sfr(syn, 0x22, 2));
        Assert.Equal(new byte[] { 0x21, 0x03 }, Sfr(syn, 0x2C, 2));

        // A reset pulse and a new B frequency write the phases again.
        syn.fpga_sfr_set(0x22, 0);
        syn.fpga_sfr_set(0x2C, 0);
        syn.reset = true;
        Assert.Equal(0xDE, syn.fpga_sfr_get(0x22));
        Assert.Equal(0x21, syn.fpga_sfr_get(0x2C));
        // The pulse also leaves the two low bits of register 10 set.
        Assert.Equal(3, syn.fpga_sfr_get(10) & 3);
        syn.fpga_sfr_set(0x2C, 0);
        syn.frequency_code_chb = 1;
        Assert.Equal(0x21, syn.fpga_sfr_get(0x2C));

        // Register 13's clock bits: set above 1.6 GHz, cleared at it; the rest kept.
        syn.fpga_sfr_set(13, 0xF0);
        syn.ClockFrequency = 2.0e9;
        Assert.Equal(0xF3, syn.fpga_sfr_get(13));
        syn.ClockFrequency = 1.6e9;
        Assert.Equal(0xF0, syn.fpga_sfr_get(13));
    }

    /// <summary>
    /// Reads n registers from first upward; the byte cast wraps past 0xFF.
    /// </summary>
    static byte[] Sfr(SYN_API syn, byte first, int n)
    {
        byte[] x = new byte[n];
        for (int i = 0; i < n; i++)
            x[i] = syn.fpga_sfr_get((byte)(first + i));
        return x;
    }

    [Fact]
    public void Reconnect_follows_the_units_file()
    {
        SYN_API syn = Open(203);
        Module_Control_Compact_Common common = new Module_Control_Compact_Common();
        common.device = syn;
        syn.fpga_sfr_set(0x30, 9);

        Units.Attach(204);
        // With only 204 listed, reconnecting drops the device, and its registers then read 0.
        common.USB_Reconnect(null, null);
        Assert.False(((Device_Generic)syn).is_device_exist);
        Assert.Equal(0, syn.fpga_sfr_get(0x30));
        syn.fpga_sfr_set(0x30, 1);

        // Once 203 is listed again, register 0x30 reads 9, so the write of 1 made while the unit
        // was absent was not kept.
        Units.Attach(203);
        common.USB_Reconnect(null, null);
        Assert.True(((Device_Generic)syn).is_device_exist);
        Assert.Equal(9, syn.fpga_sfr_get(0x30));
    }

    [Fact]
    public void Group_lists_the_attached_units()
    {
        Units.Attach(205, 206);
        using (SYN_Group_API ug = new SYN_Group_API())
        {
            Assert.Equal(2, ug.number);
            Assert.Equal(205, ug.sn_get(0));
            Assert.Equal(206, ug.sn_get(1));
        }
        Units.Attach();
        using (SYN_Group_API ug = new SYN_Group_API())
        {
            Assert.Equal(0, ug.number);
            // An index with no unit reads 0.
            Assert.Equal(0, ug.sn_get(0));
        }
    }
}

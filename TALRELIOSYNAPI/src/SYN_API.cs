/*
 * Drives a signal-generator device through byte registers that the Device_Generic base exposes as
 * fpga_sfr_get/fpga_sfr_set. SYN_API caches each frequency and phase code it writes, then latches
 * it with a series of strobe pulses. Control bits live in registers 10, 11 and 13 and are changed
 * by read-modify-write, so other bits in the same byte are kept. Initialize must run first: it
 * sets up the base device, runs module_ini, then ini_default_value, which puts the registers into
 * a known zero state. SYN_Group_API only sets up its base with 6 and follows the same dispose
 * pattern.
 */
namespace TALRELIO.SYN_API
{
    using TALRELIO;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    public class SYN_Group_API : Device_Generic_Group
    {
        private void SYN_Group_finalize()
        {
        }

        public SYN_Group_API()
        {
            // The flag records whether base.ini returned normally. If ini throws, the finally
            // block disposes the half-built object and the exception still reaches the caller.
            bool loadSucceed = false;
            try
            {
                base.ini(6);
                loadSucceed = true;
            }
            finally
            {
                if (!loadSucceed)
                {
                    this.Dispose(true);
                }
            }
        }

        private void SYN_Group_destruct()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool fDisposing)
        {
            // In both branches try/finally makes sure base.Dispose runs even if the local cleanup
            // throws. true means an explicit Dispose and false means the finalizer path.
            if (fDisposing)
            {
                try
                {
                    this.SYN_Group_destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.SYN_Group_finalize();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    public class SYN_API : Device_Generic
    {
        /// <summary>
        /// Default clock value in Hz. The ClockFrequency setter overwrites it.
        /// </summary>
        private double __Clock = 150000000.0;
        private bool __is_device_exist;
        private uint _FREQUENCY_CODE_A;
        private uint _FREQUENCY_CODE_B;
        private uint _PHASE_CODE_A;
        private uint _PHASE_CODE_B;
        private uint _PHASE_OFFSET_CODE;
        private uint _pina;
        private uint _pinb;
        private uint _vina;
        private uint _vinb;
        private uint my_series_number;

        /// <summary>
        /// Passes ini_file_name to Module1.delete and clears the existence flag. It runs only on
        /// the explicit-dispose path.
        /// </summary>
        private unsafe void SYN_device_destruct()
        {
            Module1.delete(this.ini_file_name);
            this.__is_device_exist = false;
        }

        public bool is_device_exist
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.__is_device_exist;
            }
        }

        private void SYN_device_finalize()
        {
        }

        /// <summary>
        /// The order matters: base.device_ini with 6 and the serial number must come before any
        /// register access. ini_default_value then writes to the registers, and log redirection
        /// happens last.
        /// </summary>
        public void Initialize(uint series_number)
        {
            this.my_series_number = series_number;
            base.device_ini(6, series_number);
            this.module_ini();
            this.ini_default_value();
            base.log_redirected_by_sn();
        }

        public double ClockFrequency
        {
            set
            {
                // Register 13 bits 0–1 are both set for clocks above 1.6e9 Hz and cleared
                // otherwise. For example, 2.0e9 ORs in 3, and 150e6 ANDs with 0xfc. The other six
                // bits are kept.
                byte lastData = base.fpga_sfr_get(13);
                this.__Clock = value;
                if (value > 1600000000.0)
                {
                    lastData = (byte)(lastData | 3);
                }
                else
                {
                    lastData = (byte)(lastData & 0xfc);
                }
                base.fpga_sfr_set(13, lastData);
            }
        }

        internal void ini_default_value()
        {
            // Clears the bypass bits in register 10 and writes zero to both frequency and phase
            // codes, which also fills the caches. It then drives synci true and then false, and
            // pulses reset. The reset setter re-sends the zeroed phase codes.
            this.SetBypassBits(false);
            this.frequency_code_cha = 0;
            this.frequency_code_chb = 0;
            this.phase_code_cha = 0;
            this.phase_code_chb = 0;
            this.synci(true);
            this.synci(false);
            this.reset = true;
            this.reset = false;
        }

        private uint phase_offset_code
        {
            get
            {
                return this._PHASE_OFFSET_CODE;
            }
            set
            {
                double dummy = value;
                uint den = 0x40000000;
                dummy /= den;
                dummy = 0.0;
                this._PHASE_OFFSET_CODE = (uint) dummy;
            }
        }

        public bool reset
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Both cached phase codes are saved before the reset bits change, then written
                // again through the phase setters. This re-sends each channel's phase and its five
                // strobes after reset_hw.
                uint temp = this.phase_code_cha;
                uint temp2 = this.phase_code_chb;
                this.reset_hw(value);
                this.phase_code_cha = temp;
                this.phase_code_chb = temp2;
            }
        }

        public bool Sync
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Forwards to synci, which rewrites the upper nibble of register 10.
                this.synci(value);
            }
        }

        public uint frequency_code_cha
        {
            get
            {
                return this._FREQUENCY_CODE_A;
            }
            set
            {
                // The hardware write and its strobes happen before the cache is updated, so an
                // exception during the write leaves the previous cached value.
                this.vina_set(value);
                this._FREQUENCY_CODE_A = value;
            }
        }

        public uint frequency_code_chb
        {
            get
            {
                return this._FREQUENCY_CODE_B;
            }
            set
            {
                // The channel-B phase is saved before phase_offset_code changes. It is reapplied
                // after the new frequency is written, so pinb is written again with the saved
                // phase plus the offset now stored.
                uint previous_code = this.phase_code_chb;
                this.phase_offset_code = value;
                this.vinb_set(value);
                this._FREQUENCY_CODE_B = value;
                this.phase_code_chb = previous_code;
            }
        }

        public uint phase_code_cha
        {
            get
            {
                return this._PHASE_CODE_A;
            }
            set
            {
                this.pina_set(value);
                this._PHASE_CODE_A = value;
            }
        }

        public uint phase_code_chb
        {
            get
            {
                return this._PHASE_CODE_B;
            }
            set
            {
                // The hardware value is the requested phase plus phase_offset_code, but the cache
                // keeps only the requested value. That is why phase_code_chb can be read back and
                // passed in again without adding the offset twice.
                this.pinb_set(value + this.phase_offset_code);
                this._PHASE_CODE_B = value;
            }
        }

        internal bool strobe_a_sel
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Register 11 bit 2 (mask 4 to set, 0xfb to clear). The sibling selectors use bit
                // 4 (strobe_b_sel), bit 3 (sync_a_sel) and bit 5 (sync_b_sel). strobe itself uses
                // bits 0–1 of the same register.
                byte lastData = base.fpga_sfr_get(11);
                if (value)
                {
                    lastData = (byte)(lastData | 4);
                }
                else
                {
                    lastData = (byte)(lastData & 0xfb);
                }
                base.fpga_sfr_set(11, lastData);
            }
        }

        internal bool strobe_b_sel
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                byte lastData = base.fpga_sfr_get(11);
                if (value)
                {
                    lastData = (byte)(lastData | 0x10);
                }
                else
                {
                    lastData = (byte)(lastData & 0xef);
                }
                base.fpga_sfr_set(11, lastData);
            }
        }

        internal bool sync_a_sel
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                byte lastData = base.fpga_sfr_get(11);
                if (value)
                {
                    lastData = (byte)(lastData | 8);
                }
                else
                {
                    lastData = (byte)(lastData & 0xf7);
                }
                base.fpga_sfr_set(11, lastData);
            }
        }

        internal bool sync_b_sel
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                byte lastData = base.fpga_sfr_get(11);
                if (value)
                {
                    lastData = (byte)(lastData | 0x20);
                }
                else
                {
                    lastData = (byte)(lastData & 0xdf);
                }
                base.fpga_sfr_set(11, lastData);
            }
        }

        /// <summary>
        /// Writes the 32-bit code least significant byte first into registers 0x1e–0x21. For
        /// example, 0x12345678 puts 0x78 at 0x1e, 0x56 at 0x1f, 0x34 at 0x20 and 0x12 at 0x21. The
        /// unshifted value is cached in _vina for reset_strobe.
        /// </summary>
        internal void WriteVinA(uint x)
        {
            uint original = x;
            for (byte offset = 0; offset < 4; offset++)
            {
                byte chip_data = (byte)(x & 0xff);
                base.fpga_sfr_set((byte) (0x1e + offset), chip_data);
                x = x >> 8;
            }
            this._vina = original;
        }

        /// <summary>
        /// Only 12 bits reach the hardware: the low byte goes to 0x22 and the next 4 bits to 0x23.
        /// For example, 0xABC writes 0xBC and 0x0A, and 0x1ABC writes the same bytes. _pina still
        /// caches the full unmasked argument.
        /// </summary>
        internal void WritePinA(uint x)
        {
            uint original = x;
            byte chip_data = (byte)(x & 0xff);
            base.fpga_sfr_set(0x22, chip_data);
            x = x >> 8;
            chip_data = (byte)(x & 15);
            base.fpga_sfr_set(0x23, chip_data);
            this._pina = original;
        }

        internal void WriteVinB(uint x)
        {
            uint original = x;
            // The same byte order as WriteVinA, but into registers 40–43 (0x28–0x2b).
            for (byte offset = 0; offset < 4; offset++)
            {
                byte chip_data = (byte)(x & 0xff);
                base.fpga_sfr_set((byte) (40 + offset), chip_data);
                x = x >> 8;
            }
            this._vinb = original;
        }

        internal void WritePinB(uint x)
        {
            // The same 12-bit split as WritePinA, into 0x2c and 0x2d.
            uint original = x;
            byte chip_data = (byte)(x & 0xff);
            base.fpga_sfr_set(0x2c, chip_data);
            x = x >> 8;
            chip_data = (byte)(x & 15);
            base.fpga_sfr_set(0x2d, chip_data);
            this._pinb = original;
        }

        internal void reset_hw([MarshalAs(UnmanagedType.U1)] bool x)
        {
            // Register 10 bits 0–1 are set together for true and cleared together for false. Bits
            // 2–7 are kept.
            byte lastData = base.fpga_sfr_get(10);
            if (x)
            {
                lastData = (byte)(lastData | 3);
            }
            else
            {
                lastData = (byte)(lastData & 0xfc);
            }
            base.fpga_sfr_set(10, lastData);
        }

        internal void synci([MarshalAs(UnmanagedType.U1)] bool x)
        {
            byte lastData = base.fpga_sfr_get(10);
            // Keeps only the low nibble, so bits 0–3 (reset and bypass) survive and the upper
            // nibble is rewritten whole. true gives pattern 0x50 (bits 4 and 6), and false gives
            // 0xA0 (bits 5 and 7), so the two states are complementary.
            lastData = (byte)(lastData & 15);
            if (x)
            {
                lastData = (byte)(lastData | 80);
            }
            else
            {
                lastData = (byte)(lastData | 160);
            }
            base.fpga_sfr_set(10, lastData);
        }

        internal void SetBypassBits([MarshalAs(UnmanagedType.U1)] bool x)
        {
            // Bits 2–3 of register 10 (mask 12 to set, 0xf3 to clear).
            byte lastData = base.fpga_sfr_get(10);
            if (x)
            {
                lastData = (byte)(lastData | 12);
            }
            else
            {
                lastData = (byte)(lastData & 0xf3);
            }
            base.fpga_sfr_set(10, lastData);
        }

        internal void strobe([MarshalAs(UnmanagedType.U1)] bool x)
        {
            // Register 11 bits 0–1 are set or cleared together. A strobe pulse is one true call
            // followed by one false call.
            byte lastData = base.fpga_sfr_get(11);
            if (x)
            {
                lastData = (byte)(lastData | 3);
            }
            else
            {
                lastData = (byte)(lastData & 0xfc);
            }
            base.fpga_sfr_set(11, lastData);
        }

        internal void reset_strobe_sync()
        {
            // Pulses reset_hw high then low, then gives five strobe pulses, the same sequence as
            // strobe_x5, without rewriting any code registers.
            this.reset_hw(true);
            this.reset_hw(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
        }

        internal void reset_strobe()
        {
            // Takes the raw values cached by the Write methods, not the property caches. For
            // channel B this includes the phase offset. All four code registers are zeroed before
            // the reset pulse. The saved values are then written back and latched with five strobe
            // pulses.
            uint vina_temp = this._vina;
            uint vinb_temp = this._vinb;
            uint pina_temp = this._pina;
            uint pinb_temp = this._pinb;
            this.WriteVinA(0);
            this.WriteVinB(0);
            this.WritePinA(0);
            this.WritePinB(0);
            this.reset_hw(true);
            this.reset_hw(false);
            this.WriteVinA(vina_temp);
            this.WriteVinB(vinb_temp);
            this.WritePinA(pina_temp);
            this.WritePinB(pinb_temp);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
        }

        /// <summary>
        /// Five strobe pulses, the same count that every code write here ends with.
        /// </summary>
        internal void strobe_x5()
        {
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
        }

        internal void vina_set(uint x)
        {
            // The value is written to the registers first, and the strobes that follow it latch
            // it.
            this.WriteVinA(x);
            this.strobe_x5();
        }

        internal void vinb_set(uint x)
        {
            this.WriteVinB(x);
            this.strobe_x5();
        }

        internal void pina_set(uint x)
        {
            // Repeats the strobe_x5 sequence inline after writing the 12-bit phase.
            this.WritePinA(x);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
        }

        internal void pinb_set(uint x)
        {
            this.WritePinB(x);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
            this.strobe(true);
            this.strobe(false);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool fDisposing)
        {
            // Mirrors the group class: device cleanup on explicit dispose, the empty finalize hook
            // otherwise, and the base always disposed in finally.
            if (fDisposing)
            {
                try
                {
                    this.SYN_device_destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.SYN_device_finalize();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Runtime.InteropServices;
using RALSANIX_USB;

namespace TALRELIO
{
    /// <summary>
    /// Открытие устройства, его журнал, регистры FPGA и сведения о нём
    /// </summary>
    public partial class Device_Generic
    {
        /// <summary>
        /// Код изделия, с которым устройство было открыто
        /// </summary>
        private UInt32 my_product_id;

        /// <summary>
        /// Opens unit series_number of product product_id and reads its values; ini_file_name
        /// becomes "&lt;module name&gt;_SN&lt;serial&gt;.ini".
        /// </summary>
        public unsafe void device_ini(UInt32 product_id, UInt32 series_number)
        {
            device = (Module_Compact*)Module1.@new((uint)sizeof(Module_Compact));
            my_product_id = product_id;
            my_series_number = series_number;
            __is_device_exist = Module1.module_open(device, product_id, series_number);

            api_version_set(device->api_version);
            api_subversion_set(device->api_subversion);
            api_aux_set(device->api_aux);
            API_DESCRIPTION = (SByte*)Module1.@new(Module_Compact.TEXT_SIZE);
            api_description_set(new String(device->api_description));
            api_date_set(device->api_date);
            api_month_set(device->api_month);
            api_year_set(device->api_year);

            CORE_API_VERSION = device->core_api_version;
            CORE_API_SUBVERSION = device->core_api_subversion;
            CORE_API_AUX = device->core_api_aux;
            CORE_API_DESCRIPTION = (SByte*)Module1.@new(Module_Compact.TEXT_SIZE);
            String2char(new String(device->core_api_description), CORE_API_DESCRIPTION);

            String file = sn_name() + ".ini";
            ini_file_name = (SByte*)Module1.@new((uint)file.Length + 1);
            String2char(file, ini_file_name);
        }

        /// <summary>
        /// Runs each line of the configuration file through the parsers; no file, nothing.
        /// </summary>
        public unsafe void module_ini()
        {
            String file = new String(ini_file_name);
            if (!File.Exists(file))
                return;
            foreach (String line in File.ReadAllLines(file))
                parser(line);
        }

        /// <summary>
        /// The unit's log goes to "&lt;module name&gt;_SN&lt;serial&gt;.log".
        /// </summary>
        public unsafe void log_redirected_by_sn()
        {
            Module1.log_redirect(device, sn_name());
        }

        private unsafe String sn_name()
        {
            return new String(module_name) + "_SN" + my_series_number;
        }

        public unsafe Byte fpga_sfr_get(Byte address)
        {
            return Module1.sfr_get(device, address);
        }

        public unsafe void fpga_sfr_set(Byte address, Byte x)
        {
            Module1.sfr_set(device, address, x);
        }

        /// <summary>
        /// Анализировать строку текста
        /// </summary>
        public unsafe Int32 parser(String x)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(x);
            try
            {
                return parser((SByte*)p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// Copies x into y as a null-terminated C string; y must have room for it.
        /// </summary>
        internal static unsafe void String2char(String x, SByte* y)
        {
            int i;
            for (i = 0; i < x.Length; i++)
                y[i] = (SByte)x[i];
            y[i] = 0;
        }

        /// <summary>
        /// Closes the unit and frees its record.
        /// </summary>
        public unsafe void device_destruct()
        {
            Module1.module_close(device);
            Module1.delete(API_DESCRIPTION);
            Module1.delete(CORE_API_DESCRIPTION);
            Module1.delete(device);
            device = null;
            API_DESCRIPTION = null;
            CORE_API_DESCRIPTION = null;
        }

        /// <summary>
        /// Closes and reopens the same unit; is_device_exist tells whether it was found again.
        /// </summary>
        public unsafe void USB_Reconnect()
        {
            Module1.module_close(device);
            __is_device_exist = Module1.module_open(device, my_product_id, my_series_number);
        }

        public unsafe String device_name
        {
            get { return new String(device->module_param.module_name); }
        }

        public unsafe String device_alias
        {
            get { return new String(device->device_alias); }
        }

        public UInt32 device_cat
        {
            get { return module_id; }
        }

        public UInt32 device_subcat
        {
            get { return module_id_sub; }
        }

        public unsafe UInt32 device_aux
        {
            get { return device->device_aux; }
        }

        public UInt32 device_sn
        {
            get { return my_series_number; }
        }

        public unsafe String firmware_name
        {
            get { return new String(device->firmware_name); }
        }

        public unsafe String firmware_alias
        {
            get { return new String(device->firmware_alias); }
        }

        public unsafe UInt32 firmware_cat
        {
            get { return device->firmware_cat; }
        }

        public UInt32 firmware_version
        {
            get { return module_build; }
        }

        public UInt32 firmware_subversion
        {
            get { return module_build_sub; }
        }

        public unsafe UInt32 firmware_aux
        {
            get { return device->firmware_aux; }
        }
    }
}

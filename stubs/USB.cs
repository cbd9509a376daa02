// Stand-in for the native USB core's records: not the real driver, only the
// fields that TALRELIO's Device_Compact.cs and Device_Generic.cs use.
using System;

namespace RALSANIX_USB
{
    /// <summary>
    /// One attached unit in a group's list.
    /// </summary>
    public struct USB_Dev
    {
        public UInt32 dev_sn;
    }

    /// <summary>
    /// The attached units of one product: bbc fills it, bbd empties it.
    /// </summary>
    public unsafe struct USB_Group
    {
        public Int32 usb_count;
        public USB_Dev* s;
    }

    /// <summary>
    /// A parser of the open unit; unit is its handle, 0 when no unit is open.
    /// </summary>
    public struct Parser
    {
        public Int32 unit;
    }

    public unsafe struct Module_Param
    {
        public fixed SByte module_name[Module_Compact.TEXT_SIZE];
    }

    public struct Module_0
    {
        public Module_Param module_param;
    }

    /// <summary>
    /// The record of one unit, filled from the units file when it opens.
    /// </summary>
    public unsafe struct Module_Compact
    {
        public const Int32 TEXT_SIZE = 64;

        public Module_Param module_param;
        public Parser parser_usb_cpu, parser_epcs, parser_fpga;
        public Double version_app;
        public UInt32 version_asic, module_id, module_id_sub, module_build, module_build_sub;
        public UInt32 device_aux, firmware_cat, firmware_aux;
        public fixed SByte device_alias[TEXT_SIZE], firmware_name[TEXT_SIZE], firmware_alias[TEXT_SIZE];
        public UInt32 api_version, api_subversion, api_aux;
        public UInt32 core_api_version, core_api_subversion, core_api_aux;
        public fixed SByte api_description[TEXT_SIZE], core_api_description[TEXT_SIZE];
        public Byte api_date, api_month, api_year;
        public Int32 unit;
    }
}

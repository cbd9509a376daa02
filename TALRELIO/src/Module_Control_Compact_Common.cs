/*
 * Handlers with the EventHandler signature, for attaching to menu or button events. Three of them
 * copy identity fields from device into a modal dialog and show it; the fourth asks device to
 * reconnect over USB. device must be assigned before any handler runs, or it throws.
 */
namespace TALRELIO
{
    using System;


    using System.Windows.Forms;

    using TALRELIO;

    public class Module_Control_Compact_Common
    {
        public Device_Generic device;
        /// <summary>
        /// File name labels that stay "Unknown" until a caller sets them.
        /// </summary>
        public string FW_FILE = "Unknown";
        public string SW_FILE = "Unknown";

        public Module_Control_Compact_Common()
        {
        }

        public void PHY_API_Info(object sender, System.EventArgs e)
        {
            using (API_Info dlg = new API_Info())
            {
                dlg.Version = device.api_version;
                dlg.Subversion = device.api_subversion;
                dlg.AUX = device.api_aux;
                dlg.Description = device.api_description;

                // The dialog only displays values, so its result is ignored; using disposes the
                // form after it closes.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                }
            }
        }

        public void PHY_DeviceInfo(object sender, System.EventArgs e)
        {
            using (Device_Info dlg = new Device_Info())
            {
                dlg.Name = device.device_name;
                dlg.Alias = device.device_alias;
                dlg.Cat = device.device_cat;
                dlg.Subcat = device.device_subcat;
                dlg.Aux = device.device_aux;
                dlg.SN = device.device_sn;

                // Result ignored as in PHY_API_Info.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                }
            }
        }

        public void PHY_FirmwareInfo(object sender, System.EventArgs e)
        {
            using (Firmware_Info dlg = new Firmware_Info())
            {
                dlg.Name = device.firmware_name;
                dlg.Alias = device.firmware_alias;
                dlg.Cat = device.firmware_cat;
                dlg.Subversion = device.firmware_subversion;
                dlg.Aux = device.firmware_aux;
                dlg.Version = device.firmware_version;

                // Result ignored as in PHY_API_Info.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                }
            }
        }

        public void USB_Reconnect(object sender, System.EventArgs e)
        {
            // Forwards to the device object and adds no handling of its own.
            device.USB_Reconnect();
        }

    }
}

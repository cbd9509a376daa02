/*
 * Runs the main window for one SYN unit. The constructor picks the first attached unit from
 * SYN_Group_API, opens it through SYN_API, opens a log for that unit and embeds two Channel
 * controls that share the same SYN_API object. Input reaches the device along three paths. The
 * clock box goes through ClockFrequency, which pushes the clock to syn and both channels and has
 * them recompute their codes; each channel hands its frequency and phase codes back through
 * delegates that write syn and log; and the console box forwards typed lines to syn.parser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using TALRELIO.SYN_API;
using SYN101_WIN;
using SYN101_WIN.Properties;
using TALRELIO;
using System.IO;

namespace SYN101_WIN
{
    //Form1 for Main Program GUI and Control
   
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuStrip _MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem MenuFile;
        private System.Windows.Forms.ToolStripMenuItem MenuExit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.TabPage _TB_Debug;
        private System.Windows.Forms.TextBox _ConsoleHead;
        private System.Windows.Forms.TextBox _tb_Clock;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel _CHB;
        private System.Windows.Forms.Panel _CHA;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button _SYNCI;
        private System.Windows.Forms.CheckBox _STROBEA_SEL;
        private System.Windows.Forms.CheckBox _STROBEB_SEL;
        private System.Windows.Forms.CheckBox _SYNCA_SEL;
        private System.Windows.Forms.CheckBox _SYNCB_SEL;
        private System.Windows.Forms.ToolStripMenuItem actionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FW_Info;
        private System.Windows.Forms.ToolStripMenuItem _Device_Info;

        /// <summary>
        /// Holds the list of attached units; it is read only in the constructor to choose the
        /// serial number to open.
        /// </summary>
        private SYN_Group_API ug;
        /// <summary>
        /// The single device handle that this form, both channels and module_common all act on.
        /// </summary>
        private SYN_API syn;
        private Module_Control_Compact_Common module_common;
        /// <summary>
        /// Equals 2^32, one more than the largest value a UInt32 code can hold.
        /// </summary>
        private ulong FULL_FREQ_WORD = 0x100000000;
        /// <summary>
        /// Created in the constructor after syn is initialized, and closed in Dispose.
        /// </summary>
        private MyLog Log;
        /// <summary>
        /// Re-entry guard for the ClockFrequency setter; it is true only while that setter runs.
        /// </summary>
        private bool Freeze = false;
        /// <summary>
        /// Stays 0 when ug reports no units.
        /// </summary>
        private UInt16 SeriesNumber = 0;

        /// <summary>
        /// When true, the constructor shows a message box after each setup step.
        /// </summary>
        private bool Debug = false;

        /// <summary>
        /// Added into the _CHA and _CHB panels by the constructor.
        /// </summary>
        private Channel cha = new Channel();
        private Channel chb = new Channel();

        /// <summary>
        /// Release the resources.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The log is closed whatever the value of disposing; the designer components are
            // released only when disposing is true.
            Log.close();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and attaches most event handlers. The two PHY menu items get their
        /// handlers later in the constructor, once module_common exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._MenuStrip = new System.Windows.Forms.MenuStrip();
            this.MenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._TB_Debug = new System.Windows.Forms.TabPage();
            this._ConsoleHead = new System.Windows.Forms.TextBox();
            this._tb_Clock = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._CHB = new System.Windows.Forms.Panel();
            this._CHA = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._SYNCI = new System.Windows.Forms.Button();
            this._STROBEA_SEL = new System.Windows.Forms.CheckBox();
            this._STROBEB_SEL = new System.Windows.Forms.CheckBox();
            this._SYNCA_SEL = new System.Windows.Forms.CheckBox();
            this._SYNCB_SEL = new System.Windows.Forms.CheckBox();
            this.actionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FW_Info = new System.Windows.Forms.ToolStripMenuItem();
            this._Device_Info = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this._MenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(200, 200);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(575, 297);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // _MenuStrip
            // 
            this._MenuStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuFile,
            this.actionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this._MenuStrip.Location = new System.Drawing.Point(0, 0);
            this._MenuStrip.Name = "_MenuStrip";
            this._MenuStrip.Size = new System.Drawing.Size(575, 24);
            this._MenuStrip.TabIndex = 0;
            this._MenuStrip.Text = "menuStrip1";
            // 
            // MenuFile
            // 
            this.MenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.MenuExit});
            this.MenuFile.Name = "MenuFile";
            this.MenuFile.Size = new System.Drawing.Size(35, 20);
            this.MenuFile.Text = "&File";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // MenuExit
            // 
            this.MenuExit.Name = "MenuExit";
            this.MenuExit.Size = new System.Drawing.Size(152, 22);
            this.MenuExit.Text = "E&xit";
            this.MenuExit.Click += new System.EventHandler(this.MenuExit_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // _TB_Debug
            // 
            this._TB_Debug.Location = new System.Drawing.Point(4, 22);
            this._TB_Debug.Name = "_TB_Debug";
            this._TB_Debug.Padding = new System.Windows.Forms.Padding(3);
            this._TB_Debug.Size = new System.Drawing.Size(399, 468);
            this._TB_Debug.TabIndex = 5;
            this._TB_Debug.Text = "Debug";
            this._TB_Debug.UseVisualStyleBackColor = true;
            // 
            // _ConsoleHead
            // 
            this._ConsoleHead.AcceptsReturn = true;
            this._ConsoleHead.Location = new System.Drawing.Point(422, 0);
            this._ConsoleHead.Multiline = true;
            this._ConsoleHead.Name = "_ConsoleHead";
            this._ConsoleHead.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._ConsoleHead.Size = new System.Drawing.Size(153, 24);
            this._ConsoleHead.TabIndex = 2;
            this._ConsoleHead.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._ConsoleHead.TextChanged += new System.EventHandler(this.ConsoleHead_TextChanged);
            // 
            // _tb_Clock
            // 
            this._tb_Clock.Location = new System.Drawing.Point(47, 62);
            this._tb_Clock.Name = "_tb_Clock";
            this._tb_Clock.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._tb_Clock.Size = new System.Drawing.Size(54, 20);
            this._tb_Clock.TabIndex = 30;
            this._tb_Clock.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._tb_Clock.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tb_Clock_KeyDown);
            this._tb_Clock.Leave += new System.EventHandler(this.Clock_Changed);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Clock Frequency";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _CHB
            // 
            this._CHB.Dock = System.Windows.Forms.DockStyle.Right;
            this._CHB.Location = new System.Drawing.Point(365, 24);
            this._CHB.Name = "_CHB";
            this._CHB.Size = new System.Drawing.Size(210, 273);
            this._CHB.TabIndex = 31;
            // 
            // _CHA
            // 
            this._CHA.Dock = System.Windows.Forms.DockStyle.Right;
            this._CHA.Location = new System.Drawing.Point(155, 24);
            this._CHA.Name = "_CHA";
            this._CHA.Size = new System.Drawing.Size(210, 273);
            this._CHA.TabIndex = 32;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(98, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = " (MHz)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _SYNCI
            // 
            this._SYNCI.Location = new System.Drawing.Point(52, 99);
            this._SYNCI.Name = "_SYNCI";
            this._SYNCI.Size = new System.Drawing.Size(49, 21);
            this._SYNCI.TabIndex = 33;
            this._SYNCI.Text = "SYNC";
            this._SYNCI.UseVisualStyleBackColor = true;
            this._SYNCI.Click += new System.EventHandler(this._SYNCI_Click);
            // 
            // _STROBEA_SEL
            // 
            this._STROBEA_SEL.AutoSize = true;
            this._STROBEA_SEL.Location = new System.Drawing.Point(37, 151);
            this._STROBEA_SEL.Name = "_STROBEA_SEL";
            this._STROBEA_SEL.Size = new System.Drawing.Size(85, 17);
            this._STROBEA_SEL.TabIndex = 34;
            this._STROBEA_SEL.Text = "Strobe A Sel";
            this._STROBEA_SEL.UseVisualStyleBackColor = true;
            this._STROBEA_SEL.CheckedChanged += new System.EventHandler(this._STROBEA_SEL_CheckedChanged);
            // 
            // _STROBEB_SEL
            // 
            this._STROBEB_SEL.AutoSize = true;
            this._STROBEB_SEL.Location = new System.Drawing.Point(37, 174);
            this._STROBEB_SEL.Name = "_STROBEB_SEL";
            this._STROBEB_SEL.Size = new System.Drawing.Size(85, 17);
            this._STROBEB_SEL.TabIndex = 34;
            this._STROBEB_SEL.Text = "Strobe B Sel";
            this._STROBEB_SEL.UseVisualStyleBackColor = true;
            this._STROBEB_SEL.CheckedChanged += new System.EventHandler(this._STROBEB_SEL_CheckedChanged);
            // 
            // _SYNCA_SEL
            // 
            this._SYNCA_SEL.AutoSize = true;
            this._SYNCA_SEL.Location = new System.Drawing.Point(37, 211);
            this._SYNCA_SEL.Name = "_SYNCA_SEL";
            this._SYNCA_SEL.Size = new System.Drawing.Size(83, 17);
            this._SYNCA_SEL.TabIndex = 34;
            this._SYNCA_SEL.Text = "SYNC A Sel";
            this._SYNCA_SEL.UseVisualStyleBackColor = true;
            this._SYNCA_SEL.CheckedChanged += new System.EventHandler(this._SYNCA_SEL_CheckedChanged);
            // 
            // _SYNCB_SEL
            // 
            this._SYNCB_SEL.AutoSize = true;
            this._SYNCB_SEL.Location = new System.Drawing.Point(37, 234);
            this._SYNCB_SEL.Name = "_SYNCB_SEL";
            this._SYNCB_SEL.Size = new System.Drawing.Size(83, 17);
            this._SYNCB_SEL.TabIndex = 34;
            this._SYNCB_SEL.Text = "SYNC B Sel";
            this._SYNCB_SEL.UseVisualStyleBackColor = true;
            this._SYNCB_SEL.CheckedChanged += new System.EventHandler(this._SYNCB_SEL_CheckedChanged);
            // 
            // actionsToolStripMenuItem
            // 
            this.actionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FW_Info,
            this._Device_Info});
            this.actionsToolStripMenuItem.Name = "actionsToolStripMenuItem";
            this.actionsToolStripMenuItem.Size = new System.Drawing.Size(38, 20);
            this.actionsToolStripMenuItem.Text = "&PHY";
            // 
            // _FW_Info
            // 
            this._FW_Info.Name = "_FW_Info";
            this._FW_Info.Size = new System.Drawing.Size(152, 22);
            this._FW_Info.Text = "Firmware Info";
            // 
            // _Device_Info
            // 
            this._Device_Info.Name = "_Device_Info";
            this._Device_Info.Size = new System.Drawing.Size(152, 22);
            this._Device_Info.Text = "Device Info";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(575, 297);
            this.Controls.Add(this._SYNCB_SEL);
            this.Controls.Add(this._STROBEB_SEL);
            this.Controls.Add(this._SYNCA_SEL);
            this.Controls.Add(this._STROBEA_SEL);
            this.Controls.Add(this._SYNCI);
            this.Controls.Add(this._tb_Clock);
            this.Controls.Add(this._CHA);
            this.Controls.Add(this._CHB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._ConsoleHead);
            this.Controls.Add(this._MenuStrip);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this._MenuStrip;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ralsanix SYN101";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this._MenuStrip.ResumeLayout(false);
            this._MenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Finds the attached units, opens the first one, starts its log, builds both channel
        /// panels and pushes the starting clock to the device.
        /// </summary>
        public Form1()
        {
            if (Debug)
                MessageBox.Show("DEBUG Form Ini");
            InitializeComponent();
            if (Debug)
                MessageBox.Show("InitializeComponent() Done!!");
            syn = new SYN_API(); //for each SYN v1, using syn1 to handle it
            if (Debug)
                MessageBox.Show("Ini SYN_API Done!!");
            ug = new SYN_Group_API(); //ug is the overall device list to check if there is any SYN Device or not
            if (Debug)
                MessageBox.Show("Ini ug Done!!");
            // Index 0 is the unit this window drives, even when more are attached. With none,
            // SeriesNumber stays 0, which opens no unit.
            if (ug.number == 0)
            {
                MessageBox.Show("No SYN Module Exists!!");
            }
            else
                SeriesNumber = ug.sn_get(0);
            if (Debug)
                MessageBox.Show("DEBUG Form Ini-Device Series Number Done...");
            // With no unit attached, this receives the serial number 0.
            syn.Initialize(SeriesNumber);
            // One log file per unit in the working directory, e.g. serial 12 gives
            // "SYN_SN12_GUI.log".
            Log = new MyLog( "SYN_SN" + syn.device_sn .ToString()+ "_GUI");
            if (Debug)
                MessageBox.Show("DEBUG Form module_common Done...");

            // Given the same syn instance, so the PHY menu actions and the channels act on one
            // device.
            module_common = new Module_Control_Compact_Common();
            module_common.device = syn;
            // These menu items act on syn through module_common.
            this._FW_Info.Click += module_common.PHY_FirmwareInfo; //PHY Hook
            this._Device_Info.Click += module_common.PHY_DeviceInfo;//PHY Hook
            if (Debug)
                MessageBox.Show("DEBUG Form Hooks Done...");
   

            this._CHA.Controls.Add(cha);
            this._CHB.Controls.Add(chb);
            cha._Channel.Text = "Channel A";
            chb._Channel.Text = "Channel B";
            // Runs before ini(), so each channel already holds syn and its callbacks when ini()
            // runs.
            Ini_Hook();
            cha.ini();
            chb.ini();
            // The select boxes are taken off the form, so their handlers never fire and this
            // window never changes those settings.
            this.Controls.Remove(this._SYNCA_SEL);
            this.Controls.Remove(this._SYNCB_SEL);
            this.Controls.Remove(this._STROBEA_SEL);
            this.Controls.Remove(this._STROBEB_SEL);


            // Set through the property rather than the field, so the text box, the device and both
            // channels all receive 2 GHz.
            ClockFrequency = 2.0e9;

        }

        /// <summary>
        /// Gives both channels the device and routes their frequency and phase codes back through
        /// this form, which writes them to syn and logs them.
        /// </summary>
        private void Ini_Hook()
        {
            cha.syn = this.syn;
            chb.syn = this.syn;

            cha.set_frequency_code = new Void_UInt32_Delegate(CHA_Frequency_Code_Changed);
            chb.set_frequency_code = new Void_UInt32_Delegate(CHB_Frequency_Code_Changed);
            cha.set_phase_code = new Void_UInt32_Delegate(CHA_Phase_Code_Changed);
            chb.set_phase_code = new Void_UInt32_Delegate(CHB_Phase_Code_Changed);

        }
        /// <summary>
        /// True disables the whole form and false enables it.
        /// </summary>
        public void FreezeIO(bool x)
        {
            // Has the same effect as GUI_enable and GUI_disable, and leaves the Freeze field
            // alone.
            this.Enabled = !x;
        }

        private void MenuExit_Click(object sender, EventArgs e)
        {
            // Closing the main form disposes it, which runs Dispose and closes the log.
            this.Close();
        }

        private void ConsoleHead_TextChanged(object sender, EventArgs e)
        {
            // With AcceptsReturn, Enter puts the line ending into the text, which marks a complete
            // command.
            if (_ConsoleHead.Text.EndsWith("\n") || _ConsoleHead.Text.EndsWith("\r"))
            {
                Command(_ConsoleHead.Text);
                // Remove(0) empties the box. The TextChanged raised by clearing it sees no line
                // ending, so no command runs twice.
                _ConsoleHead.Text = _ConsoleHead.Text.Remove(0);
            }
        }

        /// <summary>
        /// Typing "reset" and pressing Enter yields cmd "reset\r\n", which the parser receives as
        /// "reset\r\n\n".
        /// </summary>
        private void Command(string cmd)
        {

            // This exact line is swallowed: it is neither sent nor logged.
            if (cmd.Equals("Debug\r\n"))
            {
                return;
            }
            // The command keeps its own line ending and another "\n" is added.
            syn.parser(cmd + "\n");
            // The logged text keeps the command's line ending.
            Log.message("syn Command: " + cmd);
        }

        /// <summary>
        /// Backing field for ClockFrequency, in Hz; it starts at the same 2 GHz the constructor
        /// sets.
        /// </summary>
        private double __ClockFrequency = 2e9;

        /// <summary>
        /// The clock in Hz. Setting it updates the text box in MHz, the device, both channels and
        /// their frequency codes.
        /// </summary>
        public double ClockFrequency
        {

            get
            {
                return this.__ClockFrequency;
            }

            set
            {
                // Freeze turns a nested set made during an update into a no-op.
                if (Freeze )
                {
                    return;
                }
                Freeze = true;
                // The log and the text box show MHz, e.g. 2e9 Hz appears as "2000".
                Log.message("Clock Frequency -> " + ( value/ 1.0e6).ToString() + " MHz");
                _tb_Clock.Text = (value/ 1.0e6).ToString();
                this.__ClockFrequency = value;
                // The device receives the clock before the channels recompute, so codes written
                // during the recompute follow the new clock.
                syn.ClockFrequency = value;
                // Each channel gets the new clock before it recomputes its frequency code, because
                // that code depends on the clock.
                cha.Clock = this.__ClockFrequency;
                chb.Clock = this.__ClockFrequency;
                cha.Update_Frequency_Code();
                chb.Update_Frequency_Code();
                Freeze = false;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Create a new instance of the About dialog box
            using (AboutBox1 about = new AboutBox1())
            {
                // Show the dialog box
                about.ShowDialog();
            }
        }

        /// <summary>
        /// Re-enables the whole form, as FreezeIO(false) does.
        /// </summary>
        public void GUI_enable()
        {
            this.Enabled = true;
        }

        public void GUI_disable()
        {
            this.Enabled = false;
        }

        /// <summary>
        /// Runs on Leave and on Enter, so pressing Enter and then leaving the box applies the same
        /// value twice; each run goes through the full setter, because Freeze blocks only nested
        /// sets.
        /// </summary>
        private void Clock_Changed(object sender, EventArgs e)
        {
            // A bad entry gets its popup and an empty one none; neither changes the clock.
            if (Module_Control_Common_Utilities.QualifyDouble(_tb_Clock.Text))
                return;
            // The box holds MHz, e.g. "1500" becomes 1.5e9 Hz.
            ClockFrequency = 1.0e6*System.Convert.ToDouble(_tb_Clock.Text);
        }


        private void _tb_Clock_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the clock without leaving the box; leaving it applies the clock too.
            if (e.KeyCode == Keys.Return)
            {
                Clock_Changed(sender, e);
            }
        }

        /// <summary>
        /// Called through cha.set_frequency_code, which Ini_Hook wires up; the code goes straight
        /// to the device's channel A register.
        /// </summary>
        private void CHA_Frequency_Code_Changed(UInt32 x)
        {
            syn.frequency_code_cha = x;
            // Codes are logged in hex, e.g. 2147483648 shows as "80000000".
            Log.message("Channel A Frequency Code -> " + x.ToString("X") + "\n");
        }
        /// <summary>
        /// Called through chb.set_frequency_code; it mirrors the channel A handler for channel B.
        /// </summary>
        private void CHB_Frequency_Code_Changed(UInt32 x)
        {
            syn.frequency_code_chb = x;
            Log.message("Channel B Frequency Code -> " + x.ToString("X") + "\n");
        }

        /// <summary>
        /// Called through cha.set_phase_code, which Ini_Hook wires up; the code goes straight to
        /// the device's channel A phase register.
        /// </summary>
        private void CHA_Phase_Code_Changed(UInt32 x)
        {
            syn.phase_code_cha = x;
            Log.message("Channel A Phase Code -> " + x.ToString("X") + "\n");
        }
        /// <summary>
        /// Called through chb.set_phase_code; it mirrors the channel A phase handler for channel B.
        /// </summary>
        private void CHB_Phase_Code_Changed(UInt32 x)
        {
            syn.phase_code_chb = x;
            Log.message("Channel B Phase Code -> " + x.ToString("X") + "\n");
        }

        /// <summary>
        /// Pulses sync on the shared device, which both channels drive.
        /// </summary>
        private void _SYNCI_Click(object sender, EventArgs e)
        {
            // Setting then clearing sync gives one pulse per click.
            syn.Sync = true; syn.Sync = false;
        }

        /// <summary>
        /// Each select handler copies its box's checked state to the matching syn flag, one box per
        /// flag.
        /// </summary>
        private void _STROBEB_SEL_CheckedChanged(object sender, EventArgs e)
        {
            syn.strobe_b_sel = (_STROBEB_SEL.Checked);
        }

        private void _STROBEA_SEL_CheckedChanged(object sender, EventArgs e)
        {
            syn.strobe_a_sel = (_STROBEA_SEL.Checked);
        }

        private void _SYNCA_SEL_CheckedChanged(object sender, EventArgs e)
        {
            syn.sync_a_sel = (_SYNCA_SEL.Checked);
        }

        private void _SYNCB_SEL_CheckedChanged(object sender, EventArgs e)
        {
            syn.sync_b_sel = (_SYNCB_SEL.Checked);
        }
    }
}

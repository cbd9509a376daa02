/*
 * One channel's frequency and phase editor. Each box is parsed when Enter is pressed or the box
 * loses focus, and the value is kept in Hz or degrees. It is then scaled to an integer code and
 * handed to the owner through set_frequency_code or set_phase_code. A box whose text fails
 * QualifyDouble leaves its stored value and code unchanged.
 */
using System;
using System.Windows.Forms;
using TALRELIO;
using TALRELIO.SYN_API;

namespace SYN101_WIN
{
    /// <summary>
    /// One output channel: its frequency in MHz and its phase in degrees, each applied on Enter or
    /// on leaving its box, handed to the form as codes through the two callbacks.
    /// </summary>
    public class Channel : UserControl
    {
        public System.Windows.Forms.GroupBox _Channel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _tb_Frequency;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _tb_Phase;
        private System.Windows.Forms.Label label4;

        public SYN_API syn;
        public Void_UInt32_Delegate set_frequency_code;
        public Void_UInt32_Delegate set_phase_code;

        /// <summary>
        /// Clock in Hz; the form sets it before each Update_Frequency_Code.
        /// </summary>
        public double Clock = 2.0e9;

        /// <summary>
        /// This is 2^32, the span of the 32-bit frequency code.
        /// </summary>
        private double FULL_FREQ_WORD = 4294967296.0;
        /// <summary>
        /// Stored in Hz, because Frequency_Changed multiplies the MHz entry by 1e6.
        /// </summary>
        private double Frequency = 0;
        private double Phase = 0;

        public Channel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._Channel = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this._tb_Frequency = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._tb_Phase = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._Channel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Channel
            // 
            this._Channel.Controls.Add(this.label1);
            this._Channel.Controls.Add(this._tb_Frequency);
            this._Channel.Controls.Add(this.label2);
            this._Channel.Controls.Add(this.label3);
            this._Channel.Controls.Add(this._tb_Phase);
            this._Channel.Controls.Add(this.label4);
            this._Channel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Channel.Name = "_Channel";
            this._Channel.Text = "Channel";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.Text = "Output Frequency";
            // 
            // _tb_Frequency
            // 
            this._tb_Frequency.Location = new System.Drawing.Point(6, 44);
            this._tb_Frequency.Name = "_tb_Frequency";
            this._tb_Frequency.Size = new System.Drawing.Size(120, 20);
            this._tb_Frequency.TabIndex = 1;
            this._tb_Frequency.Text = "0";
            this._tb_Frequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._tb_Frequency.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tb_Frequency_KeyDown);
            this._tb_Frequency.Leave += new System.EventHandler(this.Frequency_Changed);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(130, 44);
            this.label2.Size = new System.Drawing.Size(50, 20);
            this.label2.Text = "(MHz)";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 78);
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.Text = "Phase";
            // 
            // _tb_Phase
            // 
            this._tb_Phase.Location = new System.Drawing.Point(6, 98);
            this._tb_Phase.Name = "_tb_Phase";
            this._tb_Phase.Size = new System.Drawing.Size(120, 20);
            this._tb_Phase.TabIndex = 2;
            this._tb_Phase.Text = "0";
            this._tb_Phase.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._tb_Phase.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tb_Phase_KeyDown);
            this._tb_Phase.Leave += new System.EventHandler(this.Phase_Changed);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(130, 98);
            this.label4.Size = new System.Drawing.Size(50, 20);
            this.label4.Text = "(Deg)";
            // 
            // Channel
            // 
            this.Controls.Add(this._Channel);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "Channel";
            this._Channel.ResumeLayout(false);
            this._Channel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sends the starting frequency and phase codes; the form hooks the callbacks first.
        /// </summary>
        public void ini()
        {
            // Before any edit both values are 0, so both codes sent are 0.
            Update_Frequency_Code();
            Update_Phase_Code();
        }

        /// <summary>
        /// Frequency code = frequency / clock x 2^32.
        /// </summary>
        public void Update_Frequency_Code()
        {
            // At Clock 2e9, 100 MHz gives 0.05 x 4294967296 = 214748364.8, and the cast truncates
            // it to 214748364.
            set_frequency_code((UInt32)(Frequency / Clock * FULL_FREQ_WORD));
        }

        /// <summary>
        /// Phase code = degrees x 4096 / 360; the unit keeps its 12 bits.
        /// </summary>
        private void Update_Phase_Code()
        {
            // 90 degrees gives 90 x 4096 / 360 = 1024; 45.1 degrees gives 513.1, which truncates
            // to 513.
            set_phase_code((UInt32)(Phase * 4096 / 360));
        }

        private void Frequency_Changed(object sender, EventArgs e)
        {
            // A bad entry gets its popup and an empty one none; neither changes the frequency.
            if (Module_Control_Common_Utilities.QualifyDouble(_tb_Frequency.Text))
                return;
            Frequency = 1.0e6 * Convert.ToDouble(_tb_Frequency.Text);
            Update_Frequency_Code();
        }

        private void Phase_Changed(object sender, EventArgs e)
        {
            if (Module_Control_Common_Utilities.QualifyDouble(_tb_Phase.Text))
                return;
            Phase = Convert.ToDouble(_tb_Phase.Text);
            Update_Phase_Code();
        }

        private void _tb_Frequency_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the value at once; leaving the box later runs Frequency_Changed again
            // and resends the same code.
            if (e.KeyCode == Keys.Return)
                Frequency_Changed(sender, e);
        }

        private void _tb_Phase_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                Phase_Changed(sender, e);
        }
    }
}

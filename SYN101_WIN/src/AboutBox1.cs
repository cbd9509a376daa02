/*
 * A fixed-size About dialog whose title and two labels come from the executing assembly's product
 * attribute and version. The OK button is also the accept button, so Enter or a click closes it
 * with DialogResult.OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace SYN101_WIN
{
    /// <summary>
    /// The program's product name and version, taken from the assembly.
    /// </summary>
    public class AboutBox1 : Form
    {
        private System.Windows.Forms.Label labelProductName;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Button okButton;

        public AboutBox1()
        {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            this.labelProductName.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            this.labelVersion.Text = "Version " + assembly.GetName().Version.ToString();
            // The title reuses the product label, so this must follow the line that fills that
            // label.
            this.Text = "About " + this.labelProductName.Text;
        }

        private void InitializeComponent()
        {
            this.labelProductName = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.Location = new System.Drawing.Point(12, 12);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new System.Drawing.Size(240, 20);
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(12, 38);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(240, 20);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(177, 70);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "&OK";
            // 
            // AboutBox1
            // 
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(264, 105);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

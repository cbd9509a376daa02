/*
 * Info dialogs laid out in code rather than by a designer. Each subclass calls Row once per value,
 * top to bottom, and then OK_Button. OK_Button places the button below the last row and sizes the
 * form from the row count, so it must come after every Row call. Write-only properties put the
 * values into the boxes that Row returned, with numbers shown as decimal text.
 */
namespace TALRELIO
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Read-only values, each beside its label, and an OK button under them that closes the
    /// dialog with DialogResult.OK.
    /// </summary>
    public class Info_Dialog : Form
    {
        /// <summary>
        /// This counts the rows added so far: Row uses it as the vertical slot, then increments it.
        /// </summary>
        private int rows = 0;

        protected TextBox Row(string label)
        {
            Label name = new Label();
            TextBox box = new TextBox();
            // Rows are 26 px apart, and each label sits 3 px below its box top so the texts line
            // up. For the third row (rows = 2), the label is at y = 67 and the box at y = 64.
            name.Location = new Point(12, 15 + 26 * rows);
            name.Size = new Size(80, 20);
            name.Text = label;
            name.TextAlign = ContentAlignment.MiddleRight;
            box.Location = new Point(98, 12 + 26 * rows);
            box.Size = new Size(180, 20);
            box.ReadOnly = true;
            this.Controls.Add(name);
            this.Controls.Add(box);
            rows++;
            return box;
        }

        protected void OK_Button(string title)
        {
            Button ok = new Button();
            // With 4 rows, the button is at y = 120 and the client height is 51 + 104 = 155. That
            // leaves 12 px below the button's bottom edge at 143.
            ok.Location = new Point(203, 16 + 26 * rows);
            ok.Size = new Size(75, 23);
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            this.Controls.Add(ok);
            this.AcceptButton = ok;
            this.ClientSize = new Size(290, 51 + 26 * rows);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = title;
        }
    }

    public class API_Info : Info_Dialog
    {
        private TextBox _Version;
        private TextBox _Subversion;
        private TextBox _AUX;
        private TextBox _Description;

        public API_Info()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order of the Row calls fixes the top-to-bottom order on screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this._Version = Row("Version");
            this._Subversion = Row("Subversion");
            this._AUX = Row("AUX");
            this._Description = Row("Description");
            OK_Button("API Info");
            this.ResumeLayout(false);
        }

        public uint Version { set { _Version.Text = value.ToString(); } }
        public uint Subversion { set { _Subversion.Text = value.ToString(); } }
        public uint AUX { set { _AUX.Text = value.ToString(); } }
        public string Description { set { _Description.Text = value; } }
    }

    public class Device_Info : Info_Dialog
    {
        private TextBox _Name;
        private TextBox _Alias;
        private TextBox _Cat;
        private TextBox _Subcat;
        private TextBox _Aux;
        private TextBox _SN;

        public Device_Info()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this._Name = Row("Name");
            this._Alias = Row("Alias");
            this._Cat = Row("Cat");
            this._Subcat = Row("Subcat");
            this._Aux = Row("Aux");
            this._SN = Row("SN");
            OK_Button("Device Info");
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The new modifier hides Control.Name, so setting Name through this type fills the box
        /// instead of renaming the form.
        /// </summary>
        public new string Name { set { _Name.Text = value; } }
        public string Alias { set { _Alias.Text = value; } }
        public uint Cat { set { _Cat.Text = value.ToString(); } }
        public uint Subcat { set { _Subcat.Text = value.ToString(); } }
        public uint Aux { set { _Aux.Text = value.ToString(); } }
        public uint SN { set { _SN.Text = value.ToString(); } }
    }

    public class Firmware_Info : Info_Dialog
    {
        private TextBox _Name;
        private TextBox _Alias;
        private TextBox _Cat;
        private TextBox _Subversion;
        private TextBox _Aux;
        private TextBox _Version;

        public Firmware_Info()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this._Name = Row("Name");
            this._Alias = Row("Alias");
            this._Cat = Row("Cat");
            this._Version = Row("Version");
            this._Subversion = Row("Subversion");
            this._Aux = Row("Aux");
            OK_Button("Firmware Info");
            this.ResumeLayout(false);
        }

        public new string Name { set { _Name.Text = value; } }
        public string Alias { set { _Alias.Text = value; } }
        public uint Cat { set { _Cat.Text = value.ToString(); } }
        public uint Subversion { set { _Subversion.Text = value.ToString(); } }
        public uint Aux { set { _Aux.Text = value.ToString(); } }
        public uint Version { set { _Version.Text = value.ToString(); } }
    }
}

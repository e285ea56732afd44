using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using ProductionTestControlsLib;

namespace MACAddressControlLib
{
    /// <summary>
    /// A control to allow editing of ethernet MAC addresses
    /// </summary>
    public partial class MACAddressControl : UserControl
    {
        /// <summary>
        /// Only the NumericBase setter and the constructor change this field. The byte getters and
        /// setters read it to pick the parse radix and the format, and it must stay in step with
        /// each field's NumericBase.
        /// </summary>
        private NumericBases m_NumericBase;

        /// <summary>
        /// Event raised when the value of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of the MACAddress is changed on the control.")]
        public event EventHandler MACAddressChanged;
        /// <summary>
        /// Event raised when the value of Byte6 of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of Byte6 of the MACAddress is changed on the control.")]
        public event EventHandler Byte6Changed;
        /// <summary>
        /// Event raised when the value of Byte5 of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of Byte5 of the MACAddress is changed on the control.")]
        public event EventHandler Byte5Changed;
        /// <summary>
        /// Event raised when the value of Byte4 of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of Byte4 of the MACAddress is changed on the control.")]
        public event EventHandler Byte4Changed;
        /// <summary>
        /// Event raised when the value of Byte3 of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of Byte3 of the MACAddress is changed on the control.")]
        public event EventHandler Byte3Changed;
        /// <summary>
        /// Event raised when the value of Byte2 of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of Byte2 of the MACAddress is changed on the control.")]
        public event EventHandler Byte2Changed;
        /// <summary>
        /// Event raised when the value of Byte1 of the MACAddress is changed on the control.
        /// </summary>
        [CategoryAttribute("Property Changed"),
        DescriptionAttribute("Event raised when the value of Byte1 of the MACAddress is changed on the control.")] 
        public event EventHandler Byte1Changed;

        /// <summary>
        /// Initializes a new instance of the <see cref="MACAddressControl"/> class.
        /// </summary>
        public MACAddressControl()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // These repeat what the designer set, so the control starts in hexadecimal even if the
            // designer values change. The backing field is set directly because the NumericBase
            // setter skips its work when the value is unchanged.
            m_NumericBase = NumericBases.HEXADECIMAL_BASE;
            Byte6.NumericBase = NumericBases.HEXADECIMAL_BASE;
            Byte5.NumericBase = NumericBases.HEXADECIMAL_BASE;
            Byte4.NumericBase = NumericBases.HEXADECIMAL_BASE;
            Byte3.NumericBase = NumericBases.HEXADECIMAL_BASE;
            Byte2.NumericBase = NumericBases.HEXADECIMAL_BASE;
            Byte1.NumericBase = NumericBases.HEXADECIMAL_BASE;
            this.Byte6.MaxLength = 0x02;
            this.Byte5.MaxLength = 0x02;
            this.Byte4.MaxLength = 0x02;
            this.Byte3.MaxLength = 0x02;
            this.Byte2.MaxLength = 0x02;
            this.Byte1.MaxLength = 0x02;
            // Assigning text here fires Fields_TextChanged. Each two-character "00" reaches
            // MaxLength and moves focus field by field during construction. No handlers are
            // attached yet, so no events reach callers.
            this.Byte6.Text = "00";
            this.Byte5.Text = "00";
            this.Byte4.Text = "00";
            this.Byte3.Text = "00";
            this.Byte2.Text = "00";
            this.Byte1.Text = "00";
        }
        /// <summary>
        /// Gets or sets a value indicating whether the MAC adress is on hexadecimal or decimal display.
        /// </summary>
        /// <value>The numeric base.</value>
        [Category("Behavior"),
        DefaultValue(NumericBases.HEXADECIMAL_BASE),
        Browsable(true)]
        public NumericBases NumericBase
        {
            get { return this.m_NumericBase; }
            set
            {
                // Switching the base changes only MaxLength and each field's NumericBase. The
                // existing text is not converted here. Any re-rendering of the text is up to
                // NumericTextBox.
                if (m_NumericBase != value)
                {
                    m_NumericBase = value;
                    if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                    {
                        this.Byte6.MaxLength = 0x02;
                        this.Byte5.MaxLength = 0x02;
                        this.Byte4.MaxLength = 0x02;
                        this.Byte3.MaxLength = 0x02;
                        this.Byte2.MaxLength = 0x02;
                        this.Byte1.MaxLength = 0x02;
                    }
                    else
                    {
                        // Three characters hold the widest decimal byte, 255. Two hexadecimal
                        // characters hold FF.
                        this.Byte6.MaxLength = 0x03;
                        this.Byte5.MaxLength = 0x03;
                        this.Byte4.MaxLength = 0x03;
                        this.Byte3.MaxLength = 0x03;
                        this.Byte2.MaxLength = 0x03;
                        this.Byte1.MaxLength = 0x03;
                    }
                    // MaxLength is set before the base is propagated. Any text conversion that
                    // NumericTextBox performs on a base change then sees the new length limit.
                    Byte6.NumericBase = value;
                    Byte5.NumericBase = value;
                    Byte4.NumericBase = value;
                    Byte3.NumericBase = value;
                    Byte2.NumericBase = value;
                    Byte1.NumericBase = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the text of Byte6 of the MACAddress.
        /// </summary>
        /// <value>The byte6 text.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue("")]
        public string Byte6Text
        {
            get
            {
                return Byte6.Text;
            }
            set
            {
                if (Byte6.Text != value)
                {
                    Byte6.Text = value;
                    // The field's own TextChanged handler has already raised Byte6Changed when the
                    // text was assigned, so setting this property raises the event twice. The same
                    // holds for the other ByteNText setters.
                    if (Byte6Changed != null)
                        Byte6Changed(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the text of Byte5 of the MACAddress.
        /// </summary>
        /// <value>The byte5 text.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue("")]
        public string Byte5Text
        {
            get
            {
                return Byte5.Text;
            }
            set
            {
                if (Byte5.Text != value)
                {
                    Byte5.Text = value;
                    if (Byte5Changed != null)
                        Byte5Changed(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the text of Byte4 of the MACAddress.
        /// </summary>
        /// <value>The byte4 text.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue("")]
        public string Byte4Text
        {
            get
            {
                return Byte4.Text;
            }
            set
            {
                if (Byte4.Text != value)
                {
                    Byte4.Text = value;
                    if (Byte4Changed != null)
                        Byte4Changed(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the text of Byte3 of the MACAddress.
        /// </summary>
        /// <value>The byte3 text.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue("")]
        public string Byte3Text
        {
            get
            {
                return Byte3.Text;
            }
            set
            {
                if (Byte3.Text != value)
                {
                    Byte3.Text = value;
                    if (Byte3Changed != null)
                        Byte3Changed(this, EventArgs.Empty);
                }
            } 
        }
        /// <summary>
        /// Gets or sets the text of Byte2 of the MACAddress.
        /// </summary>
        /// <value>The byte2 text.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue("")]
        public string Byte2Text
        {
            get
            {
                return Byte2.Text;
            }
            set
            {
                if (Byte2.Text != value)
                {
                    Byte2.Text = value;
                    if (Byte2Changed != null)
                        Byte2Changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of Byte1 of the MACAddress.
        /// </summary>
        /// <value>The byte1 text.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue("")]
        public string Byte1Text
        {
            get
            {
                return Byte1.Text;
            }
            set
            {
                if (Byte1.Text != value)
                {
                    Byte1.Text = value;
                    if (Byte1Changed != null)
                        Byte1Changed(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the oui bytes.
        /// </summary>
        /// <value>The oui bytes.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(0)]
        public byte[] OUIBytes
        {
            get
            {
                // Bytes 1 to 3 of the display form the OUI half, returned in display order.
                byte[] outbyte = new byte[3];
                short[] outb = new short[3];
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                {
                    // The fields are parsed with the current display base, so the text must match
                    // m_NumericBase. For example, "10" reads as 16 in hexadecimal and as 10 in
                    // decimal.
                    outb[0] = Convert.ToInt16(Byte1.Text.PadLeft(1, '0'), 16);
                    outb[1] = Convert.ToInt16(Byte2.Text.PadLeft(1, '0'), 16);
                    outb[2] = Convert.ToInt16(Byte3.Text.PadLeft(1, '0'), 16);

                }
                else
                {
                    outb[0] = Convert.ToInt16(Byte1.Text.PadLeft(1, '0'), 10);
                    outb[1] = Convert.ToInt16(Byte2.Text.PadLeft(1, '0'), 10);
                    outb[2] = Convert.ToInt16(Byte3.Text.PadLeft(1, '0'), 10);

                }
                // Convert.ToInt16 accepts values above 255, for example decimal "300", which fits
                // in three digits. Only the low byte of the little-endian short is kept, so 300
                // (0x012C) comes back as 0x2C. A cleared field is padded to "0" and reads as 0,
                // here and in the other byte getters. Non-numeric text makes Convert.ToInt16 throw.
                outbyte[0] = BitConverter.GetBytes(outb[0])[0];
                outbyte[1] = BitConverter.GetBytes(outb[1])[0];
                outbyte[2] = BitConverter.GetBytes(outb[2])[0];
                return outbyte;
            }
            set
            {
                int index = 0;
                short[] by = new short[3];
                // Only the first three bytes of value are used. A shorter array leaves the missing
                // entries at 0. A null value throws in the foreach.
                foreach (byte b in value)
                {
                    if (index < 3)
                        by[index++] = b;
                }
                string pat;
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                    pat = "{0:X2}";
                else
                    pat = "{0:D}";
                // "{0:X2}" always gives two digits, such as 5 -> "05", so each field is exactly at
                // MaxLength. Each assignment triggers auto-advance and moves focus to the next
                // field. "{0:D}" gives one to three digits with no padding.
                Byte1.Text = string.Format(pat, by[0]);
                Byte2.Text = string.Format(pat, by[1]);
                Byte3.Text = string.Format(pat, by[2]);
            }
        }
        /// <summary>
        /// Gets or sets the nic specific bytes.
        /// </summary>
        /// <value>The NIC specific bytes.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(0)]
        public byte[] NICSpecificBytes
        {
            get
            {
                // Bytes 4 to 6 of the display form the NIC-specific half, returned in display
                // order.
                byte[] outbyte = new byte[3];
                short[] outb = new short[3];
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                {
                    outb[0] = Convert.ToInt16(Byte4.Text.PadLeft(1, '0'), 16);
                    outb[1] = Convert.ToInt16(Byte5.Text.PadLeft(1, '0'), 16);
                    outb[2] = Convert.ToInt16(Byte6.Text.PadLeft(1, '0'), 16);

                }
                else
                {
                    outb[0] = Convert.ToInt16(Byte4.Text.PadLeft(1, '0'), 10);
                    outb[1] = Convert.ToInt16(Byte5.Text.PadLeft(1, '0'), 10); ;
                    outb[2] = Convert.ToInt16(Byte6.Text.PadLeft(1, '0'), 10);

                }
                // Only the low byte of each parsed short is kept. An out-of-range decimal entry
                // such as 256 wraps to 0.
                outbyte[0] = BitConverter.GetBytes(outb[0])[0];
                outbyte[1] = BitConverter.GetBytes(outb[1])[0];
                outbyte[2] = BitConverter.GetBytes(outb[2])[0];
                return outbyte;
            }
            set
            {
                int index = 0;
                short[] by = new short[3];
                // Same rule as OUIBytes: it takes the first three entries, pads a short array with
                // zeros, and throws on null.
                foreach (byte b in value)
                {
                    if (index < 3)
                        by[index++] = b;
                }
                string pat;
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                    pat = "{0:X2}";
                else
                    pat = "{0:D}";
                Byte4.Text = string.Format(pat, by[0]);
                Byte5.Text = string.Format(pat, by[1]);
                Byte6.Text = string.Format(pat, by[2]);

            }
        }
        /// <summary>
        /// Gets or sets the MAC address bytes.
        /// </summary>
        /// <value>The MAC address bytes.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(0)]
        public byte[] MACAddressBytes
        {
            get
            {
                byte[] outbyte = new byte[6];
                short[] outb = new short[6];
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                {
                    outb[0] = Convert.ToInt16(Byte1.Text.PadLeft(1, '0'), 16);
                    outb[1] = Convert.ToInt16(Byte2.Text.PadLeft(1, '0'), 16);
                    outb[2] = Convert.ToInt16(Byte3.Text.PadLeft(1, '0'), 16);
                    outb[3] = Convert.ToInt16(Byte4.Text.PadLeft(1, '0'), 16);
                    outb[4] = Convert.ToInt16(Byte5.Text.PadLeft(1, '0'), 16);
                    outb[5] = Convert.ToInt16(Byte6.Text.PadLeft(1, '0'), 16);
                }
                else
                {
                    outb[0] = Convert.ToInt16(Byte1.Text.PadLeft(1, '0'), 10);
                    outb[1] = Convert.ToInt16(Byte2.Text.PadLeft(1, '0'), 10);
                    outb[2] = Convert.ToInt16(Byte3.Text.PadLeft(1, '0'), 10);
                    outb[3] = Convert.ToInt16(Byte4.Text.PadLeft(1, '0'), 10);
                    outb[4] = Convert.ToInt16(Byte5.Text.PadLeft(1, '0'), 10);
                    outb[5] = Convert.ToInt16(Byte6.Text.PadLeft(1, '0'), 10);
                }
                // Index 0 of GetBytes is the low-order byte on little-endian platforms, which the
                // .NET Framework on Windows always is. That makes this equal to (byte)outb[i].
                outbyte[0] = BitConverter.GetBytes(outb[0])[0];
                outbyte[1] = BitConverter.GetBytes(outb[1])[0];
                outbyte[2] = BitConverter.GetBytes(outb[2])[0];
                outbyte[3] = BitConverter.GetBytes(outb[3])[0];
                outbyte[4] = BitConverter.GetBytes(outb[4])[0];
                outbyte[5] = BitConverter.GetBytes(outb[5])[0];
                return outbyte;
            }
            set
            {
                int index = 0;
                short[] by = new short[6];
                // It takes up to six bytes in order Byte1..Byte6, and any missing trailing bytes
                // become 0. Each field assignment raises that field's change event and
                // MACAddressChanged separately.
                foreach (byte b in value)
                {
                    if (index < 6)
                        by[index++] = b;
                }
                string format;
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                    format = "{0:X2}";
                else
                    format = "{0:D}";
                Byte1.Text = string.Format(format, by[0]);
                Byte2.Text = string.Format(format, by[1]);
                Byte3.Text = string.Format(format, by[2]);
                Byte4.Text = string.Format(format, by[3]);
                Byte5.Text = string.Format(format, by[4]);
                Byte6.Text = string.Format(format, by[5]);

            }
        }
        /// <summary>
        /// Gets the MAC address formatted (i.e 01-02-03-04-05-06).
        /// </summary>
        /// <value>The MAC address formated.</value>
        [CategoryAttribute("Appearance"),
        Browsable(false),
        DefaultValue("00-00-00-00-00-00")]
        public string MACAddressFormated
        {
            get
            {
                // The arguments are strings, so the "X" format specifier has no effect and the
                // field text is joined as typed. For example, "a" and "5" give "a-5-..." with no
                // padding and no change of case.
                if (m_NumericBase == NumericBases.HEXADECIMAL_BASE)
                    return string.Format("{0:X}-{1:X}-{2:X}-{3:X}-{4:X}-{5:X}", 
                        Byte1.Text, Byte2.Text, Byte3.Text, Byte4.Text, Byte5.Text, Byte6.Text);
                return string.Format("{0}-{1}-{2}-{3}-{4}-{5}",
                        Byte1.Text, Byte2.Text, Byte3.Text, Byte4.Text, Byte5.Text, Byte6.Text);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MACAddressControl"/> is byte6 enabled.
        /// </summary>
        /// <value><c>true</c> if byte6 enabled; otherwise, <c>false</c>.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(true)]
        public bool Byte6Enabled
        {
            get
            {
                return Byte6.Enabled;
            }
            set
            {
                // Disabling a field does not exclude it from MACAddressBytes or
                // MACAddressFormated. Its text is still parsed and must stay valid.
                Byte6.Enabled = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MACAddressControl"/> is byte5 enabled.
        /// </summary>
        /// <value><c>true</c> if byte5 enabled; otherwise, <c>false</c>.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(true)]
        public bool Byte5Enabled
        {
            get
            {
                return Byte5.Enabled;
            }
            set
            {
                Byte5.Enabled = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MACAddressControl"/> is byte4 enabled.
        /// </summary>
        /// <value><c>true</c> if byte4 enabled; otherwise, <c>false</c>.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(true)]
        public bool Byte4Enabled
        {
            get
            {
                return Byte4.Enabled;
            }
            set
            {
                Byte4.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MACAddressControl"/> is byte3 enabled.
        /// </summary>
        /// <value><c>true</c> if byte3 enabled; otherwise, <c>false</c>.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(true)]
        public bool Byte3Enabled
        {
            get
            {
                return Byte3.Enabled;
            }
            set
            {
                Byte3.Enabled = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MACAddressControl"/> is byte2 enabled.
        /// </summary>
        /// <value><c>true</c> if byte2 enabled; otherwise, <c>false</c>.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(true)]
        public bool Byte2Enabled
        {
            get
            {
                return Byte2.Enabled;
            }
            set
            {
                Byte2.Enabled = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MACAddressControl"/> is byte1 enabled.
        /// </summary>
        /// <value><c>true</c> if byte1 enabled; otherwise, <c>false</c>.</value>
        [CategoryAttribute("Appearance"),
        Browsable(true),
        DefaultValue(true)]
        public bool Byte1Enabled
        {
            get
            {
                return Byte1.Enabled;
            }
            set
            {
                Byte1.Enabled = value;
            }
        }
        /// <summary>
        /// Handles the TextChanged event of the Fields control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Fields_TextChanged(object sender, EventArgs e)
        {
            // The switch routes on the field's Name, not on the sender reference, so renaming a
            // NumericTextBox in the designer silently drops its per-byte event and auto-advance
            // and sends it to the default branch. MACAddressChanged still fires at the end for
            // every field.
            switch (((TextBox)sender).Name)
            {
                // Byte6 is the last field, so it raises its event but has no field to move focus
                // on to.
                case "Byte6":
                    if (Byte6Changed != null) Byte6Changed(this, EventArgs.Empty);
                    break;
                case "Byte5":
                    if (Byte5Changed != null) Byte5Changed(this, EventArgs.Empty);
                    // Auto-advance fires once the text reaches MaxLength, which is 2 in
                    // hexadecimal and 3 in decimal. In decimal a value like "25" stays in the
                    // field until a third digit is typed or the user tabs away. Each field moves
                    // focus only to the next one in order, Byte1 through Byte6.
                    if (Byte5.Text.Length == Byte5.MaxLength)
                        Byte6.Focus();
                    break;
                case "Byte4":
                    if (Byte4Changed != null) Byte4Changed(this, EventArgs.Empty);
                    if (Byte4.Text.Length == Byte4.MaxLength)
                        Byte5.Focus();
                    break;
                case "Byte3":
                    if (Byte3Changed != null) Byte3Changed(this, EventArgs.Empty);
                    if (Byte3.Text.Length == Byte3.MaxLength)
                        Byte4.Focus();
                    break;
                case "Byte2":
                    if (Byte2Changed != null) Byte2Changed(this, EventArgs.Empty);
                    if (Byte2.Text.Length == Byte2.MaxLength)
                        Byte3.Focus();
                    break;
                case "Byte1":
                    if (Byte1Changed != null) Byte1Changed(this, EventArgs.Empty);
                    if (Byte1.Text.Length == Byte1.MaxLength)
                        Byte2.Focus();
                    break;
                default:
                    break;
            }
            // This is raised after the per-byte event, for every text change on any field. Setting
            // MACAddressBytes therefore raises it six times, once per field, and a caller must not
            // treat each raise as a complete, consistent address.
            if( MACAddressChanged != null) MACAddressChanged(this, EventArgs.Empty);
        }
    }
}

using System;
using System.Windows.Forms;


namespace WLKBI2CS_Configuration
{
    /// <summary>
    /// One key definition: the USB key code sent, the text output, the legend shown and the Windows
    /// Forms key it maps to. All fields are set by the constructor and can be replaced singly
    /// through the setters.
    /// </summary>
    class KBKey
    {
        /// <summary>
        /// Held as a byte, so codes are limited to 0 to 255.
        /// </summary>
        byte HIDcode;
        string OutStr;
        string KeyLegend;
        Keys KeyID;

        public KBKey(byte hcode, string ostr, string legend, Keys k)
        {
            HIDcode = hcode;
            OutStr = ostr;
            KeyLegend = legend;
            KeyID = k;
        }

        public void SetHIDcode(byte hidcode)
        {
            HIDcode = hidcode;
        }

        public void SetOutStr(string os)
        {
            OutStr = os;
        }

        public void SetKeyLegend(string kl)
        {
            KeyLegend = kl;
        }

        public void SetKey(Keys ks)
        {
            KeyID = ks;
        }

        public byte GetHIDcode()
        {
            return HIDcode;
        }

        public string GetOutStr()
        {
            return OutStr;
        }

        public string GetKeyLegend()
        {
            return KeyLegend;
        }

        public Keys GetKeyID()
        {
            return KeyID;
        }

    }

    /// <summary>
    /// Result of checking an override string: a description, a status flag and the character
    /// position the description refers to. Nothing here checks that the position lies inside the
    /// string.
    /// </summary>
    class OverrideError
    {
        string error_description;
        bool string_status;
        int error_position;

        public OverrideError(string s, bool status, int position)
        {
            error_description = s;
            string_status = status;
            error_position = position;
        }

        public string GetDescription()
        {
            return error_description;
        }

        public bool GetStatus()
        {
            return string_status;
        }
        public int GetPosition()
        {
            return error_position;
        }

        public void SetDescription(string s)
        {
            error_description = s;
        }

        public void SetStatus(bool b)
        {
            string_status = b;
        }

        public void SetErrorPosition(int e)
        {
            error_position = e;
        }


    }


    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());

        }
    }
    /// <summary>
    /// Interface settings, each paired with a flag recording whether it changed. Setting a value
    /// never raises its flag; callers must set both, and clear the flags themselves after use.
    /// </summary>
    class Settings
    {
        /// <summary>
        /// Each setting is a byte, so it is kept as a code from 0 to 255 rather than the raw value,
        /// such as a baud rate in bits per second.
        /// </summary>
        byte Baud_rate;
        public byte baud_rate
        {
            get { return this.Baud_rate; }
            set { this.Baud_rate = value; }
        }
        bool Baud_rate_changed;
        public bool baud_rate_changed
        {
            get { return this.Baud_rate_changed; }
            set { this.Baud_rate_changed = value; }
        }
        byte Parity;
        public byte parity
        {
            get { return this.Parity; }
            set { this.Parity = value; }
        }
        bool Parity_changed;
        public bool parity_changed
        {
            get { return this.Parity_changed; }
            set { this.Parity_changed = value; }
        }
        byte I2c_adr;
        public byte i2c_adr
        {
            get { return this.I2c_adr; }
            set { this.I2c_adr = value; }
        }
        bool I2c_adr_changed;
        public bool i2c_adr_changed
        {
            get { return this.I2c_adr_changed; }
            set { this.I2c_adr_changed = value; }
        }
        byte Interface_select;
        public byte interface_select
        {
            get { return this.Interface_select; }
            set { this.Interface_select = value; }
        }
        bool Interface_select_changed;
        public bool interface_select_changed
        {
            get { return this.Interface_select_changed; }
            set { this.Interface_select_changed = value; }
        }
        byte Spi_mode;
        public byte spi_mode
        {
            get { return this.Spi_mode; }
            set { this.Spi_mode = value; }
        }
        bool Spi_mode_changed;
        public bool spi_mode_changed
        {
            get { return this.Spi_mode_changed; }
            set { this.Spi_mode_changed = value; }
        }
        byte Bit_order;
        public byte bit_order
        {
            get { return this.Bit_order; }
            set { this.Bit_order = value; }
        }
        bool Bit_order_changed;
        public bool bit_order_changed
        {
            get { return this.Bit_order_changed; }
            set { this.Bit_order_changed = value; }
        }
        byte Pullups;
        public byte pullups
        {
            get { return this.Pullups; }
            set { this.Pullups = value; }
        }
        bool Pullups_changed;
        public bool pullups_changed
        {
            get { return this.Pullups_changed; }
            set { this.Pullups_changed = value; }
        }
    }
}

/*
 * Builds the key-programming window for a keyboard encoder on a serial port, and sends each
 * request as a byte frame: '/', a command letter, a length byte, payload and a checksum. Every
 * request clears the shared recstring, writes the frame, then sleeps on the form's thread while a
 * background timer appends whatever the port returns. Afterwards the request reads recstring as
 * the encoder's reply. A key is found in the keydef table by its legend, and its HID code goes
 * into the frame. check_override must pass before any frame is built, so that every character fits
 * in one byte and the length in one byte.
 */
using System;
using System.Threading;
using System.Windows.Forms;


namespace WLKBI2CS_Configuration
{
    /// <summary>
    /// One key-table entry: its HID code, the text it outputs, the legend shown on its button and
    /// the matching Keys value; an empty legend hides the entry and an empty output string makes it
    /// unassignable.
    /// </summary>
    class KBKey
    {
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
    /// Result of checking a key value: status true means it can be sent, otherwise the description
    /// and character position say where it failed.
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
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());

        }
    }
    /// <summary>
    /// Each device setting is kept as a byte with its own changed flag, which the class itself
    /// never sets or clears.
    /// </summary>
    class Settings
    {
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

    public partial class Form1 : Form
    {
        /// <summary>
        /// Size of both key tables; only entries with a legend become buttons.
        /// </summary>
        const int numkeys = 128;
        // Keys are defined up to F24 (entry 111); setup_Fkeys blanks the entries from here on.
        const int MAX_KEYS = 112;
        KBKey[] keydef = new KBKey[numkeys];
        KBKey[] rdkey = new KBKey[numkeys];
        bool connected = false;
        bool init_complete = false;
        bool debug = false;
        // The encoder's reply, appended by read_serial; senders empty it before they write.
        string recstring = "";
        Settings device_settings = new Settings();
        string hex_characters = "0123456789ABCDEF";

        public Form1()
        {
            InitializeComponent();
            // SerialPort.DataReceived is not raised everywhere (Mono never raises it), and the
            // senders sleep on the form's thread while they wait, so a timer off that thread
            // collects the reply.
            System.Timers.Timer reader = new System.Timers.Timer(10);
            reader.Elapsed += read_serial;
            components.Add(reader);
            reader.Start();
        }

        private void read_serial(object sender, EventArgs e)
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    string s = serialPort1.ReadExisting();
                    // A reply can arrive over several timer ticks, so pieces are appended rather
                    // than replacing what is there.
                    if (s.Length > 0) recstring += s;
                }
            }
            catch
            {
                // The form's thread may close or reopen the port at any time.
            }
        }

        private int getbaudint(string baud)
        {
            // Throws FormatException for text that is not a whole number, so callers get no
            // fallback rate.
            return Convert.ToInt32(baud);
        }

        private void AddToListBox(string s)
        {
            listBox1.Items.Add(s);
            // Scrolls so the newest log line stays in view.
            listBox1.TopIndex = listBox1.Items.Count - 1;
        }

        /// <summary>
        /// The key buttons and Program Key work only while the port is open.
        /// </summary>
        private void enable_buttons(bool enable)
        {
            groupBoxKeys.Enabled = enable;
            btnProgramKey.Enabled = enable;
        }

        private void reconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setup_serial();
            // Whatever setup_serial did, the buttons follow whether the port actually ended up
            // open, and settings are read only then.
            connected = serialPort1.IsOpen;
            enable_buttons(connected);
            if (connected)
            {
                get_interface_settings();
            }
        }

        /// <summary>
        /// Sends the settings query of get_interface_settings and returns the six-character reply,
        /// padded with spaces when the encoder answers less.
        /// </summary>
        private string read_interface_settings()
        {
            // The length byte 5 is the whole frame; the last byte is the checksum, filled after
            // the other four are set.
            byte[] buffer = { (byte)'/', (byte)'I', 5, 0, 0 };
            buffer[4] = compute_checksum(buffer, 4);
            // Cleared before writing so that bytes from an earlier exchange are not read as this
            // reply.
            recstring = "";
            serialPort1.Write(buffer, 0, 5);
            // Integer division makes the wait drop in steps: at 9600 baud 10000/9600 is 1, giving
            // 50 ms, while at 19200 it is 0 and the 20 ms floor applies.
            Thread.Sleep(Math.Max(20, (10000 / serialPort1.BaudRate) * 25 * 2));
            AddToListBox("RECVD: " + recstring);
            // Padding keeps the Substring calls below from throwing when the reply is short or
            // empty.
            return recstring.PadRight(6);
        }

        /// <summary>
        /// Each getter sends its own query; the reply holds the interface in character 0, the I2C
        /// address in 1–2 and the SPI mode in 3–4.
        /// </summary>
        private string get_interface()
        {
            return read_interface_settings().Substring(0, 1);
        }

        private string get_I2C_address()
        {
            return read_interface_settings().Substring(1, 2);
        }

        private string get_spi_mode()
        {
            return read_interface_settings().Substring(3, 2);
        }

        /// <summary>
        /// One button per key-table entry with a legend, in table order, 13 to a row. An entry with
        /// no output character cannot be reprogrammed.
        /// </summary>
        private void setup_key_buttons()
        {
            int n = 0;
            for (int i = 0; i < numkeys; ++i)
            {
                string legend = keydef[i].GetKeyLegend();
                if (legend == "")
                {
                    continue;
                }
                Button b = new Button();
                b.Text = legend;
                b.Tag = keydef[i].GetOutStr() == "" ? "NO_ASSIGN" : legend;
                // Buttons are 72 by 25 on a 78 by 29 pitch; the 14th button, n = 13, starts the
                // second row at x 8, y 49.
                b.SetBounds(8 + (n % 13) * 78, 20 + (n / 13) * 29, 72, 25);
                b.Click += kb_Click;
                groupBoxKeys.Controls.Add(b);
                ++n;
            }
            // Rounds the row count up: 26 buttons give 38/13 = 2 rows and a height of 86, while no
            // buttons leave 28.
            groupBoxKeys.Height = 28 + ((n + 12) / 13) * 29;
        }

        /// <summary>
        /// Each character goes out as one byte, and the frame's length byte counts the value and
        /// six more bytes.
        /// </summary>
        private OverrideError check_override(string s)
        {
            if (s.Length == 0)
            {
                return new OverrideError("Enter a value for the key", false, 0);
            }
            for (int i = 0; i < s.Length; ++i)
            {
                // Characters above U+00FF would lose their high byte in the (byte) cast when the
                // frame is built.
                if (s[i] > '\u00FF')
                {
                    return new OverrideError("Character cannot be sent", false, i);
                }
            }
            // The length byte holds the frame size, so the value may be at most 249 characters;
            // 249 is also the index of the first character that does not fit.
            if (s.Length + 6 > 255)
            {
                return new OverrideError("Value too long", false, 249);
            }
            return new OverrideError("", true, 0);
        }

        private void btnProgramKey_Click(object sender, EventArgs e)
        {
            int sleeptime;
            string value = textBox3.Text;
            // Blank legends are excluded so that an empty key box never matches a hidden table
            // entry.
            int k = Array.FindIndex(keydef, d => d.GetKeyLegend() != "" && d.GetKeyLegend() == textBox2.Text);
            if (k < 0)
            {
                VerifyMessage.Text = "Select a key to program first";
                return;
            }
            OverrideError check = check_override(value);
            if (!check.GetStatus())
            {
                VerifyMessage.Text = check.GetDescription() + " at position " + check.GetPosition();
                return;
            }

            try
            {
                AddToListBox("Program Key " + textBox2.Text);

                // '/', 'K', length, HID code, the value one byte a character, 0, checksum.
                byte[] sbuffer = new byte[value.Length + 6];
                sbuffer[0] = (byte)'/';
                sbuffer[1] = (byte)'K';
                // check_override keeps this at or below 255, so the cast cannot wrap; for "abc" it
                // is 9.
                sbuffer[2] = (byte)sbuffer.Length;
                sbuffer[3] = keydef[k].GetHIDcode();
                for (int i = 0; i < value.Length; ++i)
                {
                    // Only the low byte is kept, which is the whole character because of the check
                    // above.
                    sbuffer[4 + i] = (byte)value[i];
                }
                sbuffer[sbuffer.Length - 2] = 0;
                // Written last because it is computed from every byte before it, including the
                // zero.
                sbuffer[sbuffer.Length - 1] = compute_checksum(sbuffer, sbuffer.Length - 1);

                recstring = "";

                // Opens the port here if it was closed, so programming can go ahead without a
                // reconnect.
                if (serialPort1.IsOpen == false)
                {
                    serialPort1.Open();
                }

                serialPort1.Write(sbuffer, 0, sbuffer.Length);
                // Logs the frame with its binary bytes in braces as two hex digits and the value
                // as typed.
                AddToListBox("Sent /K{" + string.Format("{0:X2}", sbuffer[2]) + "}{" + string.Format("{0:X2}", sbuffer[3]) + "}"
                    + value + "{00}{" + string.Format("{0:X2}", sbuffer[sbuffer.Length - 1]) + "}");

                // Two byte times for each byte sent, at least 5 ms, plus 100 ms.
                sleeptime = 10000 / serialPort1.BaudRate * sbuffer.Length * 2;
                // At 115200 baud 10000/115200 is 0, so the 5 ms floor applies and the total wait
                // is 105 ms; at 9600 a 9-byte frame waits 18 + 100 ms.
                if (sleeptime < 5)
                {
                    sleeptime = 5;
                }
                sleeptime += 100;
                Thread.Sleep(sleeptime);

                AddToListBox("RECVD: " + recstring);
                // Only the exact reply "ACK" counts as success; an empty, partial or longer reply
                // is reported as a failure.
                if (recstring == "ACK")
                {
                    VerifyMessage.Text = textBox2.Text + " programmed";
                }
                else
                {
                    VerifyMessage.Text = "Programming " + textBox2.Text + " failed";
                }
            }
            catch (Exception ex)
            {
                // Failures to open or write the port land here instead of in VerifyMessage.
                MessageBox.Show("Error programming key " + ex.Message);
            }
            // Runs after success, failure or an exception, but not after the early returns above.
            groupBoxKeys.Visible = true;
        }
    }
}

/*
 * xUnit tests that drive Form1 through reflection, reading its private fields and calling its
 * private methods by name. Two fakes stand in for the encoder. Encoder runs a Python stub that
 * creates the device path Link and answers on it with a six-character state, so tests that build
 * it before Load get a connected form. QueryAnsweredWith instead opens a pseudo-terminal through
 * libc, points serialPort1 at it and answers one query on a thread. Tests that need no device
 * construct Form1 without showing it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WLKBI2CS_Configuration;
using Xunit;

public class FormTests
{
    // The tests' own port; the newest entry in /dev, so FindSerialPorts selects it.
    const string Link = "/dev/ttyACM7";

    /// <summary>
    /// Keeps the stub process alive for the duration of a using block; Dispose kills it and deletes
    /// Link so the next test's stub can create it again.
    /// </summary>
    sealed class Encoder : IDisposable
    {
        readonly Process process;

        public Encoder(string state)
        {
            // Walks up from the test binaries' folder until one containing "stubs" is found.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
            // The state string is what the encoder reports. As the assertions read it, "13A201" is
            // interface 1, I2C address 0x3A, SPI mode 2, bit order 0 and pull-ups 1.
            var start = new ProcessStartInfo("python3", $"\"{Path.Combine(dir, "stubs", "encoder.py")}\" {Link} --state {state}")
            { UseShellExecute = false, RedirectStandardOutput = true };
            process = Process.Start(start);
            // Polls up to 100 times 50 ms, about 5 s, because the form looks for ports when it
            // loads and Link must exist by then.
            for (int i = 0; i < 100 && !File.Exists(Link); i++) Thread.Sleep(50);
        }

        public void Dispose()
        {
            // The process is killed and awaited before Link is deleted, so the stub cannot
            // recreate the path afterwards.
            process.Kill();
            process.WaitForExit();
            File.Delete(Link);
        }
    }

    /// <summary>
    /// Instance members of either visibility, so Get and Call reach Form1's private fields and
    /// methods.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Members).GetValue(o);
    static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Members).Invoke(o, args);
    /// <summary>
    /// GetProperty without flags finds only public properties, which is enough for the settings
    /// object's fields.
    /// </summary>
    static object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);
    static void SetProp(object o, string name, object value) => o.GetType().GetProperty(name).SetValue(o, value);
    /// <summary>
    /// The log entries oldest first; tests check Last or Skip past earlier entries.
    /// </summary>
    static string[] Log(Form1 form) => Get<ListBox>(form, "listBox1").Items.Cast<object>().Select(x => x.ToString()).ToArray();
    /// <summary>
    /// Single throws unless exactly one key button carries the legend.
    /// </summary>
    static Button Key(Form1 form, string legend) => Get<GroupBox>(form, "groupBoxKeys").Controls.Cast<Button>().Single(b => b.Text == legend);

    /// <summary>
    /// Show raises Form1_Load; DoEvents then runs the queued messages so the form has finished
    /// starting up before the assertions.
    /// </summary>
    static Form1 Load()
    {
        var form = new Form1();
        form.Show();
        Application.DoEvents();
        return form;
    }

    [DllImport("libc")] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
    [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
    [DllImport("libc")] static extern int close(int fd);

    // Plays the encoder over a pseudo-terminal of its own: answers get_interface_settings' query with reply.
    static void QueryAnsweredWith(Form1 form, string reply)
    {
        int master = posix_openpt(0x102); // O_RDWR | O_NOCTTY
        // grantpt and unlockpt must come before the slave side can be opened by path.
        grantpt(master);
        unlockpt(master);
        var port = Get<SerialPort>(form, "serialPort1");
        // The form's own port is redirected to the slave end, so get_interface_settings talks to
        // this peer instead of Link.
        port.PortName = Marshal.PtrToStringAnsi(ptsname(master));
        // Started before the query is sent; one read of up to 64 bytes takes the query, then the
        // canned reply is written back.
        var peer = new Thread(() =>
        {
            read(master, new byte[64], (IntPtr)64);
            byte[] answer = Encoding.ASCII.GetBytes(reply);
            write(master, answer, (IntPtr)answer.Length);
        });
        peer.Start();
        Call(form, "get_interface_settings");
        // Joined before closing, so the master stays open until the reply has been written; both
        // ends are closed so the next call starts on a fresh pair.
        peer.Join();
        port.Close();
        close(master);
    }

    [Fact]
    public void StartLoadsTheFormAndTheKeyTable()
    {
        using (new Encoder("13A201"))
        using (var form = Load())
        {
            Assert.Equal("WLKBI2CS Configuration v4.02", form.Text);
            Assert.Equal(Link, Get<ComboBox>(form, "comboBox1").Text);
            Assert.Equal("9600", Get<ComboBox>(form, "comboBox2").Text);
            Assert.Equal("None", Get<ComboBox>(form, "comboBox3").Text);
            var addresses = Get<ComboBox>(form, "cbI2Cadr").Items;
            // Addresses are two-digit hex strings from 0x08 to 0x77, 112 entries.
            Assert.Equal(new[] { "08", "77" }, new[] { addresses[0], addresses[addresses.Count - 1] });
            Assert.True(Get<bool>(form, "init_complete"));

            var keys = Get<Array>(form, "keydef");
            for (int i = 0; i < keys.Length; i++)
            {
                // Entries 0 to 111 carry HID codes 4 to 115 (index 54 gives 58); the remaining
                // entries are 0 with an empty legend.
                Assert.Equal(i < 112 ? i + 4 : 0, (byte)Call(keys.GetValue(i), "GetHIDcode"));
                if (i >= 112) Assert.Equal("", Call(keys.GetValue(i), "GetKeyLegend"));
            }
            Assert.Equal("ñ", Call(keys.GetValue(54), "GetOutStr"));
        }
    }

    [Fact]
    public void ConnectReadsTheEncoderSettings()
    {
        using (new Encoder("208210"))
        using (var form = Load())
        {
            Assert.True(Get<bool>(form, "connected"));
            Assert.Equal("RECVD: 208210", Log(form).Last());
            var settings = Get<object>(form, "device_settings");
            var expected = new (string combo, string setting, int value)[]
            {
                ("cbInterface", "interface_select", 2), ("cbI2Cadr", "i2c_adr", 8), ("cbSpiMode", "spi_mode", 2),
                ("cbBitOrder", "bit_order", 1), ("cbPullups", "pullups", 0),
            };
            foreach (var (combo, setting, value) in expected)
            {
                // The address combo's index is the address minus 8, so 0x08 sits at index 0; the
                // other combos' indexes equal the values.
                Assert.Equal(combo == "cbI2Cadr" ? value - 8 : value, Get<ComboBox>(form, combo).SelectedIndex);
                Assert.Equal((byte)value, Prop(settings, setting));
            }
            // The fields of SPI are shown, the I2C address is hidden, and nothing is pending.
            Assert.True(Get<ComboBox>(form, "cbSpiMode").Visible && Get<ComboBox>(form, "cbBitOrder").Visible);
            Assert.False(Get<ComboBox>(form, "cbI2Cadr").Visible);
            Assert.False(Get<Button>(form, "btnUpdateI2C").Enabled);
            Assert.False(Get<System.Windows.Forms.Timer>(form, "PA_timer").Enabled);
        }
    }

    [Fact]
    public void UpdateIsAcknowledgedAndReadBack()
    {
        using (new Encoder("13A201"))
        using (var form = Load())
        {
            // Loaded in I2C with nothing pending; then a new address and pull-ups Off are offered.
            var update = Get<Button>(form, "btnUpdateI2C");
            Assert.False(update.Enabled || Get<ComboBox>(form, "cbBitOrder").Visible);
            // Index 72 selects address 0x50.
            Get<ComboBox>(form, "cbI2Cadr").SelectedIndex = 0x50 - 8;
            Get<ComboBox>(form, "cbPullups").SelectedIndex = 0;
            Assert.True(update.Enabled);

            Call(form, "btnUpdateI2C_Click", form, EventArgs.Empty);

            // The frame is "/I", a length byte counting the whole frame (10), the interface, spi
            // mode, bit order and pull-ups as ASCII digits with the address as a raw byte, a zero,
            // then the checksum. Summing 0x2F+0x49+0x0A+0x31+0x50+0x32+0x30+0x30+0x00 gives 0x195,
            // whose low byte 0x95 ends the frame.
            Assert.Equal(new[] { "Sent /I{0A}{31}{50}{32}{30}{30}{00}{95}", "RECVD: ACK", "Success" }, Log(form).Skip(Log(form).Length - 3));
            var settings = Get<object>(form, "device_settings");
            Assert.Equal((byte)0x50, Prop(settings, "i2c_adr"));
            Assert.Equal((byte)0, Prop(settings, "pullups"));
            Assert.False(update.Enabled);

            Call(form, "reconnectToolStripMenuItem_Click", form, EventArgs.Empty);
            // Reading back reports address 50 and pull-ups 0, showing the encoder kept the update.
            Assert.Equal("RECVD: 150200", Log(form).Last());
        }
    }

    [Fact]
    public void ChecksumIsTheByteSumOfTheCountedBytes()
    {
        using (var form = new Form1())
        {
            // Only the first count bytes are summed: 0x2F+0x49+0x06+0x31+0x00 = 0xAF, and the
            // trailing 0x55 is left out.
            Assert.Equal((byte)0xAF, Call(form, "compute_checksum", new byte[] { 0x2F, 0x49, 6, 0x31, 0, 0x55 }, 5));
            // 0xFF+0x02 = 0x101 keeps only its low byte, 0x01.
            Assert.Equal((byte)0x01, Call(form, "compute_checksum", new byte[] { 0xFF, 0x02 }, 2));
        }
    }

    [Fact]
    public void ReplyParserRefusesBadFieldsAndShortReplies()
    {
        using (var form = new Form1())
        {
            var settings = Get<object>(form, "device_settings");
            SetProp(settings, "interface_select", (byte)1);
            SetProp(settings, "i2c_adr", (byte)0x3A);
            SetProp(settings, "spi_mode", (byte)2);

            // Every field of "9009X9" is bad: interface 9, address 0x00 below 0x08, SPI mode 9,
            // bit order X, pull-ups 9. Each is logged, and the stored settings and the interface
            // combo keep their earlier values.
            QueryAnsweredWith(form, "9009X9");
            Assert.Equal(new[] { "RECVD: 9009X9", "Invalid Interface", "I2C Address out of range", "Invalid SPI Mode", "Invalid SPI Bit Order", "Invalid Pullup setting" },
                Log(form).Skip(2));
            Assert.Equal((byte)1, Prop(settings, "interface_select"));
            Assert.Equal((byte)0x3A, Prop(settings, "i2c_adr"));
            Assert.Equal((byte)2, Prop(settings, "spi_mode"));
            Assert.Equal(-1, Get<ComboBox>(form, "cbInterface").SelectedIndex);

            // A reply shorter than six characters is rejected as a whole.
            QueryAnsweredWith(form, "12");
            Assert.Equal("Invalid Response", Log(form).Last());
        }
    }

    [Fact]
    public void UpdateIsOfferedOnlyForChangesOfTheSelectedInterface()
    {
        using (var form = new Form1())
        {
            Call(form, "load_i2c_addresses");
            var settings = Get<object>(form, "device_settings");
            SetProp(settings, "interface_select", (byte)1);
            SetProp(settings, "i2c_adr", (byte)0x3A);
            SetProp(settings, "pullups", (byte)1);
            SetProp(settings, "spi_mode", (byte)2);
            var update = Get<Button>(form, "btnUpdateI2C");
            Action<string, int> select = (combo, index) => Get<ComboBox>(form, combo).SelectedIndex = index;

            // I2C: the SPI mode differs, but only the address and the pull-ups count.
            select("cbInterface", 1);
            select("cbI2Cadr", 0x3A - 8);
            select("cbPullups", 1);
            select("cbSpiMode", 0);
            // Pull-ups equal the stored 1 and the address equals 0x3A, so the differing SPI mode
            // alone leaves Update disabled.
            Call(form, "check_for_interface_update");
            Assert.False(update.Enabled);
            select("cbPullups", 0);
            Assert.True(update.Enabled && (bool)Prop(settings, "pullups_changed"));

            // SPI: the interface itself differs; once it matches, mode, order and pull-ups count.
            select("cbInterface", 2);
            Call(form, "check_for_interface_update");
            Assert.True(update.Enabled && (bool)Prop(settings, "interface_select_changed"));
            SetProp(settings, "interface_select", (byte)2);
            select("cbSpiMode", 2);
            select("cbBitOrder", 0);
            select("cbPullups", 1);
            // With the stored interface now SPI and mode, order and pull-ups all matching, nothing
            // is pending and the pull-ups flag is cleared.
            Assert.False(update.Enabled || (bool)Prop(settings, "pullups_changed"));

            // Serial: only the interface counts.
            select("cbInterface", 0);
            select("cbPullups", 0);
            Call(form, "check_for_interface_update");
            Assert.True(update.Enabled && (bool)Prop(settings, "interface_select_changed"));
            SetProp(settings, "interface_select", (byte)0);
            Call(form, "check_for_interface_update");
            Assert.False(update.Enabled);
        }
    }

    [Fact]
    public void SelectingAKeyHidesTheKeysForItsNewValue()
    {
        using (new Encoder("13A201"))
        using (var form = Load())
        {
            var keys = Get<GroupBox>(form, "groupBoxKeys");
            // 106 key buttons; keys with no assignment carry the tag NO_ASSIGN.
            Assert.Equal(106, keys.Controls.Count);
            Assert.Equal("NO_ASSIGN", Key(form, "CapsLock").Tag);
            var textBox3 = Get<TextBox>(form, "textBox3");
            textBox3.Text = "old";

            Key(form, "F1").PerformClick();

            var textBox2 = Get<TextBox>(form, "textBox2");
            Assert.Equal("F1", textBox2.Text);
            Assert.True(textBox2.Font.Italic);
            Assert.False(keys.Visible);
            // Choosing a key shows its legend in italics, hides the key grid until programming
            // ends and clears any value typed earlier.
            Assert.Equal("", textBox3.Text);
        }
    }

    [Fact]
    public void ProgramKeySendsTheValueAndTellsTheEncodersAnswer()
    {
        using (new Encoder("13A201"))
        using (var form = Load())
        {
            var program = Get<Button>(form, "btnProgramKey");
            var message = Get<Label>(form, "VerifyMessage");
            Key(form, "F1").PerformClick();
            int logged = Log(form).Length;

            program.PerformClick();
            Assert.Equal("Enter a value for the key at position 0", message.Text);
            // An empty value only prompts; nothing is logged or sent.
            Assert.Equal(logged, Log(form).Length);

            Get<TextBox>(form, "textBox3").Text = "Hello";
            program.PerformClick();
            // The length byte 0x0B counts the whole 11-byte frame, and the checksum 0xB3 is the
            // low byte of the sum of the ten bytes before it, 0x2B3.
            Assert.Equal(new[] { "Program Key F1", "Sent /K{0B}{3A}Hello{00}{B3}", "RECVD: ACK" }, Log(form).Skip(logged));
            Assert.Equal("F1 programmed", message.Text);
            Assert.True(Get<GroupBox>(form, "groupBoxKeys").Visible);
        }
    }

    [Fact]
    public void OverrideCheckRefusesWhatCannotBeSent()
    {
        using (var form = new Form1())
        {
            Func<string, (bool, int)> check = s =>
            {
                object result = Call(form, "check_override", s);
                return ((bool)Call(result, "GetStatus"), (int)Call(result, "GetPosition"));
            };
            // The result carries a status and the index of the first character that fails; an
            // empty value fails at 0.
            Assert.Equal((false, 0), check(""));
            Assert.Equal((false, 2), check("ab\u0100c"));
            // 250 characters fail at index 249, while 249 pass; ñ and ¬ pass despite lying above
            // ASCII.
            Assert.Equal((false, 249), check(new string('x', 250)));
            Assert.True(check(new string('x', 249)).Item1);
            Assert.True(check("ñ¬").Item1);
        }
    }
}

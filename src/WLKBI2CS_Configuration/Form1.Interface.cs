/*
 * Lets the user view and change the adapter's interface selection (combo index 0, 1 or 2), I2C
 * address, SPI mode, bit order and pull-up setting over serialPort1. The combo-box handlers call
 * check_for_interface_update, which compares the on-screen choices with the values cached in
 * device_settings and sets per-field change flags, the update button and a blinking indicator
 * driven by PA_timer. The button sends one combined command through update_interface_settings, and
 * get_interface_settings reads the device back into both the combos and the cache. Every command
 * frame is '/', a letter, the total frame length, the payload, a zero byte and a byte-sum
 * checksum. After writing, the sender sleeps and then reads the shared recstring field, which must
 * be filled during the wait.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace WLKBI2CS_Configuration
{
    public partial class Form1 : Form
    {
        private void ProgramAdapterGroup_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Delegates each repaint of the settings group box to drawOutline.
        /// </summary>
        private void settings_Paint(object sender, PaintEventArgs e)
        {
            drawOutline(settings);
        }

        private void lblProgitMsg_Click(object sender, EventArgs e)
        {

        }

        private void label29_Click(object sender, EventArgs e)
        {

        }

        private void numlockFunctionToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void tbi2cadr_MouseClick(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Recomputes which settings differ from the cached device values and enables the update
        /// button only if at least one relevant field differs. The fields checked depend on the
        /// selected interface.
        /// </summary>
        private void check_for_interface_update()
        {
            // Moves focus off the combo box that just changed and onto textBox3.
            textBox3.Focus();

            // All flags and the button are reset first, so each call recomputes them from scratch.
            // A field set back to its stored value stops counting as changed.
            device_settings.interface_select_changed = false;
            device_settings.i2c_adr_changed = false;
            device_settings.pullups_changed = false;
            device_settings.spi_mode_changed = false;
            device_settings.bit_order_changed = false;
            btnUpdateI2C.Enabled = false;

            switch (cbInterface.SelectedIndex)
            {
                case 1:
                    if (device_settings.interface_select != 1) device_settings.interface_select_changed = true;
                    // The combo index plus 8 gives the address: index 0 is 0x08 and index 111 is
                    // 0x77 (119), the range get_interface_settings accepts.
                    if(device_settings.i2c_adr != (cbI2Cadr.SelectedIndex + 8)) device_settings.i2c_adr_changed = true;
                    if (device_settings.pullups != cbPullups.SelectedIndex) device_settings.pullups_changed = true;

                    if (device_settings.interface_select_changed || device_settings.i2c_adr_changed || device_settings.pullups_changed)
                    {
                        btnUpdateI2C.Enabled = true;
                    }
                    break;
                // In SPI mode the I2C address is not compared, so a stale address selection alone
                // never enables the button.
                case 2:
                    if (device_settings.interface_select != 2) device_settings.interface_select_changed = true;
                    if (device_settings.spi_mode != cbSpiMode.SelectedIndex) device_settings.spi_mode_changed = true;
                    if (device_settings.bit_order != cbBitOrder.SelectedIndex) device_settings.bit_order_changed = true;
                    if (device_settings.pullups != cbPullups.SelectedIndex) device_settings.pullups_changed = true;

                    if (device_settings.interface_select_changed || device_settings.spi_mode_changed || device_settings.bit_order_changed || device_settings.pullups_changed)
                    {
                        btnUpdateI2C.Enabled = true;
                    }
                    break;
                // With index 0 only the interface choice itself is compared; address, SPI and
                // pull-up selections are ignored.
                case 0:
                    if (device_settings.interface_select != 0) device_settings.interface_select_changed = true;
                    if (device_settings.interface_select_changed) btnUpdateI2C.Enabled = true;
                    break;

            }
            // While disconnected the button state is still updated, but the timer and indicator
            // are left as they were.
            if (connected)
            {
                PA_timer.Enabled = btnUpdateI2C.Enabled;
                tbUpdate.Visible = btnUpdateI2C.Enabled;
            }
        }

        /// <summary>
        /// Shows the controls for the chosen interface. Index 0 hides them all, index 1 shows the
        /// address and pull-ups, and index 2 shows SPI mode, bit order and pull-ups.
        /// </summary>
        private void cbInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens until init_complete is true, so selection changes made before then
            // neither change visibility nor compute change flags.
            if (init_complete)
            {
                if(cbInterface.SelectedIndex == 0)
                {
                    lbli2c.Visible = false;
                    lblBitOrder.Visible = false;
                    cbBitOrder.Visible = false;
                    cbI2Cadr.Visible = false;
                    cbSpiMode.Visible = false;
                    // Each branch turns the button, timer and indicator off.
                    // check_for_interface_update then decides whether to turn them back on.
                    btnUpdateI2C.Enabled = false;
                    PA_timer.Enabled = false;
                    tbUpdate.Visible = false;
                    lblPullups.Visible = false;
                    cbPullups.Visible = false;
                }
                if(cbInterface.SelectedIndex == 1)
                {
                    // lbli2c is shared. Its text names whichever of cbI2Cadr or cbSpiMode is
                    // visible beside it.
                    lbli2c.Text = "I2C Address 0x:";
                    lbli2c.Visible = true;
                    lblBitOrder.Visible = false;
                    cbBitOrder.Visible = false;
                    cbSpiMode.Visible = false;
                    cbI2Cadr.Visible = true;
                    btnUpdateI2C.Enabled = false;
                    PA_timer.Enabled = false;
                    tbUpdate.Visible = false;
                    lblPullups.Visible = true;
                    cbPullups.Visible = true;
                }
                if(cbInterface.SelectedIndex == 2)
                {
                    lbli2c.Text = "SPI Mode:";
                    lbli2c.Visible = true;
                    lblBitOrder.Visible = true;
                    cbBitOrder.Visible = true;
                    cbI2Cadr.Visible = false;
                    cbSpiMode.Visible = true;
                    btnUpdateI2C.Enabled = false;
                    PA_timer.Enabled = false;
                    tbUpdate.Visible = false;
                    lblPullups.Visible = true;
                    cbPullups.Visible = true;
                }
                
                textBox3.Focus();
                check_for_interface_update();
            }
        }

        private void cbInterface_SelectionChangeCommitted(object sender, EventArgs e)
        {
            
        }

        private void cbI2Cadr_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBox3.Focus();
            check_for_interface_update();
        }

        /// <summary>
        /// Adds the first icount bytes in a byte, so the sum wraps modulo 256. For example, '/'
        /// (0x2F), 'I' (0x49), 0x05 and 0x00 give 0x7D. An icount of zero returns 0.
        /// </summary>
        private byte compute_checksum(byte [] b, int icount)
        {
            byte result = 0;
            int i;
            for(i=0;i<icount;i++)
            {
                result += b[i];
            }
            return result;
        }

        /// <summary>
        /// Sends only the interface selection. It then confirms the change by reading the interface
        /// back through get_interface rather than trusting the ACK alone.
        /// </summary>
        private void update_interface()
        {
            byte interface_digit;
            byte[] sbuffer = new byte[8];
            int sleeptime;

            if (!connected)
            {
                MessageBox.Show("Must be connected to update");
                return;
            }

            try
            {
                // SelectedIndex 0..2 becomes the ASCII digit '0'..'2', since 48 is '0'.
                interface_digit = (byte)(cbInterface.SelectedIndex + 48);
                AddToListBox("Change Active Interface ");

                sbuffer[0] = (byte)'/';
                sbuffer[1] = (byte)'I';
                // Byte 2 holds the total frame length, 6, which matches the count written below.
                // The last two bytes of the 8-byte buffer are never sent.
                sbuffer[2] = 6;
                sbuffer[3] = interface_digit;
                sbuffer[4] = 0;
                sbuffer[5] = compute_checksum(sbuffer, 5);

                // recstring is cleared before the write, so the check after the sleep sees only
                // text that arrived for this command.
                recstring = "";

                if (serialPort1.IsOpen == false)
                {
                    serialPort1.Open();
                }

                serialPort1.Write(sbuffer, 0, 6);
                AddToListBox("Sent /I{06}{" + string.Format("{0:X2}", interface_digit) + "}{00}{" + string.Format("{0:X2}", sbuffer[5]) + "}");

                // Integer division makes this coarse. At 9600 baud, 10000/9600 is 1, giving 20 ms.
                // At 19200 baud or more the quotient is 0, so the minimum of 5 applies. The extra
                // 100 ms is added in every case.
                sleeptime = 10000 / serialPort1.BaudRate * 10 * 2;
                if (sleeptime < 5)
                {
                    sleeptime = 5;
                }
                sleeptime += 100;
                Thread.Sleep(sleeptime);

                AddToListBox("RECVD: " + recstring);
                // An ACK alone is not enough: the interface is queried again and its first element
                // must equal the digit that was sent.
                if (recstring == "ACK")
                {
                    if (get_interface()[0] == interface_digit)
                    {
                        AddToListBox("Success");
                    }
                    else
                    {
                        AddToListBox("UPDATE FAILED");
                    }
                }
                else
                {
                    AddToListBox("UPDATE FAILED");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error updating Interface " + ex.Message);
                return;
            }

        }

        private void clear_change_bits()
        {
            device_settings.interface_select_changed = false;
            device_settings.spi_mode_changed = false;
            device_settings.bit_order_changed = false;
            device_settings.i2c_adr_changed = false;
            device_settings.pullups_changed = false;
        }


        /// <summary>
        /// Queries all interface settings and loads each valid field into its combo box and into
        /// device_settings. Invalid fields are logged and left unchanged.
        /// </summary>
        private void get_interface_settings()
        {
            byte i2c_addr;
            int sleeptime;
            string reply;
            byte[] buffer = new byte[6];

            try
            {
                AddToListBox("Get Interface Settings ");

                buffer[0] = (byte)'/';
                buffer[1] = (byte)'I';
                buffer[2] = 5;
                buffer[3] = 0;
                // The checksum here covers '/', 'I', 5 and 0, so it is 0x7D and the frame sent is
                // 2F 49 05 00 7D.
                buffer[4] = compute_checksum(buffer, 4);

                if (serialPort1.IsOpen == false)
                {
                    serialPort1.Open();
                }

                recstring = "";
                serialPort1.Write(buffer, 0, 5);
                AddToListBox("Sent /I{05}{00}{" + string.Format("{0:X2}", buffer[4]) + "}");

                // At 9600 baud this is 1*25*2 = 50 ms. At 19200 baud or more the quotient is 0 and
                // the 20 ms floor applies. Unlike the update methods, no extra margin is added.
                sleeptime = 10000 / serialPort1.BaudRate * 25 * 2;
                if (sleeptime < 20)
                {
                    sleeptime = 20;
                }
                Thread.Sleep(sleeptime);

                AddToListBox("RECVD: " + recstring);
                reply = recstring;

                // The reply is read as six characters: the interface digit, two hex digits of the
                // I2C address, the SPI mode digit, the bit order digit and the pull-up digit.
                // Extra characters are ignored.
                if (reply.Length >= 6)
                {
                    char c = reply[0];
                    if (c == '0' || c == '1' || c == '2')
                    {
                        // Assigning SelectedIndex raises SelectedIndexChanged while
                        // device_settings is only partly updated. The end of this method resets
                        // any change flags, update button and indicator set in the meantime.
                        cbInterface.SelectedIndex = c - 48;
                        device_settings.interface_select = (byte)cbInterface.SelectedIndex;
                    }
                    else
                    {
                        AddToListBox("Invalid Interface");
                    }
                    char a = reply[1];
                    char b = reply[2];
                    // Decodes the two hex characters. The high digit is taken as a decimal digit
                    // times 16, and a low character above '9' has 55 subtracted, so 'A' becomes
                    // 10. For example, "2A" gives 32+10 = 42 (0x2A).
                    i2c_addr = (byte)((a - 48) * 16);
                    if (b <= '9') i2c_addr = (byte)(i2c_addr + b - 48);
                    else i2c_addr = (byte)(i2c_addr + b - 55);
                    // 8..119 is exactly the range the address combo covers, so index = address - 8
                    // stays within 0..111.
                    if (i2c_addr >= 8 && i2c_addr <= 119)
                    {
                        device_settings.i2c_adr = i2c_addr;
                        cbI2Cadr.SelectedIndex = device_settings.i2c_adr - 8;
                    }
                    else
                    {
                        AddToListBox("I2C Address out of range");
                    }
                    c = reply[3];
                    if (c == '0' || c == '1' || c == '2')
                    {
                        cbSpiMode.SelectedIndex = c - 48;
                        device_settings.spi_mode = (byte)cbSpiMode.SelectedIndex;
                    }
                    else
                    {
                        AddToListBox("Invalid SPI Mode");
                    }
                    c = reply[4];
                    if (c == '0' || c == '1')
                    {
                        cbBitOrder.SelectedIndex = c - 48;
                        device_settings.bit_order = (byte)cbBitOrder.SelectedIndex;
                    }
                    else
                    {
                        AddToListBox("Invalid SPI Bit Order");
                    }
                    c = reply[5];
                    if (c == '0' || c == '1')
                    {
                        cbPullups.SelectedIndex = c - 48;
                        device_settings.pullups = (byte)cbPullups.SelectedIndex;
                    }
                    else
                    {
                        AddToListBox("Invalid Pullup setting");
                    }
                }
                else
                {
                    AddToListBox("Invalid Response");
                }
                // This runs even after a short or invalid reply, so the change flags, the update
                // button and the blinking indicator are cleared no matter how much was parsed.
                clear_change_bits();
                btnUpdateI2C.Enabled = false;
                PA_timer.Enabled = false;
                tbUpdate.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error getting Interface Settings" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Sends the interface, address, SPI mode, bit order and pull-up choices in one frame. The
        /// cache is updated only if the reply is exactly "ACK".
        /// </summary>
        private void update_interface_settings()
        {
            byte interface_digit;
            byte[] sbuffer = new byte[12];
            int sleeptime;

            if (!connected)
            {
                MessageBox.Show("Must be connected to update");
                return;
            }

            byte spi_mode_digit = (byte)(cbSpiMode.SelectedIndex + 48);
            byte bit_order_digit = (byte)(cbBitOrder.SelectedIndex + 48);
            // Unlike the other fields, the address goes out as a raw byte, not an ASCII digit.
            // Index 34 is sent as 0x2A.
            byte I2C_address = (byte)(cbI2Cadr.SelectedIndex + 8);
            byte pullups_digit = (byte)(cbPullups.SelectedIndex + 48);

            try
            {
                interface_digit = (byte)(cbInterface.SelectedIndex + 48);
                AddToListBox("Update Interface Settings");

                sbuffer[0] = (byte)'/';
                sbuffer[1] = (byte)'I';
                // The frame is 10 bytes long: '/', 'I', length, five settings, a zero byte and a
                // checksum over the first nine. The last two buffer bytes are unused.
                sbuffer[2] = 10;
                sbuffer[3] = interface_digit;
                sbuffer[4] = I2C_address;
                sbuffer[5] = spi_mode_digit;
                sbuffer[6] = bit_order_digit;
                sbuffer[7] = pullups_digit;
                sbuffer[8] = 0;
                sbuffer[9] = compute_checksum(sbuffer, 9);

                recstring = "";

                if (serialPort1.IsOpen == false)
                {
                    serialPort1.Open();
                }

                serialPort1.Write(sbuffer, 0, 10);
                AddToListBox("Sent /I{0A}{" + string.Format("{0:X2}", interface_digit) + "}{" 
                    + string.Format("{0:X2}", I2C_address) + "}{"
                    + string.Format("{0:X2}", spi_mode_digit) + "}{"
                    + string.Format("{0:X2}", bit_order_digit) + "}{"
                    + string.Format("{0:X2}", pullups_digit) + "}{00}{"
                    + string.Format("{0:X2}", sbuffer[9]) + "}");

                // At 9600 baud this gives 1*30*2 = 60 ms, plus 200 ms, so 260 ms. Faster rates
                // fall to the 20 ms floor and become 220 ms.
                sleeptime = 10000 / serialPort1.BaudRate * 30 * 2;
                if (sleeptime < 20)
                {
                    sleeptime = 20;
                }
                sleeptime += 200;

                Thread.Sleep(sleeptime);

                AddToListBox("RECVD: " + recstring);
                // On success the cache takes the on-screen values and the flags are cleared. On
                // failure both are left as they were, so the mismatch is still detected on the
                // next selection change.
                if (recstring == "ACK")
                { 
                    device_settings.interface_select = (byte)cbInterface.SelectedIndex;
                    device_settings.spi_mode = (byte)cbSpiMode.SelectedIndex;
                    device_settings.bit_order = (byte)cbBitOrder.SelectedIndex;
                    device_settings.i2c_adr = (byte)(cbI2Cadr.SelectedIndex + 8);
                    device_settings.pullups = (byte)cbPullups.SelectedIndex;

                    clear_change_bits();
                    AddToListBox("Success");
                }
                else
                {
                    AddToListBox("UPDATE FAILED to ack");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error updating Interface " + ex.Message);
                return;
            }

        }


        /// <summary>
        /// Sends the '/A' address command and then checks the result by reading the address back.
        /// </summary>
        private void update_i2c_address()
        {
            byte address;
            byte[] sbuffer = new byte[8];
            int sleeptime;

            if (!connected)
            {
                MessageBox.Show("Must be connected to update");
                return;
            }

            try
            {
                // Parses the combo's displayed text as hexadecimal. Text that is not a hex value
                // in 0..255 throws and ends in the catch below.
                address = Convert.ToByte(cbI2Cadr.Text, 16);
                AddToListBox("Update I2C Address ");

                sbuffer[0] = (byte)'/';
                sbuffer[1] = (byte)'A';
                sbuffer[2] = 6;
                sbuffer[3] = address;
                sbuffer[4] = 0;
                sbuffer[5] = compute_checksum(sbuffer, 5);

                recstring = "";

                if (serialPort1.IsOpen == false)
                {
                    serialPort1.Open();
                }

                serialPort1.Write(sbuffer, 0, 6);
                AddToListBox("Sent /A{06}{" + string.Format("{0:X2}", address) + "}{00}{" + string.Format("{0:X2}", sbuffer[5]) + "}");

                sleeptime = 10000 / serialPort1.BaudRate * 12 * 2;
                if (sleeptime < 5)
                {
                    sleeptime = 5;
                }
                sleeptime += 100;
                Thread.Sleep(sleeptime);

                AddToListBox("RECVD: " + recstring);
                // Success is judged only by the read-back string matching the combo text. The
                // received reply is logged but not checked.
                if (get_I2C_address() == cbI2Cadr.Text)
                {
                    AddToListBox("Success");
                }
                else
                {
                    AddToListBox("UPDATE FAILED");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error updating I2C address " + ex.Message);
                return;
            }

        }


        /// <summary>
        /// Sends SPI mode and bit order with the '/M' command and verifies them by reading both
        /// back through get_spi_mode.
        /// </summary>
        private void update_spi_mode()
        {
            int sleeptime;
            byte mode = (byte)cbSpiMode.SelectedIndex;
            byte order = (byte)cbBitOrder.SelectedIndex;
            byte[] buffer = new byte[8];

            if (!connected)
            {
                MessageBox.Show("Must be connected to update");
                return;
            }

            try
            {
                // The raw indices assigned above are replaced here by their ASCII digits, which
                // are what the frame carries.
                mode = (byte)(cbSpiMode.SelectedIndex + 48);
                order = (byte)(cbBitOrder.SelectedIndex + 48);

                AddToListBox("Update Mode & Bit Order ");

                buffer[0] = (byte)'/';
                buffer[1] = (byte)'M';
                // The frame is 7 bytes, which matches the count written. The checksum covers the
                // first six bytes.
                buffer[2] = 7;
                buffer[3] = mode;
                buffer[4] = order;
                buffer[5] = 0;
                buffer[6] = compute_checksum(buffer, 6);

                recstring = "";

                if (serialPort1.IsOpen == false)
                {
                    serialPort1.Open();
                }
                serialPort1.Write(buffer, 0, 7);
                AddToListBox("Sent /M{06}" + (char)mode + (char)order + "{00}{" + string.Format("{0:X2}", buffer[5]) + "}");

                sleeptime = 10000 / serialPort1.BaudRate * 12 * 2;
                if (sleeptime < 5)
                {
                    sleeptime = 5;
                }
                sleeptime += 100;
                Thread.Sleep(sleeptime);

                AddToListBox("RECVD: " + recstring);
                // The read-back must equal the two sent digits in order, for example "10" for mode
                // index 1 and bit order index 0.
                var read_back = get_spi_mode();
                var expected = "";
                expected += (char)mode;
                expected += (char)order;

                if (read_back == expected)
                {
                    AddToListBox("Success");
                }
                else
                {
                    AddToListBox("UPDATE FAILED");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error updating SPI Mode & Bit Order " + ex.Message);
                return;
            }

        }

        private void tbi2cadr_TextChanged(object sender, EventArgs e)
        {
            
        }

        private void tbIface_TextChanged(object sender, EventArgs e)
        {
            
        }

        private void lbliface_update_MouseClick(object sender, MouseEventArgs e)
        {
            
        }

        private void lbliface_update_Click(object sender, EventArgs e)
        {
            
        }

        private void tbIface_Enter(object sender, EventArgs e)
        {
        }

        private void tbi2cadr_Enter(object sender, EventArgs e)
        {
        }

        private void label12_Click(object sender, EventArgs e)
        {

        }

        private void cbBitOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            check_for_interface_update();
        }

        private void cbSpiMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            check_for_interface_update();
        }

        /// <summary>
        /// Sends the combined update only when some change flag is set. Either way the button and
        /// blinking indicator are turned off afterwards, even if the send failed.
        /// </summary>
        private void btnUpdateI2C_Click(object sender, EventArgs e)
        {
            if (device_settings.interface_select_changed || device_settings.i2c_adr_changed || device_settings.spi_mode_changed || device_settings.bit_order_changed || device_settings.pullups_changed)
            {
                update_interface_settings();
            }
            btnUpdateI2C.Enabled = false;
            PA_timer.Enabled = false;
            tbUpdate.Visible = false;
        }

        /// <summary>
        /// Each tick flips the indicator's visibility, which makes it blink while the timer is
        /// enabled.
        /// </summary>
        private void PA_timer_Tick(object sender, EventArgs e)
        {
            tbUpdate.Visible = !tbUpdate.Visible;
        }

        private void cbBitOrder_SelectionChangeCommitted(object sender, EventArgs e)
        {

        }

        private void cbI2Cadr_SelectionChangeCommitted(object sender, EventArgs e)
        {

        }

        private void progressBar1_Click(object sender, EventArgs e)
        {

        }

        private void cbPullups_SelectedIndexChanged(object sender, EventArgs e)
        {
            check_for_interface_update();
        }

        private void settings_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Delegates each repaint of the I2C/SPI group box to drawOutline.
        /// </summary>
        private void gbI2Cspi_Paint(object sender, PaintEventArgs e)
        {
            drawOutline(gbI2Cspi);
        }

        /// <summary>
        /// Disposes the designer's components container only on an explicit dispose, not from a
        /// finalizer, then lets the base Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

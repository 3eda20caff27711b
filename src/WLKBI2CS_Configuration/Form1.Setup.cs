/*
 * Builds the configuration form's key table and sets up its serial link, I2C address list and
 * startup state. Form1_Load drives the startup: it lists the COM ports, picks a default baud rate
 * and parity, and opens the port through setup_serial. It then creates a blank KBKey for every
 * slot of keydef and rdkey and has setupkeys fill keydef with HID codes, output strings, legends
 * and Windows key values. It then fills the interface and address boxes, reconnects and finally
 * sets init_complete. The form also holds kb_Click, which takes the chosen key from an on-screen
 * button, and drawOutline, which draws a border on a group box.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace WLKBI2CS_Configuration
{
    public partial class Form1 : Form
    {
        //fill in keyinfo with HID codes and key strings
        private void setupkeys()
        {
            // Every entry gets four values: the HID code sent for the key, the string it stands
            // for, the legend shown to the user, and the Windows Keys value used to match a key
            // press. All of these set values on KBKey objects that Form1_Load must create first. A
            // null slot or an array shorter than 112 entries throws here, and the catch below
            // reports it.
            try
            {
                // The HID code is always the array index plus 4, here and in setup_Fkeys, so the
                // table is ordered by HID code. For example, Space is keydef[40] with code 44, and
                // F24 is keydef[111] with code 0x73 (115).
                keydef[0].SetHIDcode(4);
                keydef[0].SetOutStr("a");
                keydef[0].SetKeyLegend("A");
                keydef[0].SetKey(Keys.A);

                keydef[1].SetHIDcode(5);
                keydef[1].SetOutStr("b");
                keydef[1].SetKeyLegend("B");
                keydef[1].SetKey(Keys.B);

                keydef[2].SetHIDcode(6);
                keydef[2].SetOutStr("c");
                keydef[2].SetKeyLegend("C");
                keydef[2].SetKey(Keys.C);

                keydef[3].SetHIDcode(7);
                keydef[3].SetOutStr("d");
                keydef[3].SetKeyLegend("D");
                keydef[3].SetKey(Keys.D);

                keydef[4].SetHIDcode(8);
                keydef[4].SetOutStr("e");
                keydef[4].SetKeyLegend("E");
                keydef[4].SetKey(Keys.E);

                keydef[5].SetHIDcode(9);
                keydef[5].SetOutStr("f");
                keydef[5].SetKeyLegend("F");
                keydef[5].SetKey(Keys.F);

                keydef[6].SetHIDcode(10);
                keydef[6].SetOutStr("g");
                keydef[6].SetKeyLegend("G");
                keydef[6].SetKey(Keys.G);

                keydef[7].SetHIDcode(11);
                keydef[7].SetOutStr("h");
                keydef[7].SetKeyLegend("H");
                keydef[7].SetKey(Keys.H);

                keydef[8].SetHIDcode(12);
                keydef[8].SetOutStr("i");
                keydef[8].SetKeyLegend("I");
                keydef[8].SetKey(Keys.I);

                keydef[9].SetHIDcode(13);
                keydef[9].SetOutStr("j");
                keydef[9].SetKeyLegend("J");
                keydef[9].SetKey(Keys.J);

                keydef[10].SetHIDcode(14);
                keydef[10].SetOutStr("k");
                keydef[10].SetKeyLegend("K");
                keydef[10].SetKey(Keys.K);

                keydef[11].SetHIDcode(15);
                keydef[11].SetOutStr("l");
                keydef[11].SetKeyLegend("L");
                keydef[11].SetKey(Keys.L);

                keydef[12].SetHIDcode(16);
                keydef[12].SetOutStr("m");
                keydef[12].SetKeyLegend("M");
                keydef[12].SetKey(Keys.M);

                keydef[13].SetHIDcode(17);
                keydef[13].SetOutStr("n");
                keydef[13].SetKeyLegend("N");
                keydef[13].SetKey(Keys.N);

                keydef[14].SetHIDcode(18);
                keydef[14].SetOutStr("o");
                keydef[14].SetKeyLegend("O");
                keydef[14].SetKey(Keys.O);

                keydef[15].SetHIDcode(19);
                keydef[15].SetOutStr("p");
                keydef[15].SetKeyLegend("P");
                keydef[15].SetKey(Keys.P);

                keydef[16].SetHIDcode(20);
                keydef[16].SetOutStr("q");
                keydef[16].SetKeyLegend("Q");
                keydef[16].SetKey(Keys.Q);

                keydef[17].SetHIDcode(21);
                keydef[17].SetOutStr("r");
                keydef[17].SetKeyLegend("R");
                keydef[17].SetKey(Keys.R);

                keydef[18].SetHIDcode(22);
                keydef[18].SetOutStr("s");
                keydef[18].SetKeyLegend("S");
                keydef[18].SetKey(Keys.S);

                keydef[19].SetHIDcode(23);
                keydef[19].SetOutStr("t");
                keydef[19].SetKeyLegend("T");
                keydef[19].SetKey(Keys.T);

                keydef[20].SetHIDcode(24);
                keydef[20].SetOutStr("u");
                keydef[20].SetKeyLegend("U");
                keydef[20].SetKey(Keys.U);

                keydef[21].SetHIDcode(25);
                keydef[21].SetOutStr("v");
                keydef[21].SetKeyLegend("V");
                keydef[21].SetKey(Keys.V);

                keydef[22].SetHIDcode(26);
                keydef[22].SetOutStr("w");
                keydef[22].SetKeyLegend("W");
                keydef[22].SetKey(Keys.W);

                keydef[23].SetHIDcode(27);
                keydef[23].SetOutStr("x");
                keydef[23].SetKeyLegend("X");
                keydef[23].SetKey(Keys.X);

                keydef[24].SetHIDcode(28);
                keydef[24].SetOutStr("y");
                keydef[24].SetKeyLegend("Y");
                keydef[24].SetKey(Keys.Y);

                keydef[25].SetHIDcode(29);
                keydef[25].SetOutStr("z");
                keydef[25].SetKeyLegend("Z");
                keydef[25].SetKey(Keys.Z);

                // The digits follow the HID order, in which 0 comes after 9. So "0" is keydef[35]
                // with code 39, and not the entry before "1".
                keydef[26].SetHIDcode(30);
                keydef[26].SetOutStr("1");
                keydef[26].SetKeyLegend("1");
                keydef[26].SetKey(Keys.D1);

                keydef[27].SetHIDcode(31);
                keydef[27].SetOutStr("2");
                keydef[27].SetKeyLegend("2");
                keydef[27].SetKey(Keys.D2);

                keydef[28].SetHIDcode(32);
                keydef[28].SetOutStr("3");
                keydef[28].SetKeyLegend("3");
                keydef[28].SetKey(Keys.D3);

                keydef[29].SetHIDcode(33);
                keydef[29].SetOutStr("4");
                keydef[29].SetKeyLegend("4");
                keydef[29].SetKey(Keys.D4);

                keydef[30].SetHIDcode(34);
                keydef[30].SetOutStr("5");
                keydef[30].SetKeyLegend("5");
                keydef[30].SetKey(Keys.D5);

                keydef[31].SetHIDcode(35);
                keydef[31].SetOutStr("6");
                keydef[31].SetKeyLegend("6");
                keydef[31].SetKey(Keys.D6);

                keydef[32].SetHIDcode(36);
                keydef[32].SetOutStr("7");
                keydef[32].SetKeyLegend("7");
                keydef[32].SetKey(Keys.D7);

                keydef[33].SetHIDcode(37);
                keydef[33].SetOutStr("8");
                keydef[33].SetKeyLegend("8");
                keydef[33].SetKey(Keys.D8);

                keydef[34].SetHIDcode(38);
                keydef[34].SetOutStr("9");
                keydef[34].SetKeyLegend("9");
                keydef[34].SetKey(Keys.D9);

                keydef[35].SetHIDcode(39);
                keydef[35].SetOutStr("0");
                keydef[35].SetKeyLegend("0");
                keydef[35].SetKey(Keys.D0);

                // For Enter, ESC, BackSpace and TAB, the output string is the control character
                // itself ("\r", escape, "\b", "\t"), and not printable text.
                keydef[36].SetHIDcode(40);
                keydef[36].SetOutStr("\r");
                keydef[36].SetKeyLegend("Enter");
                keydef[36].SetKey(Keys.Enter);

                keydef[37].SetHIDcode(41);
                keydef[37].SetOutStr("\x1b");
                keydef[37].SetKeyLegend("ESC");
                keydef[37].SetKey(Keys.Escape);

                keydef[38].SetHIDcode(42);
                keydef[38].SetOutStr("\b");
                keydef[38].SetKeyLegend("BackSpace");
                keydef[38].SetKey(Keys.Back);

                keydef[39].SetHIDcode(43);
                keydef[39].SetOutStr("\t");
                keydef[39].SetKeyLegend("TAB");
                keydef[39].SetKey(Keys.Tab);

                keydef[40].SetHIDcode(44);
                keydef[40].SetOutStr(" ");
                keydef[40].SetKeyLegend("Space");
                keydef[40].SetKey(Keys.Space);

                keydef[41].SetHIDcode(45);
                keydef[41].SetOutStr("-");
                keydef[41].SetKeyLegend("-");
                keydef[41].SetKey(Keys.OemMinus);

                keydef[42].SetHIDcode(46);
                keydef[42].SetOutStr("=");
                keydef[42].SetKeyLegend("=");
                keydef[42].SetKey(Keys.Oemplus);

                keydef[43].SetHIDcode(47);
                keydef[43].SetOutStr("[");
                keydef[43].SetKeyLegend("[");
                keydef[43].SetKey(Keys.OemOpenBrackets);

                keydef[44].SetHIDcode(48);
                keydef[44].SetOutStr("]");
                keydef[44].SetKeyLegend("]");
                keydef[44].SetKey(Keys.OemCloseBrackets);

                keydef[45].SetHIDcode(49);
                keydef[45].SetOutStr("\\");
                keydef[45].SetKeyLegend("\\");
                keydef[45].SetKey(Keys.OemPipe);

                // Entry 46 has an empty output string and an empty legend. It also shares
                // Keys.Oemtilde with entry 49, so a search by Keys value can match either of the
                // two.
                keydef[46].SetHIDcode(50);
                //I don't think this works on some keyboards. It's something called '#/~'
                //used for non-US keyboards
                keydef[46].SetOutStr("");
                keydef[46].SetKeyLegend("");
                keydef[46].SetKey(Keys.Oemtilde);

                keydef[47].SetHIDcode(51);
                keydef[47].SetOutStr(";");
                keydef[47].SetKeyLegend("Semicolon");
                keydef[47].SetKey(Keys.OemSemicolon);

                keydef[48].SetHIDcode(52);
                keydef[48].SetOutStr("'");
                keydef[48].SetKeyLegend("Apostrophe");
                keydef[48].SetKey(Keys.OemQuotes);

                keydef[49].SetHIDcode(53);
                //I think the grave accent key may not work on some
                //keyboards. It's something called the 'Keyboard Grave Accent/Tilde'
                keydef[49].SetOutStr("`");
                keydef[49].SetKeyLegend("`");
                // This is the second entry with Keys.Oemtilde (see keydef[46]). Which entry a
                // lookup by Keys value returns depends on the order in which it scans the table.
                keydef[49].SetKey(Keys.Oemtilde);

                keydef[50].SetHIDcode(54);
                keydef[50].SetOutStr(",");
                keydef[50].SetKeyLegend("Comma");
                keydef[50].SetKey(Keys.Oemcomma);

                keydef[51].SetHIDcode(55);
                keydef[51].SetOutStr(".");
                keydef[51].SetKeyLegend("Period");
                keydef[51].SetKey(Keys.OemPeriod);

                keydef[52].SetHIDcode(56);
                keydef[52].SetOutStr("/");
                keydef[52].SetKeyLegend("/");
                keydef[52].SetKey(Keys.OemQuestion);

                // CapsLock has a legend but an empty output string.
                keydef[53].SetHIDcode(57);
                keydef[53].SetOutStr("");
                keydef[53].SetKeyLegend("CapsLock");
                keydef[53].SetKey(Keys.Capital);

                // From F1 onward, most keys that produce no text get one distinct non-ASCII
                // character as their output string, so each key still has a string of its own.
                keydef[54].SetHIDcode(58);
                keydef[54].SetOutStr("ñ");
                keydef[54].SetKeyLegend("F1");
                keydef[54].SetKey(Keys.F1);

                keydef[55].SetHIDcode(59);
                keydef[55].SetOutStr("ò");
                keydef[55].SetKeyLegend("F2");
                keydef[55].SetKey(Keys.F2);

                keydef[56].SetHIDcode(60);
                keydef[56].SetOutStr("ó");
                keydef[56].SetKeyLegend("F3");
                keydef[56].SetKey(Keys.F3);

                keydef[57].SetHIDcode(61);
                keydef[57].SetOutStr("ô");
                keydef[57].SetKeyLegend("F4");
                keydef[57].SetKey(Keys.F4);

                keydef[58].SetHIDcode(62);
                keydef[58].SetOutStr("õ");
                keydef[58].SetKeyLegend("F5");
                keydef[58].SetKey(Keys.F5);

                keydef[59].SetHIDcode(63);
                keydef[59].SetOutStr("ö");
                keydef[59].SetKeyLegend("F6");
                keydef[59].SetKey(Keys.F6);

                keydef[60].SetHIDcode(64);
                keydef[60].SetOutStr("÷");
                keydef[60].SetKeyLegend("F7");
                keydef[60].SetKey(Keys.F7);

                keydef[61].SetHIDcode(65);
                keydef[61].SetOutStr("ø");
                keydef[61].SetKeyLegend("F8");
                keydef[61].SetKey(Keys.F8);

                keydef[62].SetHIDcode(66);
                keydef[62].SetOutStr("ù");
                keydef[62].SetKeyLegend("F9");
                keydef[62].SetKey(Keys.F9);

                keydef[63].SetHIDcode(67);
                keydef[63].SetOutStr("ú");
                keydef[63].SetKeyLegend("F10");
                keydef[63].SetKey(Keys.F10);

                keydef[64].SetHIDcode(68);
                keydef[64].SetOutStr("û");
                keydef[64].SetKeyLegend("F11");
                keydef[64].SetKey(Keys.F11);

                keydef[65].SetHIDcode(69);
                keydef[65].SetOutStr("ü");
                keydef[65].SetKeyLegend("F12");
                keydef[65].SetKey(Keys.F12);

                keydef[66].SetHIDcode(70);
                keydef[66].SetOutStr("ý");
                keydef[66].SetKeyLegend("PrtScrn");
                keydef[66].SetKey(Keys.Snapshot);

                keydef[67].SetHIDcode(71);
                keydef[67].SetOutStr("þ");
                keydef[67].SetKeyLegend("ScrlLk");
                keydef[67].SetKey(Keys.Scroll);

                keydef[68].SetHIDcode(72);
                keydef[68].SetOutStr("ÿ");
                keydef[68].SetKeyLegend("Pause");
                keydef[68].SetKey(Keys.Pause);

                keydef[69].SetHIDcode(73);
                keydef[69].SetOutStr("À");
                keydef[69].SetKeyLegend("Insert");
                keydef[69].SetKey(Keys.Insert);

                keydef[70].SetHIDcode(74);
                keydef[70].SetOutStr("Á");
                keydef[70].SetKeyLegend("Home");
                keydef[70].SetKey(Keys.Home);

                keydef[71].SetHIDcode(75);
                keydef[71].SetOutStr("Â");
                keydef[71].SetKeyLegend("PgUP");
                keydef[71].SetKey(Keys.PageUp);

                keydef[72].SetHIDcode(76);
                keydef[72].SetOutStr("Ã");
                keydef[72].SetKeyLegend("Delete");
                keydef[72].SetKey(Keys.Delete);

                keydef[73].SetHIDcode(77);
                keydef[73].SetOutStr("Ä");
                keydef[73].SetKeyLegend("End");
                keydef[73].SetKey(Keys.End);

                keydef[74].SetHIDcode(78);
                keydef[74].SetOutStr("Å");
                keydef[74].SetKeyLegend("PgDN");
                keydef[74].SetKey(Keys.PageDown);

                // The arrows follow the HID order Right, Left, Down, Up (codes 79 to 82), and not
                // the order of the keys on the keyboard.
                keydef[75].SetHIDcode(79);
                keydef[75].SetOutStr("Ý");
                keydef[75].SetKeyLegend("RightARR");
                keydef[75].SetKey(Keys.Right);

                keydef[76].SetHIDcode(80);
                keydef[76].SetOutStr("Û");
                keydef[76].SetKeyLegend("LeftARR");
                keydef[76].SetKey(Keys.Left);

                keydef[77].SetHIDcode(81);
                keydef[77].SetOutStr("Ü");
                keydef[77].SetKeyLegend("DownARR");
                keydef[77].SetKey(Keys.Down);

                keydef[78].SetHIDcode(82);
                keydef[78].SetOutStr("Ú");
                keydef[78].SetKeyLegend("UpARR");
                keydef[78].SetKey(Keys.Up);

                // NumLock has both an empty output string and an empty legend.
                keydef[79].SetHIDcode(83);
                keydef[79].SetOutStr("");
                keydef[79].SetKeyLegend("");
                keydef[79].SetKey(Keys.NumLock);

                keydef[80].SetHIDcode(84);
                keydef[80].SetOutStr("Æ");
                keydef[80].SetKeyLegend("KP/");
                keydef[80].SetKey(Keys.Divide);

                keydef[81].SetHIDcode(85);
                keydef[81].SetOutStr("Ç");
                keydef[81].SetKeyLegend("KP*");
                keydef[81].SetKey(Keys.Multiply);

                keydef[82].SetHIDcode(86);
                keydef[82].SetOutStr("È");
                keydef[82].SetKeyLegend("KP-");
                keydef[82].SetKey(Keys.Subtract);

                keydef[83].SetHIDcode(87);
                keydef[83].SetOutStr("É");
                keydef[83].SetKeyLegend("KP+");
                keydef[83].SetKey(Keys.Add);

                // The keypad Enter uses the same Keys.Enter value as keydef[36], so the two
                // entries can't be told apart by Keys value alone.
                keydef[84].SetHIDcode(88);
                keydef[84].SetOutStr("Ê");
                keydef[84].SetKeyLegend("KPenter");
                keydef[84].SetKey(Keys.Enter);

                // The keypad digits, and KPinsert and KPdelete below, reuse the Keys values of the
                // navigation entries keydef[69] to keydef[78] (End, Down, PageDown and so on).
                // They differ only in HID code, output string and legend.
                keydef[85].SetHIDcode(89);
                keydef[85].SetOutStr("Ñ");
                keydef[85].SetKeyLegend("KP1");
                keydef[85].SetKey(Keys.End);

                keydef[86].SetHIDcode(90);
                keydef[86].SetOutStr("Ò");
                keydef[86].SetKeyLegend("KP2");
                keydef[86].SetKey(Keys.Down);

                keydef[87].SetHIDcode(91);
                keydef[87].SetOutStr("Ó");
                keydef[87].SetKeyLegend("KP3");
                keydef[87].SetKey(Keys.PageDown);

                keydef[88].SetHIDcode(92);
                keydef[88].SetOutStr("Ô");
                keydef[88].SetKeyLegend("KP4");
                keydef[88].SetKey(Keys.Left);

                keydef[89].SetHIDcode(93);
                keydef[89].SetOutStr("Õ");
                keydef[89].SetKeyLegend("KP5");
                keydef[89].SetKey(Keys.Clear);

                keydef[90].SetHIDcode(94);
                keydef[90].SetOutStr("Ö");
                keydef[90].SetKeyLegend("KP6");
                keydef[90].SetKey(Keys.Right);

                keydef[91].SetHIDcode(95);
                keydef[91].SetOutStr("×");
                keydef[91].SetKeyLegend("KP7");
                keydef[91].SetKey(Keys.Home);

                keydef[92].SetHIDcode(96);
                keydef[92].SetOutStr("Ø");
                keydef[92].SetKeyLegend("KP8");
                keydef[92].SetKey(Keys.Up);

                keydef[93].SetHIDcode(97);
                keydef[93].SetOutStr("Ù");
                keydef[93].SetKeyLegend("KP9");
                keydef[93].SetKey(Keys.PageUp);

                keydef[94].SetHIDcode(98);
                keydef[94].SetOutStr("Ð");
                keydef[94].SetKeyLegend("KPinsert");
                keydef[94].SetKey(Keys.Insert);

                keydef[95].SetHIDcode(99);
                keydef[95].SetOutStr("Þ");
                keydef[95].SetKeyLegend("KPdelete");
                keydef[95].SetKey(Keys.Delete);

                // setup_Fkeys runs inside this try, so any exception it throws is reported by the
                // same message box.
                setup_Fkeys();
            }
            catch (Exception ex)
            {
                // When an error occurs, the entries already filled keep their values. Every later
                // entry keeps the blank placeholder made in Form1_Load.
                MessageBox.Show("Error during setupkeys. " + ex.ToString(), "Setup Keys Error");
            }
        }
        /// <summary>
        /// Fills keydef[96] to keydef[111], which covers HID codes 0x64 to 0x73. It then resets any
        /// slots from MAX_KEYS to numkeys - 1. It is only called from setupkeys, and it depends on
        /// the same objects already existing.
        /// </summary>
        private void setup_Fkeys()
        {

            // Codes 0x64 to 0x67 get no output, no legend and Keys.None. They keep their slots
            // only so that the index + 4 rule still holds for the function keys after them.
            keydef[96].SetHIDcode(0x64);
            keydef[96].SetOutStr("");
            keydef[96].SetKeyLegend("");
            keydef[96].SetKey(Keys.None);

            keydef[97].SetHIDcode(0x65);
            keydef[97].SetOutStr("");
            keydef[97].SetKeyLegend("");
            keydef[97].SetKey(Keys.None);

            keydef[98].SetHIDcode(0x66);
            keydef[98].SetOutStr("");
            keydef[98].SetKeyLegend("");
            keydef[98].SetKey(Keys.None);

            keydef[99].SetHIDcode(0x67);
            keydef[99].SetOutStr("");
            keydef[99].SetKeyLegend("");
            keydef[99].SetKey(Keys.None);

            // F13 to F24 go on with the same rule: keydef[100] gets 100 + 4 = 0x68, and
            // keydef[111] gets 0x73.
            keydef[100].SetHIDcode(0x68);
            keydef[100].SetOutStr("¡");
            keydef[100].SetKeyLegend("F13");
            keydef[100].SetKey(Keys.F13);

            keydef[101].SetHIDcode(0x69);
            keydef[101].SetOutStr("¢");
            keydef[101].SetKeyLegend("F14");
            keydef[101].SetKey(Keys.F14);

            keydef[102].SetHIDcode(0x6A);
            keydef[102].SetOutStr("£");
            keydef[102].SetKeyLegend("F15");
            keydef[102].SetKey(Keys.F15);
            
            keydef[103].SetHIDcode(0x6B);
            keydef[103].SetOutStr("¤");
            keydef[103].SetKeyLegend("F16");
            keydef[103].SetKey(Keys.F16);

            
            keydef[104].SetHIDcode(0x6C);
            keydef[104].SetOutStr("¥");
            keydef[104].SetKeyLegend("F17");
            keydef[104].SetKey(Keys.F17);
            
            keydef[105].SetHIDcode(0x6D);
            keydef[105].SetOutStr("¦");
            keydef[105].SetKeyLegend("F18");
            keydef[105].SetKey(Keys.F18);
            
            keydef[106].SetHIDcode(0x6E);
            keydef[106].SetOutStr("§");
            keydef[106].SetKeyLegend("F19");
            keydef[106].SetKey(Keys.F19);
            
            keydef[107].SetHIDcode(0x6F);
            keydef[107].SetOutStr("¨");
            keydef[107].SetKeyLegend("F20");
            keydef[107].SetKey(Keys.F20);

            keydef[108].SetHIDcode(0x70);
            keydef[108].SetOutStr("©");
            keydef[108].SetKeyLegend("F21");
            keydef[108].SetKey(Keys.F21);
            
            keydef[109].SetHIDcode(0x71);
            keydef[109].SetOutStr("ª");
            keydef[109].SetKeyLegend("F22");
            keydef[109].SetKey(Keys.F22);
            
            keydef[110].SetHIDcode(0x72);
            keydef[110].SetOutStr("«");
            keydef[110].SetKeyLegend("F23");
            keydef[110].SetKey(Keys.F23);
            
            keydef[111].SetHIDcode(0x73);
            keydef[111].SetOutStr("¬");
            keydef[111].SetKeyLegend("F24");
            keydef[111].SetKey(Keys.F24);

            // no codes above F24 yet

            for (int i = MAX_KEYS; i < numkeys; ++i)
            {
                // Each slot from MAX_KEYS up to numkeys - 1 is set to code 0, empty strings and
                // Keys.None. If MAX_KEYS is greater than or equal to numkeys, the loop does
                // nothing.
                keydef[i].SetHIDcode(0);
                keydef[i].SetOutStr("");
                keydef[i].SetKeyLegend("");
                keydef[i].SetKey(Keys.None);
            }

        }

        /// <summary>
        /// Closes the port if it is open, applies the baud rate, stop bits, port name and parity
        /// from the three combo boxes, and opens the port again. It is called from Form1_Load after
        /// those boxes have selections.
        /// </summary>
        private void setup_serial()
        {
            try
            {
                // Connection state and buttons are reset before anything can fail. So if Open
                // throws, the form still shows that it is not connected, because nothing here sets
                // connected back to true.
                connected = false;
                enable_buttons(connected);
                // The port is closed first because System.IO.Ports.SerialPort doesn't allow
                // PortName to change while the port is open.
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }

                // If no baud rate is selected, the port keeps whatever rate it had before. The
                // same applies to the port name below.
                if(comboBox2.SelectedItem != null)
                {
                    serialPort1.BaudRate = getbaudint(comboBox2.SelectedItem.ToString());
                }
                // Stop bits are always one, whatever the user picks.
                serialPort1.StopBits = StopBits.One;
                if (comboBox1.SelectedItem != null)
                {
                    serialPort1.PortName = comboBox1.SelectedItem.ToString();
                }

                //0="None" 1="Even" 2="Odd"
                if (comboBox3.SelectedItem != null)
                {
                    // Parity is chosen by its position in comboBox3: 0 gives None, 1 gives Even
                    // and 2 gives Odd. Any other index falls back to None.
                    switch (comboBox3.SelectedIndex)
                    {
                        case 0:
                            serialPort1.Parity = Parity.None;
                            break;

                        case 1:
                            serialPort1.Parity = Parity.Even;
                            break;

                        case 2:
                            serialPort1.Parity = Parity.Odd;
                            break;

                        default:
                            serialPort1.Parity = Parity.None;
                            break;
                    }
                }
                // Open throws if the port is missing or in use. The catch below turns that into a
                // message, and the method returns without a connection.
                serialPort1.Open();
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown here, while the other handlers in this file show the
                // full ex.ToString().
                MessageBox.Show("Error opening serial port. " + ex.Message, "Serial Port Failed");
            }
        }
        /// <summary>
        /// Clears comboBox1 and refills it with the port names the system reports now. It selects
        /// the first one, which setup_serial then uses as PortName.
        /// </summary>
        private void FindSerialPorts()
        {
            comboBox1.Items.Clear();
            foreach (string s in System.IO.Ports.SerialPort.GetPortNames())
            {
                comboBox1.Items.Add(s);
            }
            // With no ports, nothing is selected. comboBox1.SelectedItem stays null, so
            // setup_serial leaves PortName as it was.
            if (comboBox1.Items.Count > 0)
            {
                comboBox1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds every 7-bit address from 0x08 to 0x77 (112 entries) to cbI2Cadr as two-character
        /// strings, and selects the first one. The items are added without clearing the box first,
        /// so a second call would list every address twice.
        /// </summary>
        private void load_i2c_addresses()
        {
            int i;
            string ch;

            //include codes 08-77 (hex) for 7-bit addressing - That's 8 through 119 decimal
            //only off special addressing will be lower. This cover 'almost' every case
            for (i = 0x08; i <= 0x77; ++i)
            {
                // Each address is split into two digits looked up in hex_characters. For example,
                // 0x3C (60) gives 60 / 16 = 3 and 60 % 16 = 12, so the string is hex_characters[3]
                // followed by hex_characters[12].
                ch = "";
                ch += hex_characters[i / 16];
                ch += hex_characters[i % 16];
                cbI2Cadr.Items.Add(ch);
            }
            // Index 0 is address 0x08, the lowest in the list.
            cbI2Cadr.SelectedIndex = 0;

        }
        /// <summary>
        /// Startup order matters here. Ports, baud rate and parity are set before setup_serial
        /// opens the port. The KBKey objects exist before setupkeys fills them. The combo boxes
        /// have items before reconnecting, and init_complete is set last. Any exception in the main
        /// block is shown in one message box, and the rest of that block is skipped.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // The port list and the selections in comboBox2 and comboBox3 must be set before
                // setup_serial reads them.
                FindSerialPorts();
                comboBox2.SelectedIndex = 4; //9600

                comboBox3.SelectedIndex = 0; // parity=none
                setup_serial();

                // Every slot in keydef and rdkey gets a blank KBKey (code 0, empty strings,
                // Keys.Space). setupkeys and setup_Fkeys only call setters and assume these
                // objects are already there.
                for (int i = 0; i < numkeys; ++i)
                {
                    keydef[i] = new KBKey(0, "", "", Keys.Space);
                    rdkey[i] = new KBKey(0, "", "", Keys.Space);
                }

                setupkeys();

                this.Text = "WLKBI2CS Configuration v4.02";
                // The test controls are shown only when debug is true.
                Go.Visible = debug;
                GoCount.Visible = debug;
                ErrorCount.Visible = debug;
                clearcheck.Visible = debug;
                CommClear.Visible = debug;

                // Index 0 is Serial, until reconnecting reads the encoder's interface. The address
                // list is filled just after, so cbI2Cadr has items before reconnecting.
                cbInterface.SelectedIndex = 0;  // set to Serial at start
                cbBitOrder.SelectedIndex = 0;
                load_i2c_addresses();
                // Places the SPI mode box at the same height as the I2C address box. Mode 0 is
                // chosen before reconnecting, so that the mode read from the encoder stands.
                cbSpiMode.Top = cbI2Cadr.Top;
                cbSpiMode.SelectedIndex = 0;

                // The menu handler is called directly, with this method's own sender and event
                // args.
                reconnectToolStripMenuItem_Click(sender, e);

                VerifyMessage.Text = "";

                // The key group box is given a fixed width before setup_key_buttons builds the key
                // buttons.
                groupBoxKeys.Width = 1028;
                setup_key_buttons();
                textBox3.Focus();

                init_complete = true;
                // Shows the fields of the interface read from the encoder and rechecks for changes,
                // which the handler skipped while init_complete was false.
                cbInterface_SelectedIndexChanged(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error during form load. " + ex.ToString(), "Form Load Error");
            }
            // The navigation has its own try with an empty catch. A failure there is ignored, and
            // it can't undo the setup done above.
            try
            {
                webBrowser1.Navigate("http://www.prinovan.biz/cgi-bin/swusage.php?PROGNAME=WLKB232&EMAIL=&MODE=ADDUSAGE&VERS=v4.02", false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Draws a 4-pixel black rectangle along the edges of the given group box, and ignores any
        /// error. The lines are drawn with a Graphics object from CreateGraphics, outside the Paint
        /// event, so the box's next repaint can erase them.
        /// </summary>
        private void drawOutline(GroupBox gb)
        {
            try
            {
                using (Pen p = new Pen(Color.Black, 4))
                using (Graphics gr = gb.CreateGraphics())
                {
                    gr.DrawLine(p, 0, 0, gb.Width, 0);
                    gr.DrawLine(p, gb.Width, 0, gb.Width, gb.Height);
                    gr.DrawLine(p, 0, gb.Height, gb.Width, gb.Height);
                    gr.DrawLine(p, 0, 0, 0, gb.Height);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Handles a click on an on-screen key button. The button's Tag holds its key name, and the
        /// text "NO_ASSIGN" marks a key that can't be chosen. For any other key, the name is copied
        /// into textBox2, the key panel is hidden and textBox3 is cleared, ready for a new value.
        /// </summary>
        private void kb_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            // A rejected key leaves textBox2, textBox3 and the panel unchanged.
            if (b.Tag.ToString() == "NO_ASSIGN")
            {
                MessageBox.Show("That key cannot be reprogrammed", "Key Selection Error");
                return;
            }

            textBox2.Text = b.Tag.ToString();
            // Only the backslash key is shown in upright text. Every other key name is set in
            // italics, by turning the Italic flag off or on in the current font style.
            if (b.Tag.ToString() == @"\")
            {
                textBox2.Font = new Font(textBox2.Font, textBox2.Font.Style & ~FontStyle.Italic);
            }
            else
            {
                textBox2.Font = new Font(textBox2.Font, textBox2.Font.Style | FontStyle.Italic);
            }
            // Hiding groupBoxKeys ends the key choice. Clearing textBox3 stops the value entered
            // for the previous key from carrying over to this one.
            groupBoxKeys.Visible = false;
            textBox3.Text = ""; //clear previous value
        }
    }
}

namespace WLKBI2CS_Configuration
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.reconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settings = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.gbI2Cspi = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbInterface = new System.Windows.Forms.ComboBox();
            this.tbUpdate = new System.Windows.Forms.TextBox();
            this.lbli2c = new System.Windows.Forms.Label();
            this.cbSpiMode = new System.Windows.Forms.ComboBox();
            this.cbI2Cadr = new System.Windows.Forms.ComboBox();
            this.lblPullups = new System.Windows.Forms.Label();
            this.cbPullups = new System.Windows.Forms.ComboBox();
            this.lblBitOrder = new System.Windows.Forms.Label();
            this.cbBitOrder = new System.Windows.Forms.ComboBox();
            this.btnUpdateI2C = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.btnProgramKey = new System.Windows.Forms.Button();
            this.VerifyMessage = new System.Windows.Forms.Label();
            this.groupBoxKeys = new System.Windows.Forms.GroupBox();
            this.Go = new System.Windows.Forms.Button();
            this.GoCount = new System.Windows.Forms.Label();
            this.ErrorCount = new System.Windows.Forms.Label();
            this.clearcheck = new System.Windows.Forms.CheckBox();
            this.CommClear = new System.Windows.Forms.Button();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.PA_timer = new System.Windows.Forms.Timer(this.components);
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.menuStrip1.SuspendLayout();
            this.settings.SuspendLayout();
            this.gbI2Cspi.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reconnectToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1052, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // reconnectToolStripMenuItem
            // 
            this.reconnectToolStripMenuItem.Name = "reconnectToolStripMenuItem";
            this.reconnectToolStripMenuItem.Size = new System.Drawing.Size(74, 20);
            this.reconnectToolStripMenuItem.Text = "Reconnect";
            this.reconnectToolStripMenuItem.Click += new System.EventHandler(this.reconnectToolStripMenuItem_Click);
            // 
            // settings
            // 
            this.settings.Controls.Add(this.label1);
            this.settings.Controls.Add(this.comboBox1);
            this.settings.Controls.Add(this.label2);
            this.settings.Controls.Add(this.comboBox2);
            this.settings.Controls.Add(this.label3);
            this.settings.Controls.Add(this.comboBox3);
            this.settings.Location = new System.Drawing.Point(12, 32);
            this.settings.Name = "settings";
            this.settings.Size = new System.Drawing.Size(250, 110);
            this.settings.TabIndex = 1;
            this.settings.TabStop = false;
            this.settings.Text = "Serial Port";
            this.settings.Paint += new System.Windows.Forms.PaintEventHandler(this.settings_Paint);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 24);
            this.label1.Name = "label1";
            this.label1.Text = "Port:";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(80, 20);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(150, 21);
            this.comboBox1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 51);
            this.label2.Name = "label2";
            this.label2.Text = "Baud:";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Items.AddRange(new object[] {
            "300",
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.comboBox2.Location = new System.Drawing.Point(80, 47);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(150, 21);
            this.comboBox2.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 78);
            this.label3.Name = "label3";
            this.label3.Text = "Parity:";
            // 
            // comboBox3
            // 
            this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox3.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.comboBox3.Location = new System.Drawing.Point(80, 74);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(150, 21);
            this.comboBox3.TabIndex = 2;
            // 
            // gbI2Cspi
            // 
            this.gbI2Cspi.Controls.Add(this.label4);
            this.gbI2Cspi.Controls.Add(this.cbInterface);
            this.gbI2Cspi.Controls.Add(this.tbUpdate);
            this.gbI2Cspi.Controls.Add(this.lbli2c);
            this.gbI2Cspi.Controls.Add(this.cbSpiMode);
            this.gbI2Cspi.Controls.Add(this.cbI2Cadr);
            this.gbI2Cspi.Controls.Add(this.lblPullups);
            this.gbI2Cspi.Controls.Add(this.cbPullups);
            this.gbI2Cspi.Controls.Add(this.lblBitOrder);
            this.gbI2Cspi.Controls.Add(this.cbBitOrder);
            this.gbI2Cspi.Controls.Add(this.btnUpdateI2C);
            this.gbI2Cspi.Location = new System.Drawing.Point(272, 32);
            this.gbI2Cspi.Name = "gbI2Cspi";
            this.gbI2Cspi.Size = new System.Drawing.Size(360, 110);
            this.gbI2Cspi.TabIndex = 2;
            this.gbI2Cspi.TabStop = false;
            this.gbI2Cspi.Text = "Encoder Interface";
            this.gbI2Cspi.Paint += new System.Windows.Forms.PaintEventHandler(this.gbI2Cspi_Paint);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 24);
            this.label4.Name = "label4";
            this.label4.Text = "Interface:";
            // 
            // cbInterface
            // 
            this.cbInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInterface.Items.AddRange(new object[] {
            "Serial",
            "I2C",
            "SPI"});
            this.cbInterface.Location = new System.Drawing.Point(100, 20);
            this.cbInterface.Name = "cbInterface";
            this.cbInterface.Size = new System.Drawing.Size(100, 21);
            this.cbInterface.TabIndex = 0;
            this.cbInterface.SelectedIndexChanged += new System.EventHandler(this.cbInterface_SelectedIndexChanged);
            // 
            // tbUpdate
            // 
            this.tbUpdate.Location = new System.Drawing.Point(220, 20);
            this.tbUpdate.Name = "tbUpdate";
            this.tbUpdate.ReadOnly = true;
            this.tbUpdate.Size = new System.Drawing.Size(130, 20);
            this.tbUpdate.TabStop = false;
            this.tbUpdate.Text = "Changes not sent";
            this.tbUpdate.Visible = false;
            // 
            // lbli2c
            // 
            this.lbli2c.AutoSize = true;
            this.lbli2c.Location = new System.Drawing.Point(10, 51);
            this.lbli2c.Name = "lbli2c";
            // 
            // cbSpiMode
            // 
            this.cbSpiMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSpiMode.Items.AddRange(new object[] {
            "0",
            "1",
            "2"});
            this.cbSpiMode.Location = new System.Drawing.Point(100, 47);
            this.cbSpiMode.Name = "cbSpiMode";
            this.cbSpiMode.Size = new System.Drawing.Size(60, 21);
            this.cbSpiMode.TabIndex = 1;
            this.cbSpiMode.SelectedIndexChanged += new System.EventHandler(this.cbSpiMode_SelectedIndexChanged);
            // 
            // cbI2Cadr
            // 
            this.cbI2Cadr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbI2Cadr.Location = new System.Drawing.Point(100, 47);
            this.cbI2Cadr.Name = "cbI2Cadr";
            this.cbI2Cadr.Size = new System.Drawing.Size(60, 21);
            this.cbI2Cadr.TabIndex = 2;
            this.cbI2Cadr.SelectedIndexChanged += new System.EventHandler(this.cbI2Cadr_SelectedIndexChanged);
            // 
            // lblPullups
            // 
            this.lblPullups.AutoSize = true;
            this.lblPullups.Location = new System.Drawing.Point(180, 51);
            this.lblPullups.Name = "lblPullups";
            this.lblPullups.Text = "Pull-ups:";
            // 
            // cbPullups
            // 
            this.cbPullups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPullups.Items.AddRange(new object[] {
            "Off",
            "On"});
            this.cbPullups.Location = new System.Drawing.Point(250, 47);
            this.cbPullups.Name = "cbPullups";
            this.cbPullups.Size = new System.Drawing.Size(60, 21);
            this.cbPullups.TabIndex = 3;
            this.cbPullups.SelectedIndexChanged += new System.EventHandler(this.cbPullups_SelectedIndexChanged);
            // 
            // lblBitOrder
            // 
            this.lblBitOrder.AutoSize = true;
            this.lblBitOrder.Location = new System.Drawing.Point(10, 78);
            this.lblBitOrder.Name = "lblBitOrder";
            this.lblBitOrder.Text = "Bit Order:";
            // 
            // cbBitOrder
            // 
            this.cbBitOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBitOrder.Items.AddRange(new object[] {
            "MSB first",
            "LSB first"});
            this.cbBitOrder.Location = new System.Drawing.Point(100, 74);
            this.cbBitOrder.Name = "cbBitOrder";
            this.cbBitOrder.Size = new System.Drawing.Size(100, 21);
            this.cbBitOrder.TabIndex = 4;
            this.cbBitOrder.SelectedIndexChanged += new System.EventHandler(this.cbBitOrder_SelectedIndexChanged);
            // 
            // btnUpdateI2C
            // 
            this.btnUpdateI2C.Enabled = false;
            this.btnUpdateI2C.Location = new System.Drawing.Point(250, 73);
            this.btnUpdateI2C.Name = "btnUpdateI2C";
            this.btnUpdateI2C.Size = new System.Drawing.Size(100, 25);
            this.btnUpdateI2C.TabIndex = 5;
            this.btnUpdateI2C.Text = "Update";
            this.btnUpdateI2C.Click += new System.EventHandler(this.btnUpdateI2C_Click);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(642, 38);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(398, 108);
            this.listBox1.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 155);
            this.label5.Name = "label5";
            this.label5.Text = "Key:";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(50, 152);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(120, 20);
            this.textBox2.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(185, 155);
            this.label6.Name = "label6";
            this.label6.Text = "New value:";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(260, 152);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(250, 20);
            this.textBox3.TabIndex = 4;
            // 
            // btnProgramKey
            // 
            this.btnProgramKey.Location = new System.Drawing.Point(520, 150);
            this.btnProgramKey.Name = "btnProgramKey";
            this.btnProgramKey.Size = new System.Drawing.Size(100, 25);
            this.btnProgramKey.TabIndex = 5;
            this.btnProgramKey.Text = "Program Key";
            this.btnProgramKey.Click += new System.EventHandler(this.btnProgramKey_Click);
            // 
            // VerifyMessage
            // 
            this.VerifyMessage.AutoSize = true;
            this.VerifyMessage.Location = new System.Drawing.Point(630, 155);
            this.VerifyMessage.Name = "VerifyMessage";
            // 
            // groupBoxKeys
            // 
            this.groupBoxKeys.Location = new System.Drawing.Point(12, 182);
            this.groupBoxKeys.Name = "groupBoxKeys";
            this.groupBoxKeys.Size = new System.Drawing.Size(1028, 290);
            this.groupBoxKeys.TabIndex = 6;
            this.groupBoxKeys.TabStop = false;
            this.groupBoxKeys.Text = "Keys";
            // 
            // Go
            // 
            this.Go.Location = new System.Drawing.Point(12, 480);
            this.Go.Name = "Go";
            this.Go.Size = new System.Drawing.Size(60, 23);
            this.Go.Text = "Go";
            // 
            // GoCount
            // 
            this.GoCount.AutoSize = true;
            this.GoCount.Location = new System.Drawing.Point(80, 485);
            this.GoCount.Name = "GoCount";
            this.GoCount.Text = "0";
            // 
            // ErrorCount
            // 
            this.ErrorCount.AutoSize = true;
            this.ErrorCount.Location = new System.Drawing.Point(140, 485);
            this.ErrorCount.Name = "ErrorCount";
            this.ErrorCount.Text = "0";
            // 
            // clearcheck
            // 
            this.clearcheck.AutoSize = true;
            this.clearcheck.Location = new System.Drawing.Point(200, 484);
            this.clearcheck.Name = "clearcheck";
            this.clearcheck.Text = "Clear";
            // 
            // CommClear
            // 
            this.CommClear.Location = new System.Drawing.Point(280, 480);
            this.CommClear.Name = "CommClear";
            this.CommClear.Size = new System.Drawing.Size(80, 23);
            this.CommClear.Text = "Clear Comm";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(1032, 4);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(16, 16);
            this.webBrowser1.TabStop = false;
            // 
            // PA_timer
            // 
            this.PA_timer.Interval = 500;
            this.PA_timer.Tick += new System.EventHandler(this.PA_timer_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1052, 482);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.settings);
            this.Controls.Add(this.gbI2Cspi);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.btnProgramKey);
            this.Controls.Add(this.VerifyMessage);
            this.Controls.Add(this.groupBoxKeys);
            this.Controls.Add(this.Go);
            this.Controls.Add(this.GoCount);
            this.Controls.Add(this.ErrorCount);
            this.Controls.Add(this.clearcheck);
            this.Controls.Add(this.CommClear);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.settings.ResumeLayout(false);
            this.settings.PerformLayout();
            this.gbI2Cspi.ResumeLayout(false);
            this.gbI2Cspi.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem reconnectToolStripMenuItem;
        private System.Windows.Forms.GroupBox settings;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.GroupBox gbI2Cspi;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbInterface;
        private System.Windows.Forms.TextBox tbUpdate;
        private System.Windows.Forms.Label lbli2c;
        private System.Windows.Forms.ComboBox cbSpiMode;
        private System.Windows.Forms.ComboBox cbI2Cadr;
        private System.Windows.Forms.Label lblPullups;
        private System.Windows.Forms.ComboBox cbPullups;
        private System.Windows.Forms.Label lblBitOrder;
        private System.Windows.Forms.ComboBox cbBitOrder;
        private System.Windows.Forms.Button btnUpdateI2C;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button btnProgramKey;
        private System.Windows.Forms.Label VerifyMessage;
        private System.Windows.Forms.GroupBox groupBoxKeys;
        private System.Windows.Forms.Button Go;
        private System.Windows.Forms.Label GoCount;
        private System.Windows.Forms.Label ErrorCount;
        private System.Windows.Forms.CheckBox clearcheck;
        private System.Windows.Forms.Button CommClear;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Timer PA_timer;
        private System.IO.Ports.SerialPort serialPort1;
    }
}

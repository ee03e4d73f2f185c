namespace ArchReader
{
    partial class ComParSet
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComParSet));
            this.Port_label = new System.Windows.Forms.Label();
            this.BaudRate_label = new System.Windows.Forms.Label();
            this.StopBits_label = new System.Windows.Forms.Label();
            this.Parity_label = new System.Windows.Forms.Label();
            this.DataBits_label = new System.Windows.Forms.Label();
            this.Port_comboBox = new System.Windows.Forms.ComboBox();
            this.Ok_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.Parity_comboBox = new System.Windows.Forms.ComboBox();
            this.BaudRate_textBox = new System.Windows.Forms.TextBox();
            this.DataBits_textBox = new System.Windows.Forms.TextBox();
            this.StopBits_comboBox = new System.Windows.Forms.ComboBox();
            this.meterTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.meterTypeBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // Port_label
            // 
            this.Port_label.AutoSize = true;
            this.Port_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Port_label.Location = new System.Drawing.Point(13, 16);
            this.Port_label.Name = "Port_label";
            this.Port_label.Size = new System.Drawing.Size(108, 20);
            this.Port_label.TabIndex = 0;
            this.Port_label.Text = "Номер порта";
            // 
            // BaudRate_label
            // 
            this.BaudRate_label.AutoSize = true;
            this.BaudRate_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.BaudRate_label.Location = new System.Drawing.Point(13, 42);
            this.BaudRate_label.Name = "BaudRate_label";
            this.BaudRate_label.Size = new System.Drawing.Size(81, 20);
            this.BaudRate_label.TabIndex = 1;
            this.BaudRate_label.Text = "Скорость";
            // 
            // StopBits_label
            // 
            this.StopBits_label.AutoSize = true;
            this.StopBits_label.Enabled = false;
            this.StopBits_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.StopBits_label.Location = new System.Drawing.Point(13, 68);
            this.StopBits_label.Name = "StopBits_label";
            this.StopBits_label.Size = new System.Drawing.Size(127, 20);
            this.StopBits_label.TabIndex = 2;
            this.StopBits_label.Text = "Стоповые биты";
            this.StopBits_label.Visible = false;
            // 
            // Parity_label
            // 
            this.Parity_label.AutoSize = true;
            this.Parity_label.Enabled = false;
            this.Parity_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Parity_label.Location = new System.Drawing.Point(13, 94);
            this.Parity_label.Name = "Parity_label";
            this.Parity_label.Size = new System.Drawing.Size(83, 20);
            this.Parity_label.TabIndex = 3;
            this.Parity_label.Text = "Четность";
            this.Parity_label.Visible = false;
            // 
            // DataBits_label
            // 
            this.DataBits_label.AutoSize = true;
            this.DataBits_label.Enabled = false;
            this.DataBits_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DataBits_label.Location = new System.Drawing.Point(13, 120);
            this.DataBits_label.Name = "DataBits_label";
            this.DataBits_label.Size = new System.Drawing.Size(109, 20);
            this.DataBits_label.TabIndex = 4;
            this.DataBits_label.Text = "Биты данных";
            this.DataBits_label.Visible = false;
            // 
            // Port_comboBox
            // 
            this.Port_comboBox.FormattingEnabled = true;
            this.Port_comboBox.Location = new System.Drawing.Point(140, 15);
            this.Port_comboBox.Name = "Port_comboBox";
            this.Port_comboBox.Size = new System.Drawing.Size(78, 21);
            this.Port_comboBox.TabIndex = 1;
            this.Port_comboBox.DropDown += new System.EventHandler(this.Port_comboBox_DropDown);
            // 
            // Ok_button
            // 
            this.Ok_button.Location = new System.Drawing.Point(17, 142);
            this.Ok_button.Name = "Ok_button";
            this.Ok_button.Size = new System.Drawing.Size(95, 36);
            this.Ok_button.TabIndex = 6;
            this.Ok_button.Text = "Ok";
            this.Ok_button.UseVisualStyleBackColor = true;
            this.Ok_button.Click += new System.EventHandler(this.Ok_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(123, 142);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(95, 36);
            this.Cancel_button.TabIndex = 7;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // Parity_comboBox
            // 
            this.Parity_comboBox.Enabled = false;
            this.Parity_comboBox.FormattingEnabled = true;
            this.Parity_comboBox.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.Parity_comboBox.Location = new System.Drawing.Point(140, 92);
            this.Parity_comboBox.Name = "Parity_comboBox";
            this.Parity_comboBox.Size = new System.Drawing.Size(78, 21);
            this.Parity_comboBox.TabIndex = 4;
            this.Parity_comboBox.Visible = false;
            // 
            // BaudRate_textBox
            // 
            this.BaudRate_textBox.Location = new System.Drawing.Point(141, 40);
            this.BaudRate_textBox.Name = "BaudRate_textBox";
            this.BaudRate_textBox.Size = new System.Drawing.Size(77, 20);
            this.BaudRate_textBox.TabIndex = 2;
            this.BaudRate_textBox.Text = "9600";
            // 
            // DataBits_textBox
            // 
            this.DataBits_textBox.Enabled = false;
            this.DataBits_textBox.Location = new System.Drawing.Point(140, 118);
            this.DataBits_textBox.Name = "DataBits_textBox";
            this.DataBits_textBox.Size = new System.Drawing.Size(77, 20);
            this.DataBits_textBox.TabIndex = 5;
            this.DataBits_textBox.Text = "8";
            this.DataBits_textBox.Visible = false;
            // 
            // StopBits_comboBox
            // 
            this.StopBits_comboBox.Enabled = false;
            this.StopBits_comboBox.FormattingEnabled = true;
            this.StopBits_comboBox.Items.AddRange(new object[] {
            "None",
            "One",
            "OnePointFive",
            "Two"});
            this.StopBits_comboBox.Location = new System.Drawing.Point(140, 67);
            this.StopBits_comboBox.Name = "StopBits_comboBox";
            this.StopBits_comboBox.Size = new System.Drawing.Size(78, 21);
            this.StopBits_comboBox.TabIndex = 3;
            this.StopBits_comboBox.Tag = "";
            this.StopBits_comboBox.Visible = false;
            // 
            // ComParSet
            // 
            this.AcceptButton = this.Ok_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_button;
            this.ClientSize = new System.Drawing.Size(231, 185);
            this.Controls.Add(this.StopBits_comboBox);
            this.Controls.Add(this.DataBits_textBox);
            this.Controls.Add(this.BaudRate_textBox);
            this.Controls.Add(this.Parity_comboBox);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Ok_button);
            this.Controls.Add(this.Port_comboBox);
            this.Controls.Add(this.DataBits_label);
            this.Controls.Add(this.Parity_label);
            this.Controls.Add(this.StopBits_label);
            this.Controls.Add(this.BaudRate_label);
            this.Controls.Add(this.Port_label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(247, 223);
            this.MinimumSize = new System.Drawing.Size(247, 223);
            this.Name = "ComParSet";
            this.Text = "ComParSet";
            this.Load += new System.EventHandler(this.ComParSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.meterTypeBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Port_label;
        private System.Windows.Forms.Label BaudRate_label;
        private System.Windows.Forms.Label StopBits_label;
        private System.Windows.Forms.Label Parity_label;
        private System.Windows.Forms.Label DataBits_label;
        private System.Windows.Forms.ComboBox Port_comboBox;
        private System.Windows.Forms.Button Ok_button;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.ComboBox Parity_comboBox;
        private System.Windows.Forms.TextBox BaudRate_textBox;
        private System.Windows.Forms.TextBox DataBits_textBox;
        private System.Windows.Forms.ComboBox StopBits_comboBox;
        private System.Windows.Forms.BindingSource meterTypeBindingSource;
    }
}

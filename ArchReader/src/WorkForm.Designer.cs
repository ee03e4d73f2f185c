namespace ArchReader
{
    partial class WorkForm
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
            this.SerialNumber_label = new System.Windows.Forms.Label();
            this.SerialNumber_textBox = new System.Windows.Forms.TextBox();
            this.ArchiveType_label = new System.Windows.Forms.Label();
            this.ArchiveType_comboBox = new System.Windows.Forms.ComboBox();
            this.Start_label = new System.Windows.Forms.Label();
            this.Start_dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.End_label = new System.Windows.Forms.Label();
            this.End_dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.Channels_label = new System.Windows.Forms.Label();
            this.Channels_checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.Addr_checkBox = new System.Windows.Forms.CheckBox();
            this.Hours_checkBox = new System.Windows.Forms.CheckBox();
            this.Archive_checkBox = new System.Windows.Forms.CheckBox();
            this.Start_button = new System.Windows.Forms.Button();
            this.Stop_button = new System.Windows.Forms.Button();
            this.Port_button = new System.Windows.Forms.Button();
            this.Save_button = new System.Windows.Forms.Button();
            this.Progress_progressBar = new System.Windows.Forms.ProgressBar();
            this.Table_dataGridView = new System.Windows.Forms.DataGridView();
            this.Status_listBox = new System.Windows.Forms.ListBox();
            this.Save_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.Table_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // SerialNumber_label
            // 
            this.SerialNumber_label.Text = "Серийные номера";
            this.SerialNumber_label.Location = new System.Drawing.Point(12, 15);
            this.SerialNumber_label.Name = "SerialNumber_label";
            this.SerialNumber_label.Size = new System.Drawing.Size(130, 13);
            this.SerialNumber_label.TabIndex = 0;
            // 
            // SerialNumber_textBox
            // 
            this.SerialNumber_textBox.Location = new System.Drawing.Point(150, 12);
            this.SerialNumber_textBox.Name = "SerialNumber_textBox";
            this.SerialNumber_textBox.Size = new System.Drawing.Size(200, 20);
            this.SerialNumber_textBox.TabIndex = 1;
            // 
            // ArchiveType_label
            // 
            this.ArchiveType_label.Text = "Тип архива";
            this.ArchiveType_label.Location = new System.Drawing.Point(12, 45);
            this.ArchiveType_label.Name = "ArchiveType_label";
            this.ArchiveType_label.Size = new System.Drawing.Size(130, 13);
            this.ArchiveType_label.TabIndex = 2;
            // 
            // ArchiveType_comboBox
            // 
            this.ArchiveType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ArchiveType_comboBox.Location = new System.Drawing.Point(150, 42);
            this.ArchiveType_comboBox.Name = "ArchiveType_comboBox";
            this.ArchiveType_comboBox.Size = new System.Drawing.Size(120, 21);
            this.ArchiveType_comboBox.TabIndex = 3;
            // 
            // Start_label
            // 
            this.Start_label.Text = "Начало периода";
            this.Start_label.Location = new System.Drawing.Point(12, 75);
            this.Start_label.Name = "Start_label";
            this.Start_label.Size = new System.Drawing.Size(130, 13);
            this.Start_label.TabIndex = 4;
            // 
            // Start_dateTimePicker
            // 
            this.Start_dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_dateTimePicker.CustomFormat = "dd.MM.yyyy HH:mm";
            this.Start_dateTimePicker.Location = new System.Drawing.Point(150, 72);
            this.Start_dateTimePicker.Name = "Start_dateTimePicker";
            this.Start_dateTimePicker.Size = new System.Drawing.Size(150, 20);
            this.Start_dateTimePicker.TabIndex = 5;
            // 
            // End_label
            // 
            this.End_label.Text = "Конец периода";
            this.End_label.Location = new System.Drawing.Point(12, 105);
            this.End_label.Name = "End_label";
            this.End_label.Size = new System.Drawing.Size(130, 13);
            this.End_label.TabIndex = 6;
            // 
            // End_dateTimePicker
            // 
            this.End_dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.End_dateTimePicker.CustomFormat = "dd.MM.yyyy HH:mm";
            this.End_dateTimePicker.Location = new System.Drawing.Point(150, 102);
            this.End_dateTimePicker.Name = "End_dateTimePicker";
            this.End_dateTimePicker.Size = new System.Drawing.Size(150, 20);
            this.End_dateTimePicker.TabIndex = 7;
            // 
            // Channels_label
            // 
            this.Channels_label.Text = "Каналы";
            this.Channels_label.Location = new System.Drawing.Point(370, 15);
            this.Channels_label.Name = "Channels_label";
            this.Channels_label.Size = new System.Drawing.Size(180, 13);
            this.Channels_label.TabIndex = 8;
            // 
            // Channels_checkedListBox
            // 
            this.Channels_checkedListBox.CheckOnClick = true;
            this.Channels_checkedListBox.Location = new System.Drawing.Point(370, 32);
            this.Channels_checkedListBox.Name = "Channels_checkedListBox";
            this.Channels_checkedListBox.Size = new System.Drawing.Size(180, 124);
            this.Channels_checkedListBox.TabIndex = 9;
            // 
            // Addr_checkBox
            // 
            this.Addr_checkBox.Text = "Сетевой адрес";
            this.Addr_checkBox.Location = new System.Drawing.Point(570, 15);
            this.Addr_checkBox.Name = "Addr_checkBox";
            this.Addr_checkBox.Size = new System.Drawing.Size(180, 17);
            this.Addr_checkBox.TabIndex = 10;
            // 
            // Hours_checkBox
            // 
            this.Hours_checkBox.Text = "Версия прошивки и наработка";
            this.Hours_checkBox.Location = new System.Drawing.Point(570, 40);
            this.Hours_checkBox.Name = "Hours_checkBox";
            this.Hours_checkBox.Size = new System.Drawing.Size(180, 17);
            this.Hours_checkBox.TabIndex = 11;
            // 
            // Archive_checkBox
            // 
            this.Archive_checkBox.Text = "Архив";
            this.Archive_checkBox.Checked = true;
            this.Archive_checkBox.Location = new System.Drawing.Point(570, 65);
            this.Archive_checkBox.Name = "Archive_checkBox";
            this.Archive_checkBox.Size = new System.Drawing.Size(180, 17);
            this.Archive_checkBox.TabIndex = 12;
            // 
            // Start_button
            // 
            this.Start_button.Text = "Старт";
            this.Start_button.UseVisualStyleBackColor = true;
            this.Start_button.Location = new System.Drawing.Point(12, 130);
            this.Start_button.Name = "Start_button";
            this.Start_button.Size = new System.Drawing.Size(80, 28);
            this.Start_button.TabIndex = 13;
            this.Start_button.Click += new System.EventHandler(this.Start_button_Click);
            // 
            // Stop_button
            // 
            this.Stop_button.Text = "Стоп";
            this.Stop_button.UseVisualStyleBackColor = true;
            this.Stop_button.Location = new System.Drawing.Point(98, 130);
            this.Stop_button.Name = "Stop_button";
            this.Stop_button.Size = new System.Drawing.Size(80, 28);
            this.Stop_button.TabIndex = 14;
            this.Stop_button.Click += new System.EventHandler(this.Stop_button_Click);
            // 
            // Port_button
            // 
            this.Port_button.Text = "Порт";
            this.Port_button.UseVisualStyleBackColor = true;
            this.Port_button.Location = new System.Drawing.Point(184, 130);
            this.Port_button.Name = "Port_button";
            this.Port_button.Size = new System.Drawing.Size(80, 28);
            this.Port_button.TabIndex = 15;
            this.Port_button.Click += new System.EventHandler(this.Port_button_Click);
            // 
            // Save_button
            // 
            this.Save_button.Text = "Сохранить";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Location = new System.Drawing.Point(270, 130);
            this.Save_button.Name = "Save_button";
            this.Save_button.Size = new System.Drawing.Size(80, 28);
            this.Save_button.TabIndex = 16;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // Progress_progressBar
            // 
            this.Progress_progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Progress_progressBar.Location = new System.Drawing.Point(12, 168);
            this.Progress_progressBar.Name = "Progress_progressBar";
            this.Progress_progressBar.Size = new System.Drawing.Size(736, 20);
            this.Progress_progressBar.TabIndex = 17;
            // 
            // Table_dataGridView
            // 
            this.Table_dataGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Table_dataGridView.AllowUserToAddRows = false;
            this.Table_dataGridView.ReadOnly = true;
            this.Table_dataGridView.Location = new System.Drawing.Point(12, 196);
            this.Table_dataGridView.Name = "Table_dataGridView";
            this.Table_dataGridView.Size = new System.Drawing.Size(736, 240);
            this.Table_dataGridView.TabIndex = 18;
            // 
            // Status_listBox
            // 
            this.Status_listBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Status_listBox.Location = new System.Drawing.Point(12, 444);
            this.Status_listBox.Name = "Status_listBox";
            this.Status_listBox.Size = new System.Drawing.Size(736, 108);
            this.Status_listBox.TabIndex = 19;
            // 
            // Save_saveFileDialog
            // 
            this.Save_saveFileDialog.Filter = "CSV (*.csv)|*.csv|Текст (*.txt)|*.txt";
            // 
            // WorkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 560);
            this.Controls.Add(this.Status_listBox);
            this.Controls.Add(this.Table_dataGridView);
            this.Controls.Add(this.Progress_progressBar);
            this.Controls.Add(this.Save_button);
            this.Controls.Add(this.Port_button);
            this.Controls.Add(this.Stop_button);
            this.Controls.Add(this.Start_button);
            this.Controls.Add(this.Archive_checkBox);
            this.Controls.Add(this.Hours_checkBox);
            this.Controls.Add(this.Addr_checkBox);
            this.Controls.Add(this.Channels_checkedListBox);
            this.Controls.Add(this.Channels_label);
            this.Controls.Add(this.End_dateTimePicker);
            this.Controls.Add(this.End_label);
            this.Controls.Add(this.Start_dateTimePicker);
            this.Controls.Add(this.Start_label);
            this.Controls.Add(this.ArchiveType_comboBox);
            this.Controls.Add(this.ArchiveType_label);
            this.Controls.Add(this.SerialNumber_textBox);
            this.Controls.Add(this.SerialNumber_label);
            this.MinimumSize = new System.Drawing.Size(776, 420);
            this.Name = "WorkForm";
            this.Text = "Чтение архивов теплосчетчиков";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WorkForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.Table_dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label SerialNumber_label;
        private System.Windows.Forms.TextBox SerialNumber_textBox;
        private System.Windows.Forms.Label ArchiveType_label;
        private System.Windows.Forms.ComboBox ArchiveType_comboBox;
        private System.Windows.Forms.Label Start_label;
        private System.Windows.Forms.DateTimePicker Start_dateTimePicker;
        private System.Windows.Forms.Label End_label;
        private System.Windows.Forms.DateTimePicker End_dateTimePicker;
        private System.Windows.Forms.Label Channels_label;
        private System.Windows.Forms.CheckedListBox Channels_checkedListBox;
        private System.Windows.Forms.CheckBox Addr_checkBox;
        private System.Windows.Forms.CheckBox Hours_checkBox;
        private System.Windows.Forms.CheckBox Archive_checkBox;
        private System.Windows.Forms.Button Start_button;
        private System.Windows.Forms.Button Stop_button;
        private System.Windows.Forms.Button Port_button;
        private System.Windows.Forms.Button Save_button;
        private System.Windows.Forms.ProgressBar Progress_progressBar;
        private System.Windows.Forms.DataGridView Table_dataGridView;
        private System.Windows.Forms.ListBox Status_listBox;
        private System.Windows.Forms.SaveFileDialog Save_saveFileDialog;
    }
}

namespace Sollenix.UninstallUtility
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListBox LogList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button UninstallButton;
        private System.Windows.Forms.RadioButton AdvancedUninstallButton;
        private System.Windows.Forms.RadioButton StandardUninstallButton;
        private System.Windows.Forms.Button OpenLogsButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.LogList = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.AdvancedUninstallButton = new System.Windows.Forms.RadioButton();
            this.StandardUninstallButton = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.UninstallButton = new System.Windows.Forms.Button();
            this.OpenLogsButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // LogList
            // 
            this.LogList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogList.FormattingEnabled = true;
            this.LogList.Items.AddRange(new object[] {
            ""});
            this.LogList.Location = new System.Drawing.Point(12, 63);
            this.LogList.Name = "LogList";
            this.LogList.Size = new System.Drawing.Size(592, 342);
            this.LogList.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.AdvancedUninstallButton);
            this.groupBox1.Controls.Add(this.StandardUninstallButton);
            this.groupBox1.Location = new System.Drawing.Point(12, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(592, 52);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // AdvancedUninstallButton
            // 
            this.AdvancedUninstallButton.AutoSize = true;
            this.AdvancedUninstallButton.Location = new System.Drawing.Point(129, 19);
            this.AdvancedUninstallButton.Name = "AdvancedUninstallButton";
            this.AdvancedUninstallButton.Size = new System.Drawing.Size(115, 17);
            this.AdvancedUninstallButton.TabIndex = 1;
            this.AdvancedUninstallButton.Text = "Advanced uninstall";
            this.AdvancedUninstallButton.UseVisualStyleBackColor = true;
            this.AdvancedUninstallButton.CheckedChanged += new System.EventHandler(this.AdvancedUninstallButton_CheckedChanged);
            // 
            // StandardUninstallButton
            // 
            this.StandardUninstallButton.AutoSize = true;
            this.StandardUninstallButton.Checked = true;
            this.StandardUninstallButton.Location = new System.Drawing.Point(14, 19);
            this.StandardUninstallButton.Name = "StandardUninstallButton";
            this.StandardUninstallButton.Size = new System.Drawing.Size(109, 17);
            this.StandardUninstallButton.TabIndex = 0;
            this.StandardUninstallButton.TabStop = true;
            this.StandardUninstallButton.Text = "Standard uninstall";
            this.StandardUninstallButton.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.OpenLogsButton);
            this.groupBox2.Controls.Add(this.UninstallButton);
            this.groupBox2.Location = new System.Drawing.Point(12, 409);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(592, 58);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            // 
            // UninstallButton
            // 
            this.UninstallButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.UninstallButton.Location = new System.Drawing.Point(503, 19);
            this.UninstallButton.Name = "UninstallButton";
            this.UninstallButton.Size = new System.Drawing.Size(76, 27);
            this.UninstallButton.TabIndex = 0;
            this.UninstallButton.Text = "Uninstall";
            this.UninstallButton.UseVisualStyleBackColor = true;
            this.UninstallButton.Click += new System.EventHandler(this.UninstallButton_Click);
            // 
            // OpenLogsButton
            // 
            this.OpenLogsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OpenLogsButton.Enabled = false;
            this.OpenLogsButton.Location = new System.Drawing.Point(391, 19);
            this.OpenLogsButton.Name = "OpenLogsButton";
            this.OpenLogsButton.Size = new System.Drawing.Size(106, 26);
            this.OpenLogsButton.TabIndex = 1;
            this.OpenLogsButton.Text = "Open logs folder";
            this.OpenLogsButton.UseVisualStyleBackColor = true;
            this.OpenLogsButton.Click += new System.EventHandler(this.OpenLogsButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 479);
            this.Controls.Add(this.LogList);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sollenix Uninstall Utility";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

namespace DorneRix.Aikin.AikinInstaller
{
    partial class UninstallationDialog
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.chkAikin = new System.Windows.Forms.CheckBox();
            this.chkAddin = new System.Windows.Forms.CheckBox();
            this.btnUninstall = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label1.Location = new System.Drawing.Point(20, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(380, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Aikin is already installed on this computer. Select what to uninstall:";
            // 
            // chkAikin
            // 
            this.chkAikin.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.chkAikin.Location = new System.Drawing.Point(40, 62);
            this.chkAikin.Name = "chkAikin";
            this.chkAikin.Size = new System.Drawing.Size(340, 24);
            this.chkAikin.TabIndex = 1;
            this.chkAikin.Text = "Aikin";
            // 
            // chkAddin
            // 
            this.chkAddin.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.chkAddin.Location = new System.Drawing.Point(40, 92);
            this.chkAddin.Name = "chkAddin";
            this.chkAddin.Size = new System.Drawing.Size(340, 24);
            this.chkAddin.TabIndex = 2;
            this.chkAddin.Text = "Aikin Outlook Add-in";
            // 
            // btnUninstall
            // 
            this.btnUninstall.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnUninstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnUninstall.Location = new System.Drawing.Point(100, 136);
            this.btnUninstall.Name = "btnUninstall";
            this.btnUninstall.Size = new System.Drawing.Size(110, 32);
            this.btnUninstall.TabIndex = 3;
            this.btnUninstall.Text = "&Uninstall";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnCancel.Location = new System.Drawing.Point(220, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 32);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            // 
            // UninstallationDialog
            // 
            this.AcceptButton = this.btnUninstall;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 184);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkAikin);
            this.Controls.Add(this.chkAddin);
            this.Controls.Add(this.btnUninstall);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UninstallationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Aikin Uninstallation";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkAikin;
        private System.Windows.Forms.CheckBox chkAddin;
        private System.Windows.Forms.Button btnUninstall;
        private System.Windows.Forms.Button btnCancel;
    }
}

namespace N1_Updater
{
    partial class F_N1Updater
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(F_N1Updater));
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.btnGo = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.btnDone = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.progBar = new System.Windows.Forms.ProgressBar();
            this.btnGoLoadListOnly = new System.Windows.Forms.Button();
            this.btnSetup = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(12, 18);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(249, 45);
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            this.picLogo.DoubleClick += new System.EventHandler(this.picLogo_DoubleClick);
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.Location = new System.Drawing.Point(275, 18);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(317, 13);
            this.lblInfo1.TabIndex = 1;
            this.lblInfo1.Text = "This program will load the latest Report Writer files to your system. ";
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.Location = new System.Drawing.Point(278, 35);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(209, 13);
            this.lblInfo2.TabIndex = 2;
            this.lblInfo2.Text = "Click the \"GO\" button below to get started.";
            // 
            // btnGo
            // 
            this.btnGo.Location = new System.Drawing.Point(325, 60);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(184, 34);
            this.btnGo.TabIndex = 3;
            this.btnGo.Text = "GO";
            this.toolTip1.SetToolTip(this.btnGo, "Click to start Report Writer Easy Update");
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 164);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(40, 13);
            this.lblStatus.TabIndex = 4;
            this.lblStatus.Text = "Status:";
            // 
            // txtStatus
            // 
            this.txtStatus.Location = new System.Drawing.Point(15, 180);
            this.txtStatus.Multiline = true;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtStatus.Size = new System.Drawing.Size(564, 370);
            this.txtStatus.TabIndex = 5;
            // 
            // btnDone
            // 
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDone.Location = new System.Drawing.Point(515, 59);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(61, 35);
            this.btnDone.TabIndex = 6;
            this.btnDone.Text = "Done";
            this.toolTip1.SetToolTip(this.btnDone, "Exit the updater program when finished");
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(12, 97);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(28, 13);
            this.lblInfo.TabIndex = 7;
            this.lblInfo.Text = "Info:";
            // 
            // progBar
            // 
            this.progBar.Location = new System.Drawing.Point(15, 129);
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(561, 23);
            this.progBar.TabIndex = 8;
            // 
            // btnGoLoadListOnly
            // 
            this.btnGoLoadListOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGoLoadListOnly.Location = new System.Drawing.Point(2, 12);
            this.btnGoLoadListOnly.Name = "btnGoLoadListOnly";
            this.btnGoLoadListOnly.Size = new System.Drawing.Size(10, 12);
            this.btnGoLoadListOnly.TabIndex = 9;
            this.btnGoLoadListOnly.Text = "List";
            this.toolTip1.SetToolTip(this.btnGoLoadListOnly, "For use by Report Writer Support: List latest versions of files that will be upda" +
        "ted");
            this.btnGoLoadListOnly.UseVisualStyleBackColor = true;
            this.btnGoLoadListOnly.Click += new System.EventHandler(this.btnGoLoadListOnly_Click);
            // 
            // btnSetup
            // 
            this.btnSetup.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetup.Location = new System.Drawing.Point(281, 61);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(38, 34);
            this.btnSetup.TabIndex = 10;
            this.btnSetup.Text = "Setup";
            this.toolTip1.SetToolTip(this.btnSetup, "Temporarily sets different login credentials");
            this.btnSetup.UseVisualStyleBackColor = true;
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // F_N1Updater
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnDone;
            this.ClientSize = new System.Drawing.Size(587, 562);
            this.Controls.Add(this.btnSetup);
            this.Controls.Add(this.btnGoLoadListOnly);
            this.Controls.Add(this.progBar);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.picLogo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "F_N1Updater";
            this.Text = "Report Writer Updater";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.F_N1Updater_FormClosing);
            this.Load += new System.EventHandler(this.F_N1Updater_Load);
            this.Resize += new System.EventHandler(this.F_N1Updater_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ProgressBar progBar;
        private System.Windows.Forms.Button btnGoLoadListOnly;
        private System.Windows.Forms.Button btnSetup;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}

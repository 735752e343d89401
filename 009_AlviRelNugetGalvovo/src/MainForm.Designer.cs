using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;


using System.Xml.Serialization;
using System.Resources;

namespace AlviRel.Nuget.Galvovo
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region WindowsFormDesignerGenerated
        //For the designer of visual studio, to keep the rest of the programm tidy

        //Override dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        //Initialize Winform components
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnApply = new System.Windows.Forms.Button();
            this.lblAccName = new System.Windows.Forms.Label();
            this.txtBoxAccName = new System.Windows.Forms.TextBox();
            this.lblKey = new System.Windows.Forms.Label();
            this.txtBoxKey = new System.Windows.Forms.TextBox();
            this.lblApp = new System.Windows.Forms.Label();
            this.txtBoxAppName = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtBoxControllerPort = new System.Windows.Forms.TextBox();
            this.txtBoxControllerHost = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxSsl = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxTestConnection = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.connectionStatusStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.versionStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxAzureWebApp = new System.Windows.Forms.CheckBox();
            this.labelAzureWebApp = new System.Windows.Forms.Label();
            this.testConnectionWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnApply.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnApply.Location = new System.Drawing.Point(274, 278);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblAccName
            // 
            this.lblAccName.AutoSize = true;
            this.lblAccName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccName.Location = new System.Drawing.Point(24, 158);
            this.lblAccName.Name = "lblAccName";
            this.lblAccName.Size = new System.Drawing.Size(94, 13);
            this.lblAccName.TabIndex = 7;
            this.lblAccName.Text = "Account Name:";
            // 
            // txtBoxAccName
            // 
            this.txtBoxAccName.Location = new System.Drawing.Point(124, 155);
            this.txtBoxAccName.Name = "txtBoxAccName";
            this.txtBoxAccName.Size = new System.Drawing.Size(225, 20);
            this.txtBoxAccName.TabIndex = 8;
            this.txtBoxAccName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxAccName_KeyPress);
            this.txtBoxAccName.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtBoxAccName_PreviewKeyDown);
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.lblKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKey.Location = new System.Drawing.Point(35, 184);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(83, 13);
            this.lblKey.TabIndex = 9;
            this.lblKey.Text = "Access Key:";
            // 
            // txtBoxKey
            // 
            this.txtBoxKey.Location = new System.Drawing.Point(124, 181);
            this.txtBoxKey.Name = "txtBoxKey";
            this.txtBoxKey.Size = new System.Drawing.Size(225, 20);
            this.txtBoxKey.TabIndex = 10;
            this.txtBoxKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxKey_KeyPress);
            this.txtBoxKey.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtBoxKey_PreviewKeyDown);
            // 
            // lblApp
            // 
            this.lblApp.AutoSize = true;
            this.lblApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblApp.Location = new System.Drawing.Point(8, 219);
            this.lblApp.Name = "lblApp";
            this.lblApp.Size = new System.Drawing.Size(110, 13);
            this.lblApp.TabIndex = 11;
            this.lblApp.Text = "Application Name:";
            // 
            // txtBoxAppName
            // 
            this.txtBoxAppName.Location = new System.Drawing.Point(124, 216);
            this.txtBoxAppName.Name = "txtBoxAppName";
            this.txtBoxAppName.Size = new System.Drawing.Size(225, 20);
            this.txtBoxAppName.TabIndex = 12;
            //
            // pictureBox1
            //
            this.pictureBox1.Image = global::AlviRel.Nuget.Galvovo.Properties.Resources.alvirel_banner_362x60;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(432, 68);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // txtBoxControllerPort
            // 
            this.txtBoxControllerPort.Location = new System.Drawing.Point(124, 120);
            this.txtBoxControllerPort.Name = "txtBoxControllerPort";
            this.txtBoxControllerPort.Size = new System.Drawing.Size(48, 20);
            this.txtBoxControllerPort.TabIndex = 6;
            this.txtBoxControllerPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxControllerPort_KeyPress);
            this.txtBoxControllerPort.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtBoxControllerPort_PreviewKeyDown);
            // 
            // txtBoxControllerHost
            // 
            this.txtBoxControllerHost.Location = new System.Drawing.Point(124, 74);
            this.txtBoxControllerHost.Name = "txtBoxControllerHost";
            this.txtBoxControllerHost.Size = new System.Drawing.Size(225, 20);
            this.txtBoxControllerHost.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(23, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Controller Host:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(26, 123);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Controller Port:";
            // 
            // checkBoxSsl
            // 
            this.checkBoxSsl.AutoSize = true;
            this.checkBoxSsl.Location = new System.Drawing.Point(124, 100);
            this.checkBoxSsl.Name = "checkBoxSsl";
            this.checkBoxSsl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBoxSsl.Size = new System.Drawing.Size(15, 14);
            this.checkBoxSsl.TabIndex = 4;
            this.checkBoxSsl.UseVisualStyleBackColor = true;
            this.checkBoxSsl.CheckedChanged += new System.EventHandler(this.checkBoxSsl_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(41, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Enable SSL:";
            // 
            // checkBoxTestConnection
            // 
            this.checkBoxTestConnection.AutoSize = true;
            this.checkBoxTestConnection.Checked = true;
            this.checkBoxTestConnection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTestConnection.Location = new System.Drawing.Point(124, 253);
            this.checkBoxTestConnection.Name = "checkBoxTestConnection";
            this.checkBoxTestConnection.Size = new System.Drawing.Size(15, 14);
            this.checkBoxTestConnection.TabIndex = 14;
            this.checkBoxTestConnection.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(14, 253);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Test Connection:";
            // 
            // connectionStatusStripLabel
            // 
            this.connectionStatusStripLabel.AutoSize = false;
            this.connectionStatusStripLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.connectionStatusStripLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.connectionStatusStripLabel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.connectionStatusStripLabel.Name = "connectionStatusStripLabel";
            this.connectionStatusStripLabel.Size = new System.Drawing.Size(295, 15);
            this.connectionStatusStripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // versionStripLabel
            // 
            this.versionStripLabel.AutoSize = false;
            this.versionStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.versionStripLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.versionStripLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionStripLabel.Name = "versionStripLabel";
            this.versionStripLabel.Size = new System.Drawing.Size(50, 15);
            // 
            // statusStrip
            // 
            this.statusStrip.AutoSize = false;
            this.statusStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionStatusStripLabel,
            this.versionStripLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 318);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(361, 20);
            this.statusStrip.TabIndex = 20;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.toolTip1.ForeColor = System.Drawing.SystemColors.Desktop;
            this.toolTip1.OwnerDraw = true;
            this.toolTip1.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTip1_Draw);
            // 
            // toolTip3
            // 
            this.toolTip3.OwnerDraw = true;
            this.toolTip3.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTip3_Draw);
            // 
            // toolTip2
            // 
            this.toolTip2.OwnerDraw = true;
            this.toolTip2.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTip2_Draw);
            // 
            // checkBoxAzureWebApp
            // 
            this.checkBoxAzureWebApp.AutoSize = true;
            this.checkBoxAzureWebApp.Checked = true;
            this.checkBoxAzureWebApp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAzureWebApp.Location = new System.Drawing.Point(124, 283);
            this.checkBoxAzureWebApp.Name = "checkBoxAzureWebApp";
            this.checkBoxAzureWebApp.Size = new System.Drawing.Size(15, 14);
            this.checkBoxAzureWebApp.TabIndex = 16;
            this.checkBoxAzureWebApp.UseVisualStyleBackColor = true;
            this.checkBoxAzureWebApp.CheckedChanged += new System.EventHandler(this.checkBoxAzureWebApp_CheckedChanged);
            // 
            // labelAzureWebApp
            // 
            this.labelAzureWebApp.AutoSize = true;
            this.labelAzureWebApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAzureWebApp.Location = new System.Drawing.Point(19, 283);
            this.labelAzureWebApp.Name = "labelAzureWebApp";
            this.labelAzureWebApp.Size = new System.Drawing.Size(99, 13);
            this.labelAzureWebApp.TabIndex = 15;
            this.labelAzureWebApp.Text = "Azure Web App:";
            // 
            // testConnectionWorker
            // 
            this.testConnectionWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.testConnectionWorker_DoWork);
            this.testConnectionWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.testConnectionWorker_RunWorkerCompleted);
            // 
            // Form1
            // 
            this.AcceptButton = this.btnApply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(361, 338);
            this.Controls.Add(this.labelAzureWebApp);
            this.Controls.Add(this.checkBoxAzureWebApp);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkBoxTestConnection);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxSsl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtBoxControllerHost);
            this.Controls.Add(this.txtBoxControllerPort);
            this.Controls.Add(this.txtBoxAppName);
            this.Controls.Add(this.lblApp);
            this.Controls.Add(this.txtBoxKey);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.txtBoxAccName);
            this.Controls.Add(this.lblAccName);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.pictureBox1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AlviRel for Windows Azure";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblAccName;
        private System.Windows.Forms.TextBox txtBoxAccName;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.TextBox txtBoxKey;
        private System.Windows.Forms.Label lblApp;
        private System.Windows.Forms.TextBox txtBoxAppName;
        private System.Windows.Forms.TextBox txtBoxControllerPort;
        private System.Windows.Forms.TextBox txtBoxControllerHost;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxSsl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxTestConnection;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolStripStatusLabel connectionStatusStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel versionStripLabel;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip3;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.ComponentModel.BackgroundWorker testConnectionWorker;
        private System.Windows.Forms.CheckBox checkBoxAzureWebApp;
        private System.Windows.Forms.Label labelAzureWebApp;
        #endregion

    }
}

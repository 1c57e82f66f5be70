namespace veltaRia.forms
{
    partial class Dedup
    {
        /// <summary>
        /// Variable needed for the Windows Forms Designer.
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
        /// Required method for designer support; do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dedup));
            this.lHeadline = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lCompleted = new System.Windows.Forms.Label();
            this.pCompleted = new System.Windows.Forms.Panel();
            this.lStarted = new System.Windows.Forms.Label();
            this.lUploaded = new System.Windows.Forms.Label();
            this.pStarted = new System.Windows.Forms.Panel();
            this.pUploaded = new System.Windows.Forms.Panel();
            this.lAnalysed = new System.Windows.Forms.Label();
            this.pAnalysed = new System.Windows.Forms.Panel();
            this.lbMessage = new System.Windows.Forms.ListBox();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lElapsedTime = new System.Windows.Forms.Label();
            this.tUpdate = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lHeadline
            // 
            resources.ApplyResources(this.lHeadline, "lHeadline");
            this.lHeadline.Name = "lHeadline";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lCompleted);
            this.groupBox1.Controls.Add(this.pCompleted);
            this.groupBox1.Controls.Add(this.lStarted);
            this.groupBox1.Controls.Add(this.lUploaded);
            this.groupBox1.Controls.Add(this.pStarted);
            this.groupBox1.Controls.Add(this.pUploaded);
            this.groupBox1.Controls.Add(this.lAnalysed);
            this.groupBox1.Controls.Add(this.pAnalysed);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lCompleted
            // 
            resources.ApplyResources(this.lCompleted, "lCompleted");
            this.lCompleted.Name = "lCompleted";
            // 
            // pCompleted
            // 
            resources.ApplyResources(this.pCompleted, "pCompleted");
            this.pCompleted.BackgroundImage = global::veltaRia.Properties.Resources.Success;
            this.pCompleted.Name = "pCompleted";
            // 
            // lStarted
            // 
            resources.ApplyResources(this.lStarted, "lStarted");
            this.lStarted.Name = "lStarted";
            // 
            // lUploaded
            // 
            resources.ApplyResources(this.lUploaded, "lUploaded");
            this.lUploaded.Name = "lUploaded";
            // 
            // pStarted
            // 
            resources.ApplyResources(this.pStarted, "pStarted");
            this.pStarted.BackgroundImage = global::veltaRia.Properties.Resources.Success;
            this.pStarted.Name = "pStarted";
            // 
            // pUploaded
            // 
            resources.ApplyResources(this.pUploaded, "pUploaded");
            this.pUploaded.BackgroundImage = global::veltaRia.Properties.Resources.Success;
            this.pUploaded.Name = "pUploaded";
            // 
            // lAnalysed
            // 
            resources.ApplyResources(this.lAnalysed, "lAnalysed");
            this.lAnalysed.Name = "lAnalysed";
            // 
            // pAnalysed
            // 
            resources.ApplyResources(this.pAnalysed, "pAnalysed");
            this.pAnalysed.BackgroundImage = global::veltaRia.Properties.Resources.Success;
            this.pAnalysed.Name = "pAnalysed";
            // 
            // lbMessage
            // 
            resources.ApplyResources(this.lbMessage, "lbMessage");
            this.lbMessage.BackColor = System.Drawing.SystemColors.Control;
            this.lbMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbMessage.FormattingEnabled = true;
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lbMessage.TabStop = false;
            this.lbMessage.UseTabStops = false;
            // 
            // pbProgress
            // 
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Step = 1;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lElapsedTime
            // 
            resources.ApplyResources(this.lElapsedTime, "lElapsedTime");
            this.lElapsedTime.Name = "lElapsedTime";
            // 
            // tUpdate
            // 
            this.tUpdate.Interval = 500;
            this.tUpdate.Tick += new System.EventHandler(this.tUpdate_Tick);
            // 
            // Dedup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.lElapsedTime);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lHeadline);
            this.Name = "Dedup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dedup_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lHeadline;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pAnalysed;
        private System.Windows.Forms.Label lAnalysed;
        private System.Windows.Forms.Label lUploaded;
        private System.Windows.Forms.Panel pUploaded;
        private System.Windows.Forms.Label lCompleted;
        private System.Windows.Forms.Panel pCompleted;
        private System.Windows.Forms.Label lStarted;
        private System.Windows.Forms.Panel pStarted;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListBox lbMessage;
        private System.Windows.Forms.Label lElapsedTime;
        private System.Windows.Forms.Timer tUpdate;
    }
}

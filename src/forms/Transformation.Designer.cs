namespace veltaRia.forms
{
    partial class Transformation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Transformation));
            this.lHeadline = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.lbMessage = new System.Windows.Forms.ListBox();
            this.lElapsedTime = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lHeadline
            // 
            resources.ApplyResources(this.lHeadline, "lHeadline");
            this.lHeadline.Name = "lHeadline";
            // 
            // pbProgress
            // 
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Step = 1;
            this.pbProgress.Name = "pbProgress";
            // 
            // lbMessage
            // 
            resources.ApplyResources(this.lbMessage, "lbMessage");
            this.lbMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbMessage.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lbMessage.TabStop = false;
            this.lbMessage.Name = "lbMessage";
            // 
            // lElapsedTime
            // 
            resources.ApplyResources(this.lElapsedTime, "lElapsedTime");
            this.lElapsedTime.Name = "lElapsedTime";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.Name = "btnCancel";
            // 
            // tUpdate
            // 
            this.tUpdate.Interval = 500;
            this.tUpdate.Tick += new System.EventHandler(this.tUpdate_Tick);
            // 
            // Transformation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lElapsedTime);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lHeadline);
            this.Name = "Transformation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Transformation_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lHeadline;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.ListBox lbMessage;
        private System.Windows.Forms.Label lElapsedTime;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer tUpdate;
    }
}

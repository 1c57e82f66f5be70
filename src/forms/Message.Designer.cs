namespace veltaRia.forms
{
    partial class Message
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Message));
            this.pIcon = new System.Windows.Forms.Panel();
            this.lMessage = new System.Windows.Forms.Label();
            this.lHeadline = new System.Windows.Forms.Label();
            this.pSeparator = new System.Windows.Forms.Panel();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pIcon
            // 
            resources.ApplyResources(this.pIcon, "pIcon");
            this.pIcon.BackgroundImage = global::veltaRia.Properties.Resources.Success;
            this.pIcon.Name = "pIcon";
            // 
            // lMessage
            // 
            resources.ApplyResources(this.lMessage, "lMessage");
            this.lMessage.Name = "lMessage";
            // 
            // lHeadline
            // 
            resources.ApplyResources(this.lHeadline, "lHeadline");
            this.lHeadline.Name = "lHeadline";
            // 
            // pSeparator
            // 
            resources.ApplyResources(this.pSeparator, "pSeparator");
            this.pSeparator.BackColor = System.Drawing.Color.Gray;
            this.pSeparator.Name = "pSeparator";
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // Message
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.pSeparator);
            this.Controls.Add(this.lHeadline);
            this.Controls.Add(this.lMessage);
            this.Controls.Add(this.pIcon);
            this.Name = "Message";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pIcon;
        private System.Windows.Forms.Label lMessage;
        private System.Windows.Forms.Label lHeadline;
        private System.Windows.Forms.Panel pSeparator;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Button btnYes;
    }
}

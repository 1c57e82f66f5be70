namespace veltaRia.forms
{
    partial class Coupon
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
        /// Required method for designer support; do not modify the 
        /// contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Coupon));
            this.lHeadline = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCouponCode = new System.Windows.Forms.TextBox();
            this.btnRedeem = new System.Windows.Forms.Button();
            this.llHelp = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lHeadline
            // 
            resources.ApplyResources(this.lHeadline, "lHeadline");
            this.lHeadline.Name = "lHeadline";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtCouponCode
            // 
            resources.ApplyResources(this.txtCouponCode, "txtCouponCode");
            this.txtCouponCode.BackColor = System.Drawing.SystemColors.Control;
            this.txtCouponCode.Name = "txtCouponCode";
            // 
            // btnRedeem
            // 
            resources.ApplyResources(this.btnRedeem, "btnRedeem");
            this.btnRedeem.Name = "btnRedeem";
            this.btnRedeem.UseVisualStyleBackColor = true;
            this.btnRedeem.Click += new System.EventHandler(this.btnRedeem_Click);
            // 
            // llHelp
            // 
            resources.ApplyResources(this.llHelp, "llHelp");
            this.llHelp.ActiveLinkColor = System.Drawing.Color.Black;
            this.llHelp.LinkColor = System.Drawing.Color.Black;
            this.llHelp.Name = "llHelp";
            this.llHelp.TabStop = true;
            this.llHelp.VisitedLinkColor = System.Drawing.Color.Black;
            this.llHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llHelp_LinkClicked);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // Coupon
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.llHelp);
            this.Controls.Add(this.btnRedeem);
            this.Controls.Add(this.txtCouponCode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lHeadline);
            this.Name = "Coupon";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lHeadline;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCouponCode;
        private System.Windows.Forms.Button btnRedeem;
        private System.Windows.Forms.LinkLabel llHelp;
        private System.Windows.Forms.Button btnClose;
    }
}

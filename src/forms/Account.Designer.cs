namespace veltaRia.forms
{
    partial class Account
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Account));
            this.lHeadline = new System.Windows.Forms.Label();
            this.lEmail = new System.Windows.Forms.Label();
            this.lExecutions = new System.Windows.Forms.Label();
            this.lCredits = new System.Windows.Forms.Label();
            this.lTokens = new System.Windows.Forms.Label();
            this.lbTokens = new System.Windows.Forms.ListBox();
            this.lOrders = new System.Windows.Forms.Label();
            this.lbOrders = new System.Windows.Forms.ListBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lHeadline
            // 
            resources.ApplyResources(this.lHeadline, "lHeadline");
            this.lHeadline.Name = "lHeadline";
            // 
            // lEmail
            // 
            resources.ApplyResources(this.lEmail, "lEmail");
            this.lEmail.Name = "lEmail";
            // 
            // lExecutions
            // 
            resources.ApplyResources(this.lExecutions, "lExecutions");
            this.lExecutions.Name = "lExecutions";
            // 
            // lCredits
            // 
            resources.ApplyResources(this.lCredits, "lCredits");
            this.lCredits.Name = "lCredits";
            // 
            // lTokens
            // 
            resources.ApplyResources(this.lTokens, "lTokens");
            this.lTokens.Name = "lTokens";
            // 
            // lbTokens
            // 
            resources.ApplyResources(this.lbTokens, "lbTokens");
            this.lbTokens.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbTokens.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lbTokens.Name = "lbTokens";
            // 
            // lOrders
            // 
            resources.ApplyResources(this.lOrders, "lOrders");
            this.lOrders.Name = "lOrders";
            // 
            // lbOrders
            // 
            resources.ApplyResources(this.lbOrders, "lbOrders");
            this.lbOrders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbOrders.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lbOrders.Name = "lbOrders";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.Name = "btnClose";
            // 
            // Account
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lbOrders);
            this.Controls.Add(this.lOrders);
            this.Controls.Add(this.lbTokens);
            this.Controls.Add(this.lTokens);
            this.Controls.Add(this.lCredits);
            this.Controls.Add(this.lExecutions);
            this.Controls.Add(this.lEmail);
            this.Controls.Add(this.lHeadline);
            this.Name = "Account";
            this.Load += new System.EventHandler(this.Account_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lHeadline;
        private System.Windows.Forms.Label lEmail;
        private System.Windows.Forms.Label lExecutions;
        private System.Windows.Forms.Label lCredits;
        private System.Windows.Forms.Label lTokens;
        private System.Windows.Forms.ListBox lbTokens;
        private System.Windows.Forms.Label lOrders;
        private System.Windows.Forms.ListBox lbOrders;
        private System.Windows.Forms.Button btnClose;
    }
}

/*
 * Restyles an existing Windows Forms window into a borderless layout with a black header strip, an
 * optional support footer and one-pixel black borders, and then keeps that layout aligned as the
 * window resizes. A caller constructs it with the form and calls updateDesign once. That call
 * applies resource translations and fonts, shifts the form's own controls down, adds the header,
 * footer and borders, and subscribes the resize handler. The resize handler finds the added
 * controls by their fixed names, so those names tie the builders to the layout code. Header
 * dragging uses the Dragging and LatestMouseLocation fields, which every header control shares.
 */
using veltaRia.Properties;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace veltaRia.classes
{
    public class FormManipulation
    {
        /// <summary>
        /// Applied to both the form and the footer label so the label blends into the form
        /// background.
        /// </summary>
        private static Color BACKGROUND_COLOR = Color.White;
        public const int FORM_WIDTH = 605;
        public const int CONTAINER_HEIGHT = 71;
        public const int PADDING_BOTTOM = 8;

        private Form ManipulatedForm;
        /// <summary>
        /// Set by a mouse press on any draggable header control and cleared on release; while true,
        /// mouse moves reposition the form.
        /// </summary>
        private bool Dragging = false;
        /// <summary>
        /// Press position in the coordinates of the control that received the press, used as the
        /// anchor for each move delta.
        /// </summary>
        private Point LatestMouseLocation = new Point(0, 0);
        /// <summary>
        /// Created on the first addTooltip call and then reused for every control, so its settings
        /// are applied only once.
        /// </summary>
        private ToolTip Notification;

        public FormManipulation(Form pForm)
        {
            this.ManipulatedForm = pForm;
            // Sets the UI culture before updateDesign runs, because the ComponentResourceManager
            // used in changeTranslation resolves resources against the current thread's UI
            // culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(ThisAddIn.GlobalSettings.getLocale());
        }

        /// <summary>
        /// Each call shifts the controls again, adds another header, footer and border set, and
        /// subscribes the resize handler again, so it is applied once per form.
        /// </summary>
        public void updateDesign(bool pHasCloseButton = true, bool pHasMinimizeButton = false, bool pHasFooter = true, bool pFooterInNewline = false)
        {
            // A non-empty Text becomes a borderless taskbar window whose title is a fixed prefix
            // plus the translation of "form." followed by the original text; an empty Text gives a
            // tool window kept out of the taskbar.
            if (this.ManipulatedForm.Text.Length > 0)
            {
                this.ManipulatedForm.ShowInTaskbar = true;
                this.ManipulatedForm.FormBorderStyle = FormBorderStyle.None;
                this.ManipulatedForm.Text = "/data.mill " + Translation.get("form." + this.ManipulatedForm.Text);
            }
            else
            {
                this.ManipulatedForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.ManipulatedForm.ShowInTaskbar = false;
            }

            this.ManipulatedForm.ControlBox = false;
            this.ManipulatedForm.MinimizeBox = false;
            this.ManipulatedForm.MaximizeBox = false;
            this.ManipulatedForm.HelpButton = false;
            this.ManipulatedForm.Icon = Resources.Icon;
            this.ManipulatedForm.ShowIcon = true;
            this.ManipulatedForm.BackColor = BACKGROUND_COLOR;
            this.ManipulatedForm.ForeColor = Color.Black;
            this.ManipulatedForm.MinimumSize = new Size(FORM_WIDTH, 140);
            this.ManipulatedForm.MaximumSize = new Size(FORM_WIDTH, 1000);
            this.ManipulatedForm.Padding = new Padding(0, 0, 0, 0);
            this.ManipulatedForm.AutoScaleMode = AutoScaleMode.None;
            this.ManipulatedForm.AutoSize = true;
            this.ManipulatedForm.StartPosition = FormStartPosition.CenterScreen;
            this.ManipulatedForm.SizeChanged += ManipulatedForm_SizeChanged;

            // Runs before the header is added: ApplyResources can set any property stored under a
            // control's name, so a later run could undo the header shift, and controls added
            // afterwards have no designer resources.
            this.changeTranslation(new ComponentResourceManager(this.ManipulatedForm.GetType()), this.ManipulatedForm.Controls);
            this.updateFont(this.ManipulatedForm.Controls);

            // The header must come before the footer and borders, because addHeader moves every
            // control already on the form down by CONTAINER_HEIGHT and those added later should
            // stay where they are placed.
            this.addHeader(pHasCloseButton, pHasMinimizeButton);
            if (pHasFooter)
            {
                this.addFooter(pFooterInNewline);
            }
            this.addBorder();
        }

        /// <summary>
        /// Re-lays out the added controls from the form's current width and height. With the width
        /// fixed at 605, the back link moves to x 543 and close to x 572, and minimize goes to x
        /// 545 beside close or x 578 on its own.
        /// </summary>
        private void ManipulatedForm_SizeChanged(object sender, EventArgs e)
        {
            Control[] tHeadBackground = this.ManipulatedForm.Controls.Find("pHeadContainer", false);
            if (tHeadBackground.Length > 0){
                tHeadBackground[0].Size = new Size(this.ManipulatedForm.Size.Width, CONTAINER_HEIGHT);
            }

            Control[] tHeadBackLink = this.ManipulatedForm.Controls.Find("lHeadBackLink", true);
            if (tHeadBackLink.Length > 0)
            {
                tHeadBackLink[0].Location = new Point(this.ManipulatedForm.Size.Width - 62, 41);
            }

            Control[] tHeadClose = this.ManipulatedForm.Controls.Find("pHeadClose", true);
            if (tHeadClose.Length > 0)
            {
                tHeadClose[0].Location = new Point(this.ManipulatedForm.Size.Width - 33, 0);
            }

            Control[] tHeadMinimize = this.ManipulatedForm.Controls.Find("lHeadMinimize", true);
            if (tHeadMinimize.Length > 0)
            {
                if (tHeadClose.Length > 0)
                {
                    tHeadMinimize[0].Location = new Point(this.ManipulatedForm.Size.Width - 60, -6);
                }
                else
                {
                    tHeadMinimize[0].Location = new Point(this.ManipulatedForm.Size.Width - 27, -6);
                }
            }

            // footer
            int tLastY = 0;
            // Finds the lowest bottom edge of the form's direct children. The border panels and
            // the support label are left out because they are placed from the form height;
            // counting them would push the bottom lower each time the form size is set below.
            foreach (Control tControl in this.ManipulatedForm.Controls)
            {
                if (tControl.Name != "lFootSupport" && tControl.Name != "pBottom" && tControl.Name != "pLeft" && tControl.Name != "pRight")
                {
                    if (tControl.Location.Y + tControl.Height > tLastY)
                    {
                        tLastY = tControl.Location.Y + tControl.Height;
                    }
                }
            }

            Control[] tBottomControls = this.ManipulatedForm.Controls.Find("pBottom", false);
            if (tBottomControls.Length > 0)
            {
                tBottomControls[0].Size = new Size(this.ManipulatedForm.Width, 1);
                tBottomControls[0].Location = new Point(0, tLastY + PADDING_BOTTOM);
                // Setting the size raises this event again; the nested pass gets the same tLastY
                // because the placed controls are excluded. Example: lowest bottom at 300 puts
                // pBottom at y 308 and the form height at 309.
                this.ManipulatedForm.Size = new Size(this.ManipulatedForm.Width, tBottomControls[0].Location.Y + tBottomControls[0].Height);
            }

            Control[] tLeftControls = this.ManipulatedForm.Controls.Find("pLeft", false);
            if (tLeftControls.Length > 0)
            {
                tLeftControls[0].Size = new Size(1, this.ManipulatedForm.Height);
            }

            Control[] tRightControls = this.ManipulatedForm.Controls.Find("pRight", false);
            if (tRightControls.Length > 0)
            {
                tRightControls[0].Size = new Size(1, this.ManipulatedForm.Height);
            }

            Control[] tSupportLinkControls = this.ManipulatedForm.Controls.Find("lFootSupport", false);
            if (tSupportLinkControls.Length > 0)
            {
                // Keeps the support label 4 pixels above the bottom edge. With a 309-pixel form
                // and a 14-pixel label it sits at y 291.
                tSupportLinkControls[0].Location = new Point(PADDING_BOTTOM, this.ManipulatedForm.Size.Height - tSupportLinkControls[0].Size.Height - 4);
            }
        }

        /// <summary>
        /// tDiff holds the width the right-side buttons already use, so minimize sits left of
        /// close: 605 - 27 - 33 gives x 545, matching the resize handler's width - 60.
        /// </summary>
        private void addHeader(bool pHasCloseButton, bool pHasMinimizeButton)
        {
            int tDiff = 0;
            // Only controls present before the header is built are moved down; the header itself
            // is added after this loop at y 0.
            foreach (Control tControl in this.ManipulatedForm.Controls)
            {
                tControl.Location = new Point(tControl.Location.X, tControl.Location.Y + CONTAINER_HEIGHT);
            }
            
            Panel tHeadBackground = new Panel();
            tHeadBackground.Name = "pHeadContainer";
            tHeadBackground.BackColor = Color.Black;
            tHeadBackground.ForeColor = Color.White;
            tHeadBackground.Size = new Size(this.ManipulatedForm.Size.Width, CONTAINER_HEIGHT);
            tHeadBackground.Margin = new Padding(0, 0, 0, 0);
            tHeadBackground.Location = new Point(0, 0);
            this.ManipulatedForm.Controls.Add(tHeadBackground);

            Panel tBrandLogo = new Panel();
            tBrandLogo.Name = "pHeadCompanyLogo";
            tBrandLogo.BackColor = Color.Black;
            tBrandLogo.BackgroundImage = Resources.Logo;
            tBrandLogo.BackgroundImageLayout = ImageLayout.Stretch;
            tBrandLogo.Size = new Size(284, 35);
            tBrandLogo.Margin = new Padding(3, 3, 3, 3);
            tBrandLogo.Location = new Point(18, 18);
            tHeadBackground.Controls.Add(tBrandLogo);

            Label tProductTitle = new Label();
            tProductTitle.Name = "lHeadProductTitle";
            tProductTitle.BackColor = Color.Black;
            tProductTitle.ForeColor = Color.White;
            tProductTitle.Font = new Font("Arial", 28, GraphicsUnit.Pixel);
            tProductTitle.Location = new Point(315, 27);
            tProductTitle.Text = "/data.mill";
            tProductTitle.AutoSize = true;
            tHeadBackground.Controls.Add(tProductTitle);

            Label tBackLink = new Label();
            tBackLink.Name = "lHeadBackLink";
            tBackLink.BackColor = Color.Black;
            tBackLink.ForeColor = Color.White;
            tBackLink.Font = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Pixel);
            tBackLink.Cursor = Cursors.Hand;
            tBackLink.Location = new Point(tHeadBackground.Size.Width - 62, 41);
            tBackLink.Text = "pellatix.at";
            tBackLink.AutoSize = true;
            tBackLink.Click += new EventHandler(this.BackLinkClicked);
            tHeadBackground.Controls.Add(tBackLink);

            if (pHasCloseButton)
            {
                Panel tCloseLabel = new Panel();
                tCloseLabel.Name = "pHeadClose";
                tCloseLabel.BackColor = Color.Black;
                tCloseLabel.BackgroundImage = Resources.Close;
                tCloseLabel.BackgroundImageLayout = ImageLayout.Stretch;
                tCloseLabel.Cursor = Cursors.Hand;
                tCloseLabel.Size = new Size(34, 31);
                tCloseLabel.Location = new Point(tHeadBackground.Size.Width - 33 - tDiff, 0);
                tCloseLabel.Click += new EventHandler(this.CloseButtonClicked);
                tHeadBackground.Controls.Add(tCloseLabel);
                tDiff = tDiff + 33;
            }

            if (pHasMinimizeButton)
            {
                Label tMinLabel = new Label();
                tMinLabel.Name = "lHeadMinimize";
                tMinLabel.BackColor = Color.Black;
                tMinLabel.ForeColor = Color.White;
                tMinLabel.Font = new Font("Arial", 26, FontStyle.Bold, GraphicsUnit.Pixel);
                tMinLabel.Cursor = Cursors.Hand;
                tMinLabel.Size = new Size(34, 31);
                tMinLabel.Location = new Point(tHeadBackground.Size.Width - 27 - tDiff, -6);
                tMinLabel.Text = "_";
                tMinLabel.Click += new EventHandler(this.MinimizeButtonClicked);
                tHeadBackground.Controls.Add(tMinLabel);
                tDiff = tDiff + 30;
            }

            // Attached last so the logo, title, back link and buttons also start a drag, alongside
            // their own Click handlers.
            this.Draggable(tHeadBackground);
        }

        private void addFooter(bool pFooterInNewline)
        {
            Label tSupportLabel = new Label();
            tSupportLabel.Name = "lFootSupport";
            tSupportLabel.BackColor = BACKGROUND_COLOR;
            tSupportLabel.ForeColor = Color.Black;
            tSupportLabel.Font = new Font("Arial", 12, FontStyle.Italic, GraphicsUnit.Pixel);
            tSupportLabel.Cursor = Cursors.Hand;
            tSupportLabel.Text = Translation.get("class.formmanipulation.footer.support");
            tSupportLabel.AutoSize = true;
            // Placed from the form height at the time it is built; the resize handler later moves
            // it relative to the final height.
            tSupportLabel.Location = new Point(PADDING_BOTTOM, this.ManipulatedForm.Size.Height - tSupportLabel.Size.Height - 4);
            if (pFooterInNewline)
            {
                // A 40-pixel minimum height with bottom-left alignment leaves blank space above
                // the text.
                tSupportLabel.MinimumSize = new Size(0, 40);
                tSupportLabel.TextAlign = ContentAlignment.BottomLeft;
            }
            tSupportLabel.Click += new EventHandler(this.SupportLinkClicked);
            this.ManipulatedForm.Controls.Add(tSupportLabel);
        }


        /// <summary>
        /// Recursively sets every control to Arial in pixel units, keeping each control's existing
        /// style: 18 for lHeadline, 15 for buttons and 13 otherwise. pHeadContainer and everything
        /// inside it is skipped, so header fonts keep the sizes set in addHeader.
        /// </summary>
        private void updateFont(Control.ControlCollection pControls)
        {
            Single tSize;
            foreach (Control tControl in pControls)
            {
                if (tControl.Name != "pHeadContainer")
                {
                    tSize = 13;
                    if (tControl.Name == "lHeadline")
                    {
                        tSize = 18;
                    }
                    else if(tControl is Button){
                        tSize = 15;
                    }

                    tControl.Font = new Font("Arial", tSize, tControl.Font.Style, GraphicsUnit.Pixel);
                    this.updateFont(tControl.Controls);
                }
            }
        }

        /// <summary>
        /// Walks the whole control tree depth-first, applying the form type's resources to each
        /// control under its Name.
        /// </summary>
        private void changeTranslation(ComponentResourceManager pResourceManager, Control.ControlCollection pControls)
        {
            foreach (Control tControl in pControls)
            {
                pResourceManager.ApplyResources(tControl, tControl.Name);
                this.changeTranslation(pResourceManager, tControl.Controls);
            }
        }

        /// <summary>
        /// Builds the 1-pixel bottom line at Height - PADDING_BOTTOM and left and right lines
        /// reaching down to it; the resize handler later resizes and moves them to match the
        /// measured content.
        /// </summary>
        private void addBorder()
        {
            int tSize = 1;

            Panel tBottomPanel = new Panel();
            tBottomPanel.Name = "pBottom";
            tBottomPanel.BackColor = Color.Black;
            tBottomPanel.Size = new Size(this.ManipulatedForm.Width, tSize);
            tBottomPanel.Location = new Point(0, this.ManipulatedForm.Height - PADDING_BOTTOM);
            this.ManipulatedForm.Controls.Add(tBottomPanel);

            Panel tLeftPanel = new Panel();
            tLeftPanel.Name = "pLeft";
            tLeftPanel.BackColor = Color.Black;
            tLeftPanel.Size = new Size(tSize, tBottomPanel.Location.Y + tSize);
            tLeftPanel.Location = new Point(0, 0);
            this.ManipulatedForm.Controls.Add(tLeftPanel);
            
            Panel tRightPanel = new Panel();
            tRightPanel.Name = "pRight";
            tRightPanel.BackColor = Color.Black;
            tRightPanel.Size = tLeftPanel.Size;
            tRightPanel.Location = new Point(this.ManipulatedForm.Width - tRightPanel.Width, 0);
            this.ManipulatedForm.Controls.Add(tRightPanel);
        }

        /// <summary>
        /// AutomaticDelay resets the other delay properties when it is set, so AutoPopDelay and
        /// ReshowDelay are assigned after it to keep 15000 and 500; InitialDelay ends up at 100 in
        /// both cases.
        /// </summary>
        public void addTooltip(Control pControl, String pCaption)
        {
            if (this.Notification == null)
            {
                this.Notification = new ToolTip();
                this.Notification.InitialDelay = 100;
                this.Notification.AutomaticDelay = 100;
                this.Notification.AutoPopDelay = 15000;
                this.Notification.ReshowDelay = 500;
                this.Notification.BackColor = Color.White;
                this.Notification.ForeColor = Color.Black;
                this.Notification.IsBalloon = true;
                this.Notification.UseFading = true;
                this.Notification.UseAnimation = true;
                this.Notification.ShowAlways = true;
                this.Notification.ToolTipIcon = ToolTipIcon.Info;
                this.Notification.ToolTipTitle = "PELLATIX /data.mill for Excel";
            }

            // Replaces any caption this ToolTip already has for the control.
            this.Notification.SetToolTip(pControl, pCaption);
        }

        /// <summary>
        /// Searches the whole control tree, so every control with that name gets the caption; no
        /// match leaves everything unchanged.
        /// </summary>
        public void addTooltip(String pControlName, String pCaption)
        {
            Control[] tControls = this.ManipulatedForm.Controls.Find(pControlName, true);

            foreach (Control tControl in tControls)
            {
                this.addTooltip(tControl, pCaption);
            }
        }

        /// <summary>
        /// Opens the support web address through Translation.goToWebsite.
        /// </summary>
        private void SupportLinkClicked(Object sender, EventArgs e)
        {
            Translation.goToWebsite("https://support.pellatix.at");
        }

        private void MinimizeButtonClicked(Object sender, EventArgs e)
        {
            this.ManipulatedForm.WindowState = FormWindowState.Minimized;
        }

        private void CloseButtonClicked(Object sender, EventArgs e)
        {
            this.ManipulatedForm.Close();
        }

        /// <summary>
        /// Opens the portal web address through Translation.goToWebsite.
        /// </summary>
        private void BackLinkClicked(Object sender, EventArgs e)
        {
            Translation.goToWebsite("https://portal.pellatix.at");
        }

        /// <summary>
        /// Recursively wires the three mouse handlers onto the control and its descendants,
        /// skipping link labels, buttons and text boxes and their children so those stay usable for
        /// clicking and typing.
        /// </summary>
        private void Draggable(Control pControl)
        {
            pControl.MouseDown += new MouseEventHandler(this.mouseDown_Event);
            pControl.MouseUp += new MouseEventHandler(this.mouseUp_Event);
            pControl.MouseMove += new MouseEventHandler(this.mouseMove_Event);

            foreach (Control tContainerControl in pControl.Controls)
            {
                if (!(tContainerControl is LinkLabel) && !(tContainerControl is Button) && !(tContainerControl is TextBox))
                {
                    this.Draggable(tContainerControl);
                }
            }
        }

        private void mouseDown_Event(Object sender, MouseEventArgs e)
        {
            this.LatestMouseLocation = new Point(e.X, e.Y);
            this.Dragging = true;
        }

        private void mouseUp_Event(Object sender, MouseEventArgs e)
        {
            this.Dragging = false;
        }

        /// <summary>
        /// Moves the form by the pointer's offset from the press point. Press at (10,5) and move to
        /// (14,8): the form shifts by (4,3). Because the control moves with the form, the pointer
        /// is back at (10,5) relative to it, so the anchor stays valid without being updated.
        /// </summary>
        private void mouseMove_Event(Object sender, MouseEventArgs e)
        {
            if (!this.Dragging)
            {
                return;
            }

            this.ManipulatedForm.Location = new Point(
                this.ManipulatedForm.Location.X - this.LatestMouseLocation.X + e.X,
                this.ManipulatedForm.Location.Y - this.LatestMouseLocation.Y + e.Y
            );

            // Repaints immediately so the form follows the pointer during the drag instead of
            // waiting for queued paint messages.
            this.ManipulatedForm.Update();
        }
    }
}

using veltaRia.classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class Message : Form
    {
        /// <summary>
        /// Decides which result btnYes sets; btnNo sets the preset of the type.
        /// </summary>
        private MessageTypes Type;

        /// <summary>
        /// open a message of type success or error
        /// </summary>
        /// <param name="pSuccess">is the message successful or is it an error?</param>
        /// <param name="pTitle">the headline of the message</param>
        /// <param name="pMessage">the message itself</param>
        /// <returns>the button the user has clicked</returns>
        public static DialogResult open(bool pSuccess, string pTitle, string pMessage)
        {
            // Success and error share one visible close button; btnYes is hidden.
            return displayMessage(pTitle, pMessage, (pSuccess ? MessageTypes.NotificationSuccess : MessageTypes.NotificationError));
        }

        /// <summary>
        /// open a message with yes and no buttons
        /// </summary>
        /// <param name="pTitle">the headline of the message</param>
        /// <param name="pQuestion">the message itself</param>
        /// <returns>the button the user has clicked</returns>
        public static DialogResult yesNo(string pTitle, string pQuestion)
        {
            return displayMessage(pTitle, pQuestion, MessageTypes.YesNo);
        }

        /// <summary>
        /// open a message with ok and abort buttons
        /// </summary>
        /// <param name="pTitle">the headline of the message</param>
        /// <param name="pQuestion">the message itself</param>
        /// <returns>the button the user has clicked</returns>
        public static DialogResult okAbort(string pTitle, string pQuestion)
        {
            return displayMessage(pTitle, pQuestion, MessageTypes.OkAbort);
        }

        /// <summary>
        /// constructor for the message form
        /// </summary>
        /// <param name="pTitle">the headline of the message</param>
        /// <param name="pMessage">the message itself</param>
        /// <param name="pType">the message type (see enum MessageTypes)</param>
        protected Message(string pTitle, string pMessage, MessageTypes pType)
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // store type
            Type = pType;

            // set title
            Text = pTitle.StartsWith("form") ? pTitle.Substring(5) : pTitle;

            // adapt design
            formManipulation.updateDesign(true, false, true, false);

            // adapt UI for type notification
            switch (Type)
            {
                case MessageTypes.NotificationSuccess:
                    pIcon.BackgroundImage = Properties.Resources.Success;
                    pIcon.Visible = true;
                    btnYes.Visible = false;
                    btnNo.Visible = true;
                    btnNo.Text = Translation.get("form.process.btn.close");
                    // Notifications preset None, which is what open returns when the Messagebox
                    // setting is "0" and no dialog appears.
                    DialogResult = DialogResult.None;
                    break;
                case MessageTypes.NotificationError:
                    pIcon.BackgroundImage = SystemIcons.Error.ToBitmap();
                    pIcon.Visible = true;
                    btnYes.Visible = false;
                    btnNo.Visible = true;
                    btnNo.Text = Translation.get("form.process.btn.close");
                    DialogResult = DialogResult.None;
                    break;
                case MessageTypes.YesNo:
                    pIcon.Visible = false;
                    btnYes.Visible = true;
                    btnNo.Visible = true;
                    btnYes.Text = Translation.get("form.process.btn.yes");
                    btnNo.Text = Translation.get("form.process.btn.no");
                    // Preset No is what yesNo returns when the dialog is not shown.
                    DialogResult = DialogResult.No;
                    break;
                case MessageTypes.OkAbort:
                    pIcon.Visible = false;
                    btnYes.Visible = true;
                    btnNo.Visible = true;
                    btnYes.Text = Translation.get("form.process.btn.ok");
                    btnNo.Text = Translation.get("form.process.btn.abort");
                    // Preset Abort is what okAbort returns when the dialog is not shown.
                    DialogResult = DialogResult.Abort;
                    break;
            }

            // ShowDialog clears the preset, so btnNo sets it again when clicked.
            btnNo.DialogResult = DialogResult;

            // display texts
            lHeadline.Text = Translation.get(pTitle);
            // The message text is shown as given, while the headline is looked up by the full
            // title key. The window caption drops a leading "form." instead, so "form.coupon"
            // gives the caption "coupon".
            lMessage.Text = pMessage;

            // arrange UI elements
            relocateElements();
        }

        /// <summary>
        /// re-arrange the UI elements on the message dialog
        /// </summary>
        private void relocateElements()
        {
            // position headline
            lHeadline.Location = new Point(100, 84);

            // position separator
            pSeparator.Location = new Point(80, lHeadline.Location.Y + lHeadline.Height + 5);
            // A 500 x 1 panel drawn as a gray rule.
            pSeparator.Size = new Size(500, 1);

            // position text
            lMessage.Location = new Point(lHeadline.Location.X, pSeparator.Location.Y + 10);

            // position icon
            pIcon.Size = new Size(32, 32);
            // The icon is centred in the 80 px margin left of the separator and straddles its
            // line. Example: x = (80 - 32) / 2 = 24, and a separator at y 109 puts the icon at y
            // 93.
            pIcon.Location = new Point((pSeparator.Location.X - pIcon.Width) / 2, pSeparator.Location.Y - pIcon.Height / 2);

            // position buttons
            btnNo.Location = new Point(this.Width - btnNo.Width - 10, lMessage.Location.Y + lMessage.Size.Height + 10);
            // Yes sits 10 px left of No on the same row; it is placed even when hidden.
            btnYes.Location = new Point(btnNo.Location.X - btnYes.Width - 10, btnNo.Location.Y);
        }

        /// <summary>
        /// close form when user has clicked on button
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pE"></param>
        private void btnClose_Click(object pSender, EventArgs pE)
        {
            // Wired to btnNo, which has set its DialogResult (the constructor's preset) before this
            // closes.
            Close();
        }

        /// <summary>
        /// event triggered when user clicks positive button
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pE"></param>
        private void btnYes_Click(object pSender, EventArgs pE)
        {
            // find open type
            switch (Type)
            {
                // Notification types set no result here.
                case MessageTypes.YesNo:
                    DialogResult = DialogResult.Yes;
                    break;
                case MessageTypes.OkAbort:
                    DialogResult = DialogResult.OK;
                    break;
            }
            Close();
        }

        /// <summary>
        /// performs the action to open a message
        /// </summary>
        /// <param name="pTitle">the headline of the message</param>
        /// <param name="pMessage">the message itself</param>
        /// <param name="pType">the message type (see enum MessageTypes)</param>
        /// <returns>the button the user has clicked</returns>
        private static DialogResult displayMessage(string pTitle, string pMessage, MessageTypes pType)
        {
            // create and open instance
            Message msg = new Message(pTitle, pMessage, pType);
            // When the setting is "0" no dialog appears, and the caller gets the result preset in
            // the constructor.
            if (ThisAddIn.GlobalSettings.get("Messagebox") != "0")
            {
                // Blocks until the user clicks a button or closes the window.
                msg.ShowDialog();
            }

            // return button pressed by user, then release the window
            DialogResult lResult = msg.DialogResult;
            msg.Dispose();
            return lResult;
        }
    }

    public enum MessageTypes { NotificationSuccess, NotificationError, YesNo, OkAbort }
}

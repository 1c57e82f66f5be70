using veltaRia.classes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Net;

namespace veltaRia.forms
{
    public partial class Coupon : Form
    {
        #region constructors
        /// <summary>
        /// constructor for the Coupon form
        /// </summary>
        public Coupon()
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // adapt design
            formManipulation.updateDesign(true, false, false, false);
        }
        #endregion

        #region event handling: UI component click events
        /// <summary>
        /// event triggered when help link was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void llHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // open help link
            Translation.goToWebsite("https://support.example");
        }

        /// <summary>
        /// event triggered when redeem button was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRedeem_Click(object sender, EventArgs e)
        {
            // cancel if no code was provided
            string couponCode = txtCouponCode.Text.Trim();
            // Whitespace-only input counts as empty and never reaches the server.
            if (couponCode.Length == 0)
            {
                //show error
                Message.open(false, "form.coupon", Translation.get("form.coupon.invalid"));
                return;
            }

            // send coupon code to server
            API request = new API(ThisAddIn.GlobalSettings.get("RemoteServer"), "/token/connect", "POST");
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("token", couponCode);

            // Only status_code decides the outcome below; the response body is read only when the
            // server answers OK.
            APIResponse response = request.sendRequest(parameters, true, 10000);

            // check response
            switch (response.status_code)
            {
                case HttpStatusCode.OK:
                    // Once the server answers OK the code counts as redeemed. A body that fails to
                    // deserialize, or a credit count Convert.ToInt32 cannot convert, lands in the
                    // catch and shows the zero-credit text rather than an error.
                    try
                    {
                        // decode server answer
                        CreditCoupon couponResponse = new JavaScriptSerializer().Deserialize<CreditCoupon>(response.body);

                        // show success message
                        Message.open(true, "form.coupon", Translation.get("form.coupon.encashed", Translation.formatInteger(Convert.ToInt32(couponResponse.credits_earned))));
                    }
                    catch (Exception)
                    {
                        // show info
                        Message.open(true, "form.coupon", Translation.get("form.coupon.encashed-zero"));
                    }

                    // clear code
                    txtCouponCode.Text = "";
                    // The field is cleared only on success, so a rejected code stays in the box
                    // for correction.
                    break;
                // Status 412 maps to the invalid-code text and 409 to the already-redeemed text.
                case HttpStatusCode.PreconditionFailed:
                    // show code invalid error
                    Message.open(false, "form.coupon", Translation.get("form.coupon.invalid"));
                    break;
                case HttpStatusCode.Conflict:
                    // show code already used error
                    Message.open(false, "form.coupon", Translation.get("form.coupon.already-encashed"));
                    break;
                // Any other status shows the error text carried by the response, untranslated.
                default:
                    // show error
                    Message.open(false, "form.coupon", response.error_message);
                    break;
            }
        }

        /// <summary>
        /// event triggered when close button was clicked
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pE"></param>
        private void btnClose_Click(object pSender, EventArgs pE)
        {
            Close();
        }
        #endregion
    }
}

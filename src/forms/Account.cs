using veltaRia.classes;
using System;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class Account : Form
    {
        /// <summary>
        /// account of the configured licence as the service answers it
        /// </summary>
        private User gUser;

        /// <summary>
        /// constructor for the account form: asks the service for the account
        /// </summary>
        public Account()
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // adapt design
            formManipulation.updateDesign(true, false, true, false);

            // ask the service for the account of the licence (authentication is attached)
            APIResponse lResponse = new API(ThisAddIn.GlobalSettings.get("RemoteServer"), "/user", "POST").sendRequest(null, true, 10000);
            if (lResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                Message.open(false, "form.account", lResponse.error_message);
                return;
            }
            gUser = new JavaScriptSerializer().Deserialize<User>(lResponse.body);

            // display account
            lHeadline.Text = Translation.get("form.account.headline");
            lEmail.Text = Translation.get("form.account.email", gUser.user.email);
            lExecutions.Text = Translation.get("form.account.executions", Translation.formatInteger((int)gUser.user.executions));
            lCredits.Text = Translation.get("form.account.credits", Translation.formatInteger(gUser.credits.total), Translation.formatInteger((int)gUser.credits.used));
            lTokens.Text = Translation.get("form.account.tokens");
            foreach (UserCoupon lCoupon in gUser.tokens)
            {
                lbTokens.Items.Add(Translation.get("form.account.token", lCoupon.token, Translation.formatInteger((int)lCoupon.credits), lCoupon.connected_at));
            }
            lOrders.Text = Translation.get("form.account.orders");
            foreach (UserOrder lOrder in gUser.orders)
            {
                lbOrders.Items.Add(Translation.get("form.account.order", lOrder.number, lOrder.date, Translation.formatInteger((int)lOrder.credits), lOrder.price, lOrder.currency, lOrder.status));
            }
            btnClose.Text = Translation.get("form.process.btn.close");
        }

        /// <summary>
        /// without an account there is nothing to show: the form closes at once
        /// </summary>
        private void Account_Load(object pSender, EventArgs pE)
        {
            if (gUser == null)
            {
                Close();
            }
        }

        private void btnClose_Click(object pSender, EventArgs pE)
        {
            Close();
        }
    }
}

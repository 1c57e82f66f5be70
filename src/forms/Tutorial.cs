using veltaRia.classes;
using System;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class Tutorial : Form
    {
        /// <summary>
        /// open the tutorial: how the add-in is used
        /// </summary>
        public static void open()
        {
            new Tutorial().ShowDialog();
        }

        protected Tutorial()
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // adapt design
            formManipulation.updateDesign(true, false, true, false);

            // display texts
            lHeadline.Text = Translation.get("form.tutorial.headline");
            lText.Text = Translation.get("form.tutorial.text");
            btnClose.Text = Translation.get("form.process.btn.close");
        }

        private void btnClose_Click(object pSender, EventArgs pE)
        {
            Close();
        }
    }
}

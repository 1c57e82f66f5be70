using veltaRia.classes;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class About : Form
    {
        /// <summary>
        /// constructor for the about form: product title and the add-in's version
        /// </summary>
        public About()
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // adapt design
            formManipulation.updateDesign(true, false, true, false);

            // display texts
            lVersion.Text = Translation.get("form.about.version", Assembly.GetExecutingAssembly().GetName().Version.ToString());
            btnClose.Text = Translation.get("form.process.btn.close");
        }

        private void btnClose_Click(object pSender, EventArgs pE)
        {
            Close();
        }
    }
}

using veltaRia.classes;
using System;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class Transformation : Form
    {
        #region members
        /// <summary>
        /// start time of task
        /// </summary>
        private DateTime StartTime;

        /// <summary>
        /// preparation object to describe the parameters
        /// </summary>
        private Preparation gPreparation;
        #endregion

        #region constructors
        /// <summary>
        /// constructor for the progress form of a transformation
        /// </summary>
        /// <param name="pPreparation">the preparation instance to use</param>
        public Transformation(ref Preparation pPreparation)
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // clear message list
            lbMessage.Items.Clear();

            // adapt design
            formManipulation.updateDesign(true, true, false, false);

            // store values
            gPreparation = pPreparation;
            ContextMenuEntry lGroup;
            lHeadline.Text = ThisAddIn.ContextMenuBuilder.ContextMenuEntries.TryGetValue(gPreparation.Entry.parent_id.ToString(), out lGroup) ? lGroup.label + " / " + gPreparation.Entry.label : gPreparation.Entry.label;
        }
        #endregion

        #region control functions
        /// <summary>
        /// add a message to the list
        /// </summary>
        private void addListItem(string pMessage)
        {
            lbMessage.Items.Add(pMessage);
            lbMessage.TopIndex = lbMessage.Items.Count - 1;
        }

        /// <summary>
        /// start task
        /// </summary>
        /// <param name="pModal">open form modal?</param>
        public void start(bool pModal)
        {
            // store start time
            StartTime = DateTime.Now;

            // start update timer
            tUpdate.Enabled = true;
            tUpdate.Start();

            // restore progressbar
            pbProgress.Maximum = 100;
            pbProgress.Value = 0;

            // first progress line, replaced by every update
            addListItem(Translation.get("form.transformation.start"));

            // show form if messagebox should be shown
            if (ThisAddIn.GlobalSettings.get("TaskWindow") != "0")
            {
                updateForm();
                if (pModal)
                {
                    ShowDialog();
                }
                else
                {
                    Show();
                }
            }
        }

        /// <summary>
        /// stop the transformation and prepare UI
        /// </summary>
        /// <param name="pSuccess">was the transformation successfull?</param>
        /// <param name="pMessage">message to show on the UI</param>
        public void stop(bool pSuccess, string pMessage)
        {
            // stop only once!
            if (gPreparation.UserAborted)
            {
                return;
            }
            gPreparation.UserAborted = true;

            // stop update check
            tUpdate.Stop();
            tUpdate.Enabled = false;
            pbProgress.Value = pbProgress.Maximum;
            pbProgress.Enabled = pSuccess;

            // change button label
            btnCancel.Text = Translation.get("form.process.btn.close");

            // list the rows that were not sent
            foreach (SkippedCell lCell in gPreparation.UnprocessedRows)
            {
                addListItem(Translation.get("form.transformation.skipped", lCell.row, lCell.reason));
            }

            // add message to list and show it
            addListItem(pMessage);
            Message.open(pSuccess, "form.transformation", pMessage);

            // the form was not shown while running - show it now with the details
            if (ThisAddIn.GlobalSettings.get("TaskWindow") == "0")
            {
                this.ShowDialog();
            }
        }
        #endregion

        #region data functions
        private void tUpdate_Tick(object sender, EventArgs e)
        {
            updateForm();
        }

        /// <summary>
        /// update the progress bar, the elapsed time and the progress line
        /// </summary>
        private void updateForm()
        {
            lElapsedTime.Text = Translation.formatTime(DateTime.Now.Subtract(StartTime));
            pbProgress.Value = Convert.ToInt32(Math.Floor((100.0 * gPreparation.NumberOfRecordsWritten) / gPreparation.NumberOfRecords));
            lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);
            addListItem(Translation.get("form.transformation.update", Translation.formatInteger(gPreparation.NumberOfRecordsWritten), Translation.formatInteger(gPreparation.NumberOfRecords)));

            // has an error occured or is every record written?
            if (gPreparation.ErrorMessage.Length > 0)
            {
                stop(false, gPreparation.ErrorMessage);
            }
            else if (gPreparation.NumberOfRecordsWritten >= gPreparation.NumberOfRecords)
            {
                stop(true, Translation.get("form.transformation.successful"));
            }
        }

        /// <summary>
        /// event triggered when close/cancel button was clicked
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (gPreparation.UserAborted)
            {
                Close();
            }
            else
            {
                stop(false, Translation.get("class.process.user-aborted"));
            }
        }

        /// <summary>
        /// close only when the run has stopped
        /// </summary>
        private void Transformation_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !gPreparation.UserAborted;
        }
        #endregion
    }
}

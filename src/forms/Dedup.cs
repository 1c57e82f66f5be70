using veltaRia.classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class Dedup : Form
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

        /// <summary>
        /// dedup job instance
        /// </summary>
        private classes.Dedup gDedupJob;

        /// <summary>
        /// previous status that was set
        /// </summary>
        DedupJob oldJobStatus;
        #endregion

        #region constructors
        /// <summary>
        /// constructor for the dedup form
        /// </summary>
        /// <param name="pPreparation">the preparation instance to use</param>
        /// <param name="pDedupJob">the dedup executing instance to use</param>
        public Dedup(ref Preparation pPreparation, ref classes.Dedup pDedupJob)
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
            gDedupJob = pDedupJob;
            // The headline reads "parent label / entry label". The parent must exist in
            // ContextMenuEntries under the string form of parent_id, or the dictionary lookup
            // throws.
            lHeadline.Text = ThisAddIn.ContextMenuBuilder.ContextMenuEntries[gPreparation.Entry.parent_id.ToString()].label + " / " + gPreparation.Entry.label;
        }
        #endregion

        #region control functions
        /// <summary>
        /// add a message to the list
        /// </summary>
        /// <param name="pMessage"></param>
        private void addListItem(string pMessage)
        {
            lbMessage.Items.Add(pMessage);
            // Scroll so the newest line stays in view.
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

            // set previous status
            oldJobStatus = DedupJob.create;

            // start update timer
            tUpdate.Enabled = true;
            tUpdate.Start();

            // restore progressbar
            pbProgress.Maximum = 100;
            // Maximum 100 makes every Value set in updateForm a percentage.
            pbProgress.Value = 0;

            // reset list
            addListItem(Translation.get("form.dedup.upload.start"));

            // adapt process list
            pAnalysed.BackgroundImage = Properties.Resources.Success;
            // The analysis step is shown as done as soon as the task starts; only the other three
            // steps follow the job status.
            pAnalysed.Visible = true;
            lAnalysed.Enabled = true;

            // show form if messagebox should be shown
            if (ThisAddIn.GlobalSettings.get("TaskWindow") != "0")
            {
                // init form
                updateForm();
                
                // show form modal or non-modal?
                if (pModal)
                {
                    // ShowDialog blocks here until the form closes. Timer ticks still arrive
                    // through the modal message loop, so updates and the final stop run meanwhile.
                    ShowDialog();
                }
                else
                {
                    // Show returns at once and the timer drives the form from here. When
                    // TaskWindow is "0" neither branch runs, but the timer still updates the
                    // hidden form.
                    Show();
                }
            }
        }

        /// <summary>
        /// stop a bravevo job and prepare UI
        /// </summary>
        /// <param name="pSuccess">was the analysis successfull?</param>
        /// <param name="pMessage">message to show on the UI</param>
        public void stop(bool pSuccess, string pMessage)
        {
            // stop only once!
            if (gPreparation.UserAborted)
            {
                // UserAborted is also the "already stopped" flag, set after success as well.
                // Dedup_FormClosing refuses to close until it is true, and btnCancel closes
                // instead of stopping once it is set.
                return;
            }

            // store abort -> next call don't stop again
            gPreparation.UserAborted = true;

            // stop update check
            tUpdate.Stop();

            // set progress bar to full status
            tUpdate.Enabled = false;
            // The bar is filled on failure too; a failed run is marked only by disabling the bar
            // and by an error icon.
            pbProgress.Value = pbProgress.Maximum;

            // change button label
            btnCancel.Text = Translation.get("form.process.btn.close");

            // get error sign if job was not successful
            if (!pSuccess)
            {
                // stop progress bar
                pbProgress.Enabled = false;

                // When called from updateForm, oldJobStatus still holds the status of the previous
                // tick, because it is reassigned only after the stop checks. The error icon goes
                // on the step that was running then. Statuses not listed here mark no step.
                switch (oldJobStatus)
                {
                    case DedupJob.create:
                    case DedupJob.initialize:
                    case DedupJob.upload:
                        // show error icon
                        pUploaded.BackgroundImage = SystemIcons.Error.ToBitmap();
                        break;
                    case DedupJob.start:
                    case DedupJob.check_status:
                        // show failed sign next to step
                        pStarted.BackgroundImage = SystemIcons.Error.ToBitmap();
                        break;
                    case DedupJob.get_result:
                    case DedupJob.finished:
                        // show failed sign next to step
                        pCompleted.BackgroundImage = SystemIcons.Error.ToBitmap();
                        break;
                }
            }

            // add message to list
            addListItem(pMessage);

            // show message
            Message.open(pSuccess, "form.dedup", pMessage);

            // show expanded form and display error if configured
            if (ThisAddIn.GlobalSettings.get("TaskWindow") == "0")
            {
                // the form was not shown while running - show it now with the details
                this.ShowDialog();
            }
        }
        #endregion
        #region data functions
        /// <summary>
        /// event triggered when periodic update timer event was reached
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tUpdate_Tick(object sender, EventArgs e)
        {
            // Runs every 500 ms. After the status display, each tick ends the run as failed when
            // the status equals default(DedupJob) or ErrorMessage is non-empty. ErrorMessage must
            // therefore never be null. Each tick also ends the run as successful once all records
            // are written; stop halts this timer either way.
            updateForm();
        }

        /// <summary>
        /// update the progress bar and set the display properties
        /// </summary>
        private void updateForm()
        {
            // update elapsed time
            lElapsedTime.Text = Translation.formatTime(DateTime.Now.Subtract(StartTime));

            // find out about the current processing step
            switch (gDedupJob.JobStatus)
            {
                case DedupJob.create:
                    // job was just created; do nothing
                    break;
                case DedupJob.initialize:
                    // job was just created; do nothing
                    break;
                // Each upload tick replaces the previous progress line, so the list keeps a single
                // upload line. The first tick adds its line after "upload.start" instead. Example:
                // 250 of 1000 records processed gives floor(25.0) = 25.
                case DedupJob.upload:
                    // set upload icon (only if its the first iteration)
                    if (oldJobStatus != gDedupJob.JobStatus)
                    {
                        pUploaded.BackgroundImage = Properties.Resources.InProgress;
                        pUploaded.Visible = true;
                        lUploaded.Enabled = true;
                    }
                    else
                    {
                        // remove last entry, it is replaced anyway
                        lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);
                    }

                    // set progress bar
                    pbProgress.Value = Convert.ToInt32(Math.Floor((100.0 * gPreparation.NumberOfRecordsProcessed) / gPreparation.NumberOfRecords));

                    // add progress to list
                    addListItem(Translation.get("form.dedup.upload.update", Translation.formatInteger(gPreparation.NumberOfRecordsProcessed), Translation.formatInteger(gPreparation.NumberOfRecords)));
                    break;
                // On entering start, the last upload line is rewritten with the final counts
                // before the completed and process-start lines are added. Start adds no line on
                // later ticks, so it removes none either.
                case DedupJob.start:
                    // did the job change?
                    if (oldJobStatus != gDedupJob.JobStatus)
                    {
                        // remove last entry, it is replaced anyway
                        lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);

                        // show upload message
                        addListItem(Translation.get("form.dedup.upload.update", Translation.formatInteger(gPreparation.NumberOfRecordsProcessed), Translation.formatInteger(gPreparation.NumberOfRecords)));
                        addListItem(Translation.get("form.dedup.upload.completed"));
                        addListItem(Translation.get("form.dedup.process.start"));

                        // adapt process list
                        pUploaded.BackgroundImage = Properties.Resources.Success;
                        pUploaded.Visible = true;
                        lUploaded.Enabled = true;
                        pStarted.BackgroundImage = Properties.Resources.InProgress;
                        pStarted.Visible = true;
                        lStarted.Enabled = true;

                        // reset progress bar
                        pbProgress.Value = 0;
                    }

                    break;
                // On repeated ticks the removed line is the process.update line added by the
                // previous tick.
                case DedupJob.check_status:
                    // did the job change?
                    if (oldJobStatus != gDedupJob.JobStatus)
                    {
                        pUploaded.BackgroundImage = Properties.Resources.Success;
                        pUploaded.Visible = true;
                        lUploaded.Enabled = true;
                        pStarted.BackgroundImage = Properties.Resources.InProgress;
                        pStarted.Visible = true;
                        lStarted.Enabled = true;
                    }
                    else
                    {
                        // remove last entry, it is replaced anyway
                        lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);
                    }

                    // set progress bar
                    if (gDedupJob.ExternalStatus.phases > 0)
                    {
                        // Guarded against zero phases. Example: phase 3 of 4 gives floor(75.0) =
                        // 75.
                        pbProgress.Value = Convert.ToInt32(Math.Floor((100.0 * gDedupJob.ExternalStatus.phase) / gDedupJob.ExternalStatus.phases));
                    }
                    else
                    {
                        pbProgress.Value = 0;
                    }

                    // add progress to list
                    addListItem(Translation.get("form.dedup.process.update", Translation.formatInteger(gDedupJob.ExternalStatus.phase), Translation.formatInteger(gDedupJob.ExternalStatus.phases)));
                    break;
                // Same hand-over as in start: the last process line is rewritten with its final
                // counts, then the completed and writing-start lines follow.
                case DedupJob.get_result:
                    // did the job change?
                    if (oldJobStatus != gDedupJob.JobStatus)
                    {
                        // remove last entry, it is replaced anyway
                        lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);

                        // show processing message
                        addListItem(Translation.get("form.dedup.process.update", Translation.formatInteger(gDedupJob.ExternalStatus.phase), Translation.formatInteger(gDedupJob.ExternalStatus.phases)));
                        addListItem(Translation.get("form.dedup.process.completed"));
                        addListItem(Translation.get("form.dedup.writing.start"));

                        // adapt process list
                        pUploaded.BackgroundImage = Properties.Resources.Success;
                        pUploaded.Visible = true;
                        lUploaded.Enabled = true;
                        pStarted.BackgroundImage = Properties.Resources.Success;
                        pStarted.Visible = true;
                        lStarted.Enabled = true;
                        pCompleted.BackgroundImage = Properties.Resources.InProgress;
                        pCompleted.Visible = true;
                        lCompleted.Enabled = true;

                        // reset progress bar
                        pbProgress.Value = 0;
                    }
                    break;
                // pCompleted stays InProgress here; it turns to Success only in the completion
                // check below. Example: 999 of 1000 written gives floor(99.9) = 99.
                case DedupJob.finished:
                    // did the job change?
                    if (oldJobStatus != gDedupJob.JobStatus)
                    {
                        pUploaded.BackgroundImage = Properties.Resources.Success;
                        pUploaded.Visible = true;
                        lUploaded.Enabled = true;
                        pStarted.BackgroundImage = Properties.Resources.Success;
                        pStarted.Visible = true;
                        lStarted.Enabled = true;
                        pCompleted.BackgroundImage = Properties.Resources.InProgress;
                        pCompleted.Visible = true;
                        lCompleted.Enabled = true;
                    }
                    else
                    {
                        // remove last entry, it is replaced anyway
                        lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);
                    }

                    // set progress bar
                    pbProgress.Value = Convert.ToInt32(Math.Floor((100.0 * gPreparation.NumberOfRecordsWritten) / gPreparation.NumberOfRecords));

                    // add progress to list
                    addListItem(Translation.get("form.dedup.writing.update", Translation.formatInteger(gPreparation.NumberOfRecordsWritten), Translation.formatInteger(gPreparation.NumberOfRecords)));
                    break;
            }

            // has the job been terminated or has an error occured?
            if (gDedupJob.JobStatus == default(DedupJob) || gPreparation.ErrorMessage.Length > 0)
            {
                // stop process
                stop(false, gPreparation.ErrorMessage);
            }
            else if (gPreparation.NumberOfRecordsWritten >= gPreparation.NumberOfRecords)
            {
                // adapt process list
                pUploaded.BackgroundImage = Properties.Resources.Success;
                // This check runs whatever the status, as soon as the written count reaches the
                // record count. The last progress line is rewritten with the final counts before
                // stop is called.
                pUploaded.Visible = true;
                lUploaded.Enabled = true;
                pStarted.BackgroundImage = Properties.Resources.Success;
                pStarted.Visible = true;
                lStarted.Enabled = true;
                pCompleted.BackgroundImage = Properties.Resources.Success;
                pCompleted.Visible = true;
                lCompleted.Enabled = true;

                // remove last entry, it is replaced anyway
                lbMessage.Items.RemoveAt(lbMessage.Items.Count - 1);

                // add progress to list
                addListItem(Translation.get("form.dedup.writing.update", Translation.formatInteger(gPreparation.NumberOfRecordsWritten), Translation.formatInteger(gPreparation.NumberOfRecords)));

                // stop process (don't cancel remote)
                stop(true, Translation.get("form.dedup.successful"));
            }

            // remember old job status
            oldJobStatus = gDedupJob.JobStatus;
        }

        /// <summary>
        /// event triggered when close/cancel button was clicked
        /// </summary>
        /// <param name="sender">button object</param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // has the job already been stopped (after success or abort) -> close form without asking
            if (gPreparation.UserAborted)
            {
                // close form
                Close();
            }
            else
            {
                // stop dedup
                stop(false, Translation.get("class.process.user-aborted"));
            }
        }

        /// <summary>
        /// event triggered when form is closed:
        /// if close code was not set and user has not cancelled window, don't close the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dedup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // close only when code has closed form or script was aborted
            e.Cancel = !gPreparation.UserAborted;
        }
        #endregion
    }
}

using veltaRia.classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace veltaRia.forms
{
    public partial class AdditionalParameter : Form
    {
        /// <summary>
        /// one asked label of an input parameter and the controls of its row
        /// </summary>
        private class ParameterRow
        {
            public ContextMenuEntryParameter Parameter;
            public ContextMenuEntryParameterLabel Label;
            public ComboBox InputType;
            public TextBox InputValue;
            public Label Example;
        }

        private List<ParameterRow> gRows;

        /// <summary>
        /// ask for the parameters of the entry that the selection does not give
        /// </summary>
        /// <param name="pEntry">the entry whose input labels get their _input_type and _input_value</param>
        /// <returns>false if the user cancelled</returns>
        public static bool request(ref ContextMenuEntry pEntry)
        {
            List<ParameterRow> lRows = new List<ParameterRow>();
            foreach (ContextMenuEntryParameter lParameter in pEntry.input)
            {
                foreach (ContextMenuEntryParameterLabel lLabel in lParameter.labels.OrderBy(lLabel => lLabel.order))
                {
                    // the selected cell gives the value: nothing to ask
                    if (lLabel.input_types.Count == 1 && lLabel.input_types[0] == "selection")
                    {
                        lLabel._input_type = "selection";
                    }
                    else
                    {
                        lRows.Add(new ParameterRow { Parameter = lParameter, Label = lLabel });
                    }
                }
            }
            if (lRows.Count == 0)
            {
                return true;
            }
            return new AdditionalParameter(pEntry, lRows).ShowDialog() == DialogResult.OK;
        }

        private AdditionalParameter(ContextMenuEntry pEntry, List<ParameterRow> pRows)
        {
            // create helper object for font change
            FormManipulation formManipulation = new FormManipulation(this);

            // init UI components
            InitializeComponent();

            // one row a label: caption, choice of input type, value and example
            gRows = pRows;
            for (int i = 0; i < gRows.Count; i++)
            {
                int lTop = 50 + i * 55;
                Label lCaption = new Label { Name = "lLabel" + i, Text = gRows[i].Label.label, Location = new Point(20, lTop), Size = new Size(170, 20) };
                gRows[i].InputType = new ComboBox { Name = "cbType" + i, DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(200, lTop - 3), Size = new Size(120, 21) };
                gRows[i].InputType.Items.AddRange(gRows[i].Label.input_types.Select(lType => (object)Translation.get("form.additionalparameter.type." + lType)).ToArray());
                gRows[i].InputType.Visible = gRows[i].Label.input_types.Count > 1;
                gRows[i].InputValue = new TextBox { Name = "txtValue" + i, Location = new Point(330, lTop - 3), Size = new Size(250, 20) };
                gRows[i].Example = new Label { Name = "lExample" + i, ForeColor = Color.Gray, Location = new Point(330, lTop + 20), Size = new Size(250, 18) };
                ParameterRow lRow = gRows[i];
                gRows[i].InputType.SelectedIndexChanged += (pSender, pE) => { showExample(lRow); };
                gRows[i].InputType.SelectedIndex = 0;
                Controls.AddRange(new Control[] { lCaption, gRows[i].InputType, gRows[i].InputValue, gRows[i].Example });
            }

            // adapt design
            formManipulation.updateDesign(true, false, true, false);
            btnOk.Top = btnCancel.Top = gRows.Last().Example.Bottom + 10;

            // display texts and the descriptions as tooltips
            lHeadline.Text = Translation.get("form.additionalparameter.headline", pEntry.label);
            btnOk.Text = Translation.get("form.process.btn.ok");
            btnCancel.Text = Translation.get("form.process.btn.abort");
            for (int i = 0; i < gRows.Count; i++)
            {
                formManipulation.addTooltip("lLabel" + i, gRows[i].Parameter.description);
            }
        }

        /// <summary>
        /// show the example of the chosen input type as a hint
        /// </summary>
        private void showExample(ParameterRow pRow)
        {
            string lExample;
            string lType = pRow.Label.input_types[pRow.InputType.SelectedIndex];
            pRow.Example.Text = pRow.Label.examples != null && pRow.Label.examples.TryGetValue(lType, out lExample) ? Translation.get("form.additionalparameter.example", lExample) : "";
        }

        /// <summary>
        /// store the choices; a required parameter left empty (but where the selection gives it) keeps the window open
        /// </summary>
        private void btnOk_Click(object pSender, EventArgs pE)
        {
            foreach (ParameterRow lRow in gRows)
            {
                if (lRow.Parameter.required && lRow.InputValue.Text.Trim().Length == 0 && lRow.Label.input_types[lRow.InputType.SelectedIndex] != "selection")
                {
                    Message.open(false, "form.additionalparameter", Translation.get("form.additionalparameter.required", lRow.Label.label));
                    return;
                }
            }
            foreach (ParameterRow lRow in gRows)
            {
                lRow.Label._input_type = lRow.Label.input_types[lRow.InputType.SelectedIndex];
                lRow.Label._input_value = lRow.InputValue.Text.Trim();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object pSender, EventArgs pE)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}

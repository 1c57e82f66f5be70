// Stand-in for Office's command bars (Microsoft.Office.Core), as Excel shows them: bars of
// controls, popups holding controls, and buttons whose Click is raised by Execute().
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoBarProtection { msoBarNoProtection = 0, msoBarNoCustomize = 1 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars : IEnumerable
    {
        private List<CommandBar> gBars;

        public CommandBars(params string[] pNames)
        {
            this.gBars = pNames.Select(lName => new CommandBar(lName)).ToList();
        }

        public CommandBar this[object pName]
        {
            // Only names match here; Office also takes a 1-based index, which this string cast
            // rejects.
            get { return this.gBars.First(lBar => lBar.Name == (string)pName); }
        }

        public IEnumerator GetEnumerator() { return this.gBars.GetEnumerator(); }
    }

    public class CommandBar
    {
        public string Name { get; private set; }
        public MsoBarProtection Protection { get; set; }
        public CommandBarControls Controls { get; private set; }

        public CommandBar(string pName)
        {
            this.Name = pName;
            this.Controls = new CommandBarControls();
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private List<CommandBarControl> gControls = new List<CommandBarControl>();

        /* Before is a 1-based position; the control goes to the end when it is missing or past the last */
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            // Id, Parameter and Temporary are ignored here; Office uses Id to add a built-in
            // control.
            CommandBarControl lControl = (MsoControlType)Type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
            lControl.gParent = this;
            int lPosition = Before is int ? (int)Before - 1 : this.gControls.Count;
            this.gControls.Insert(lPosition >= 0 && lPosition < this.gControls.Count ? lPosition : this.gControls.Count, lControl);
            return lControl;
        }

        internal void remove(CommandBarControl pControl) { this.gControls.Remove(pControl); }

        public IEnumerator GetEnumerator() { return this.gControls.ToList().GetEnumerator(); }
    }

    public class CommandBarControl
    {
        internal CommandBarControls gParent;
        public string Tag { get; set; } = "";
        public string Caption { get; set; } = "";

        public void Delete(object Temporary) { this.gParent.remove(this); }

        public virtual void Execute() { }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; private set; } = new CommandBarControls();
    }

    public class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /* As a click in Excel: raises Click */
        public override void Execute()
        {
            bool lCancelDefault = false;
            if (this.Click != null) { this.Click(this, ref lCancelDefault); }
        }
    }
}

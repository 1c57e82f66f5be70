/*
 * Fetches the menu definition from the remote server, turns it into Excel command bar popups and
 * routes each button click to a transformation, a deduplication job or a browser link. load must
 * run first. It replaces ContextMenuEntries, which both build and the click handler read, keyed by
 * the same string that ends each button's tag. Long actions split their work: a thread-pool task
 * runs the progress form, while the calling thread uploads and processes the records. The data
 * classes mirror the JSON that the deserializer maps onto them by property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using System.Reflection;
using System.Web.Script.Serialization;
using veltaRia.forms;
using System.Threading.Tasks;
using System.Threading;

namespace veltaRia.classes
{
    /// <summary>
    /// One menu entry as delivered by the server. action picks the click handler, url is the base
    /// address for its API calls or the page to open, method is the HTTP verb, and max_batch_size
    /// caps how many records go into one request.
    /// </summary>
    public class ContextMenuEntry
    {
        public ushort parent_id { get; set; }
        public ushort id { get; set; }
        public ushort order { get; set; }
        public String name { get; set; }
        public String label { get; set; }
        public String url { get; set; }
        public String method { get; set; }
        public String action { get; set; }
        public ushort max_batch_size { get; set; }
        /// <summary>
        /// Constant name/value pairs. Transformations send all of them with every chunk, while
        /// dedup sends only the one named matrix when it creates a job.
        /// </summary>
        public List<ContextMenuEntryFixedParameter> fixed_input { get; set; }
        public List<ContextMenuEntryParameter> input { get; set; }
        public List<ContextMenuEntryResponse> response { get; set; }
    };

    public class ContextMenuEntryFixedParameter
    {
        public String name { get; set; }
        public String value { get; set; }
    }

    public class ContextMenuEntryParameter
    {
        public String name { get; set; }
        public List<ContextMenuEntryParameterLabel> labels { get; set; }
        public String description { get; set; }
        public Boolean required { get; set; }
        public int min { get; set; }
        public int max { get; set; }
        public String data_type { get; set; }
    }

    public class ContextMenuEntryParameterLabel
    {
        public String label { get; set; }
        public ushort order { get; set; }
        public List<String> input_types { get; set; }
        public Dictionary<String, String> examples { get; set; }
        public String _input_value { get; set; }
        public String _input_type { get; set; }
    }

    public class ContextMenuEntryResponse
    {
        public String name { get; set; }
        public String label { get; set; }
        public Boolean display_column { get; set; }
        public ushort column_index { get; set; }
        public ushort order_in_column { get; set; }
        public String prefix { get; set; }
        public String suffix { get; set; }
        public Boolean display_newlines { get; set; }
        public List<KeyValuePair<String, ushort>> connect_cells { get; set; }
        public List<ContextMenuEntryResponseConversion> convert_value { get; set; }
        public String hyperlink { get; set; }
        public String data_type { get; set; }
    }

    public class ContextMenuEntryResponseConversion
    {
        public String from { get; set; }
        public String to { get; set; }
    }
    
    public partial class ContextMenuBuilder
    {
        // Local variables
        public Dictionary<String, ContextMenuEntry> ContextMenuEntries;
        /// <summary>
        /// Emptied on every load before the menus are rebuilt.
        /// </summary>
        private List<CommandBarButton> CommandBarButtons;

        public ContextMenuBuilder()
        {
            this.ContextMenuEntries = new Dictionary<String, ContextMenuEntry>();
            this.CommandBarButtons = new List<CommandBarButton>();
        }

        /**
         * CONTEXT MENU
         */

        /* Loading and building context menu */
        public Boolean load()
        {
            // Load context menu entries
            API lApi = new API(ThisAddIn.GlobalSettings.get("RemoteServer"), "/v2/excel/menu", "GET");
            // The menu is requested without the license key and machine id.
            APIResponse lResponse = lApi.sendRequest(null, false);
            if (lResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                Message.open(false, "class.contextmenu", Translation.get("class.api.service-unavailable"));
                return false;
            }
            Dictionary<String, ContextMenuEntry> lNewContextMenuEntries;
            try
            {
                // A body that does not parse is reported with the same service-unavailable message
                // as a failed request.
                lNewContextMenuEntries = new JavaScriptSerializer().Deserialize<Dictionary<String, ContextMenuEntry>>(lResponse.body);
            }
            catch (Exception)
            {
                Message.open(false, "class.contextmenu", Translation.get("class.api.service-unavailable"));
                return false;
            }
            // Replaced only after the new definition has parsed, so a failed reload keeps the old
            // entries working for clicks.
            this.ContextMenuEntries = lNewContextMenuEntries;

            // Empty buttons
            this.CommandBarButtons.Clear();

            // Build menu for worksheet menu bar
            this.build(Globals.ThisAddIn.Application.CommandBars["Worksheet Menu Bar"]);

            // Build menu for cell context menu
            foreach (CommandBar lCommandbar in Globals.ThisAddIn.Application.CommandBars)
            {
                // Only the first bar named "cell", in any letter case, that allows customization
                // gets the menu. A locked match is skipped so that a later one can be used.
                if (lCommandbar.Name.ToLower() == "cell" && lCommandbar.Protection != MsoBarProtection.msoBarNoCustomize)
                {
                    this.build(lCommandbar);
                    break;
                }
            }

            // Build menu for column in context menu
            foreach (CommandBar lCommandbar in Globals.ThisAddIn.Application.CommandBars)
            {
                // Same rule for the first customizable bar named "column".
                if (lCommandbar.Name.ToLower() == "column" && lCommandbar.Protection != MsoBarProtection.msoBarNoCustomize)
                {
                    this.build(lCommandbar);
                    break;
                }
            }

            // Return
            return true;
        }

        /* Building buttons for commandbar */
        private void build(CommandBar pParentCommandBar)
        {
            // Check if already exists
            foreach (CommandBarControl lControl in pParentCommandBar.Controls)
            {
                // The tag is a fixed prefix plus the bar name lowercased with spaces turned into
                // underscores, so "Worksheet Menu Bar" ends in "worksheet_menu_bar". An existing
                // popup with that tag is deleted so repeated loads do not stack menus. Only the
                // first match is removed.
                if (lControl.Tag == "pellatix_contextmenu_entry_" + pParentCommandBar.Name.ToLower().Replace(" ", "_"))
                {
                    lControl.Delete(Missing.Value);
                    break;
                }
            }

            // Create menu item
            CommandBarPopup lBravevoMenu = (CommandBarPopup)pParentCommandBar.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, 3, true);
            // The popup was inserted before the bar's third control and marked temporary, so
            // Office drops it when Excel closes. The tag set here is what the next build searches
            // for.
            lBravevoMenu.Tag = "pellatix_contextmenu_entry_" + pParentCommandBar.Name.ToLower().Replace(" ", "_");
            lBravevoMenu.Caption = "PELLATIX /data.mill";
            
            // Fill context menu for all available operations
            foreach (KeyValuePair<String, ContextMenuEntry> lContextMenuEntry in this.ContextMenuEntries)
            {
                drawCommandBarElement(lBravevoMenu, lContextMenuEntry.Value);
            }

            // The options and help submenus appear only when the LockSettings setting is not "1".
            // Their tags extend the popup's tag with _options and _help.
            if (ThisAddIn.GlobalSettings.get("LockSettings") != "1")
            {
                // Add options submenu
                CommandBarPopup lOptionMenu = (CommandBarPopup)lBravevoMenu.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, Missing.Value, true);
                lOptionMenu.Tag = lBravevoMenu.Tag + "_options";
                lOptionMenu.Caption = Translation.get("class.contextmenu.entry.options");
                this.drawOptionButtons(lOptionMenu);

                // Add help submenu
                CommandBarPopup lHelpMenu = (CommandBarPopup)lBravevoMenu.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, Missing.Value, true);
                lHelpMenu.Tag = lBravevoMenu.Tag + "_help";
                lHelpMenu.Caption = Translation.get("class.contextmenu.entry.help");
                this.drawHelperButtons(lHelpMenu);
            }
        }

        /* Get element of command bar recursive */
        private CommandBarControl getCommandBarElement(CommandBarControls pControls, uint pEntryId)
        {
            // Depth-first search for a control whose tag starts with grp_ or btn_ and ends with
            // '_' plus the id. Id 5 matches "btn_x_5" but not "btn_x_15". A non-matching grp_
            // control is cast to a popup and searched inside. Returns null when nothing matches.
            foreach (CommandBarControl lControl in pControls)
            {
                if (lControl.Tag.StartsWith("grp_") || lControl.Tag.StartsWith("btn_"))
                {
                    if (lControl.Tag.EndsWith("_" + pEntryId.ToString()))
                    {
                        return lControl;
                    }
                    else if (lControl.Tag.StartsWith("grp_"))
                    {
                        CommandBarPopup lCommandBarPopup = (CommandBarPopup)lControl;
                        CommandBarControl lFoundElement = this.getCommandBarElement(lCommandBarPopup.Controls, pEntryId);
                        if (lFoundElement != null)
                        {
                            return lFoundElement;
                        }
                    }
                }
            }

            return null;
        }

        /* Build Options */
        private void AccountAreaButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            // ShowDialog is modal, so the click handler returns only after the form closes.
            Account UI = new Account();
            UI.ShowDialog();
        }

        private void EncashCouponButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            Coupon UI = new Coupon();
            UI.ShowDialog();
        }

        private void TutorialButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            Tutorial.open();
        }
        
        private void ShopButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            // The locale "de" opens the German shop page, and every other locale opens the English
            // one.
            if (ThisAddIn.GlobalSettings.getLocale() == "de")
            {
                Translation.goToWebsite("https://vendor.example/shop");
            }
            else
            {
                Translation.goToWebsite("https://vendor.example/en/shop");
            }
        }

        private void SupportButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            Translation.goToWebsite("https://support.vendor.example");
        }

        private void AboutButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            About UI = new About();
            UI.ShowDialog();
        }

        /* Executes an command if requested by context menu (ribbon) */
        private void CommandBarButtonClicked(CommandBarButton pButton, ref bool pCancel)
        {
            // The entry key is the text after the last underscore in the button tag, so a tag
            // ending in "_12" looks up entry "12". A key missing from ContextMenuEntries makes the
            // indexer throw KeyNotFoundException.
            String[] lButtonTag = pButton.Tag.Split(new char[] { '_' });
            ContextMenuEntry lEntry = this.ContextMenuEntries[lButtonTag.Last()];
            // Action names are matched case-insensitively. An unknown action shows the
            // service-unavailable message.
            switch (lEntry.action.ToLower())
            {
                case "transformation":  { this.execTransformation(ref lEntry); break; }
                case "dedup":           { this.execDedup(ref lEntry); break; }
                case "browser":
                {
                    // Open URL of method in browser
                    Uri lBrowserUri;
                    // Only absolute http or https URLs are opened. A missing, empty, relative or
                    // other-scheme URL shows the unavailable message instead.
                    if (lEntry.url == null || lEntry.url.Length <= 0
                        || !Uri.TryCreate(lEntry.url, UriKind.Absolute, out lBrowserUri)
                        || (lBrowserUri.Scheme != Uri.UriSchemeHttp && lBrowserUri.Scheme != Uri.UriSchemeHttps))
                    {
                        Message.open(false, "class.contextmenu", Translation.get("class.api.service-unavailable"));
                        break;
                    }
                    Translation.goToWebsite(lBrowserUri.AbsoluteUri);
                    break; 
                }
                default:
                {
                    Message.open(false, "class.contextmenu", Translation.get("class.api.service-unavailable"));
                    break;
                }
            }
        }

        private void execTransformation(ref ContextMenuEntry pEntry)
        {
            // Prepare data
            Preparation lPreparation = new Preparation(ref pEntry);
            // When initialize returns false, the action ends before any request is sent.
            if (!lPreparation.initialize()) { return; }

            // Process action via thread
            Transformation lTransformation = new Transformation(ref lPreparation);

            // Setup progress bar
            forms.Transformation lTransformationUI = new forms.Transformation(ref lPreparation);
            // The progress form starts on a thread-pool task, and this thread pauses for one
            // second before taskPerformRecords starts its blocking requests here.
            Task.Factory.StartNew(() => { lTransformationUI.start(true); });
            Thread.Sleep(1000);

            // Process action in main thread
            lTransformation.taskPerformRecords();
        }

        private void execDedup(ref ContextMenuEntry pEntry)
        {
            // Prepare data
            Preparation lPreparation = new Preparation(ref pEntry);
            if (!lPreparation.initialize()) { return; }
            // Unlike a transformation, dedup first creates a job on the server. If that fails,
            // create has already stopped the preparation and shown the error.
            Dedup lDedup = new Dedup(ref lPreparation);
            // Create job
            if (!lDedup.create()) { return; }

            // Setup progress bar
            forms.Dedup lDedupUI = new forms.Dedup(ref lPreparation, ref lDedup);
            // The same split as a transformation, with a two-second pause. uploadRecords then also
            // starts the job, polls it and writes the results, all on this thread.
            Task.Factory.StartNew(() => { lDedupUI.start(true); });
            Thread.Sleep(2000);

            // Process action in main thread
            lDedup.uploadRecords();
        }
    }
}

/*
 * Puts the add-in's menu into Office command bar popups. Each entry of the service's menu becomes
 * either a nested group or a clickable button, and the fixed option and helper buttons are added
 * the same way. Every button passes through drawButton, which tags it, sets its caption, attaches
 * its handler and keeps it in CommandBarButtons.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using System.Reflection;

namespace veltaRia.classes
{
    public partial class ContextMenuBuilder
    {
        /* Draws an entry of the service's menu: into its parent's popup, as a popup itself when
           another entry names it as parent, else as a button that runs the entry */
        private void drawCommandBarElement(CommandBarPopup pPopup, ContextMenuEntry pEntry)
        {
            CommandBarPopup lParent = pPopup;
            if (pEntry.parent_id != 0)
            {
                // If no popup carries the parent's id, the entry falls back to the given popup. A
                // parent therefore has to be drawn before its children, or the children are not
                // nested under it.
                lParent = this.getCommandBarElement(pPopup.Controls, pEntry.parent_id) as CommandBarPopup ?? pPopup;
            }

            // An entry that any other entry names as its parent becomes a group and gets no click
            // handler of its own.
            if (this.ContextMenuEntries.Values.Any(lEntry => lEntry.parent_id == pEntry.id))
            {
                // The last argument of Add makes the control temporary, so Office deletes it when
                // Excel closes.
                CommandBarPopup lGroup = (CommandBarPopup)lParent.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, Missing.Value, true);
                // For entry id 7 the group's tag is "grp_7", and a plain entry with that id gets
                // "btn_7".
                lGroup.Tag = "grp_" + pEntry.id;
                lGroup.Caption = pEntry.label;
            }
            else
            {
                // Every service entry shares one handler, and the tag is the only place the entry
                // id is kept.
                this.drawButton(lParent, "btn_" + pEntry.id, pEntry.label, this.CommandBarButtonClicked);
            }
        }

        private void drawOptionButtons(CommandBarPopup pPopup)
        {
            // Each tag is the popup's tag plus a suffix, so a popup tagged X gives X_account and
            // X_coupon.
            this.drawButton(pPopup, pPopup.Tag + "_account", Translation.get("class.contextmenu.entry.account"), this.AccountAreaButtonClicked);
            this.drawButton(pPopup, pPopup.Tag + "_coupon", Translation.get("class.contextmenu.entry.coupon"), this.EncashCouponButtonClicked);
        }

        private void drawHelperButtons(CommandBarPopup pPopup)
        {
            this.drawButton(pPopup, pPopup.Tag + "_tutorial", Translation.get("class.contextmenu.entry.tutorial"), this.TutorialButtonClicked);
            this.drawButton(pPopup, pPopup.Tag + "_shop", Translation.get("class.contextmenu.entry.shop"), this.ShopButtonClicked);
            this.drawButton(pPopup, pPopup.Tag + "_support", Translation.get("class.contextmenu.entry.support"), this.SupportButtonClicked);
            this.drawButton(pPopup, pPopup.Tag + "_about", Translation.get("class.contextmenu.entry.about"), this.AboutButtonClicked);
        }

        private void drawButton(CommandBarPopup pPopup, String pTag, String pCaption, _CommandBarButtonEvents_ClickEventHandler pHandler)
        {
            CommandBarButton lButton = (CommandBarButton)pPopup.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
            lButton.Tag = pTag;
            lButton.Caption = pCaption;
            lButton.Click += pHandler;
            // Keeping the wrapper referenced keeps its Click handler alive, because a collected
            // COM event wrapper no longer fires.
            this.CommandBarButtons.Add(lButton);
        }
    }
}

using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using veltaRia.classes;
using veltaRia.forms;
using Xunit;

namespace veltaRia.tests
{
    /// <summary>
    /// One test a job of the add-in, each started as a user starts it: a click on its menu entry.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The child at zero-based pIndex, cast to a popup: an index past the end or a plain button
        /// throws, so only submenus can be reached this way.
        /// </summary>
        private static CommandBarPopup child(CommandBarPopup pPopup, int pIndex)
        {
            return (CommandBarPopup)pPopup.Controls.Cast<CommandBarControl>().ElementAt(pIndex);
        }

        [Fact]
        public void startBuildsTheServicesMenuInEveryBar()
        {
            var lApplication = AddIn.start("");
            foreach (string lBar in new[] { "Worksheet Menu Bar", "Cell", "Column" })
            {
                CommandBarPopup lPopup = AddIn.popup(lApplication, lBar);
                Assert.Equal(new[] { "Text", "E-mail", "Tools", "Options", "Help" }, AddIn.captions(lPopup.Controls));
                Assert.Equal(new[] { "Upper case", "Join with second value" }, AddIn.captions(child(lPopup, 0).Controls));
                Assert.Equal(new[] { "Find duplicates", "Open portal" }, AddIn.captions(child(lPopup, 2).Controls));
                Assert.Equal(new[] { "Account area", "Encash coupon" }, AddIn.captions(child(lPopup, 3).Controls));
                Assert.Equal(new[] { "Tutorial", "Shop", "Support", "About" }, AddIn.captions(child(lPopup, 4).Controls));
            }

            // With LockSettings=1 the same menu is expected without the Options and Help groups.
            Assert.Equal(new[] { "Text", "E-mail", "Tools" }, AddIn.captions(AddIn.popup(AddIn.start("LockSettings=1\n")).Controls));

            new ThisAddIn(new Microsoft.Office.Interop.Excel.Application());
            // ClosedServer names a loopback port whose listener freePort has already stopped, so
            // nothing answers there; loading the menu is expected to fail and leave no popup.
            ThisAddIn.GlobalSettings.set("RemoteServer", AddIn.ClosedServer);
            Assert.False(new ContextMenuBuilder().load());
            Assert.Null(AddIn.popup(Globals.ThisAddIn.Application));
        }

        [Fact]
        public void transformationWritesResultColumnsRightOfTheSelection()
        {
            var lApplication = AddIn.start("", "Id,Name,City", "1,John,Vienna", "2,,Graz", "3,anna,Wels", "4,Bob,Linz");
            lApplication.Selection = lApplication.ActiveSheet.Range["B2:B5"];
            Task<string[]> lProgress = AddIn.onWindow<forms.Transformation, string[]>(lForm => AddIn.items(lForm));
            AddIn.button(lApplication, "Text/Upper case").Execute();

            Assert.Equal(Translation.get("form.transformation.successful"), lProgress.Result.Last());
            Assert.Equal(new[] { "Id,Name,Upper case,Length,City", "1,John,JOHN,4,Vienna", "2,,,,Graz", "3,anna,ANNA,4,Wels", "4,Bob,BOB,3,Linz" }, AddIn.sheet(lApplication));
        }

        [Fact]
        public void additionalParameterSendsBothValues()
        {
            var lApplication = AddIn.start("", "Id,Name,City", "1,John,Vienna", "2,anna,Graz");
            lApplication.Selection = lApplication.ActiveSheet.Range["B2:B3"];
            // This reader closes the parameter window without entering anything, which is expected
            // to count as the user aborting; the unchanged header then shows no column was added.
            AddIn.onWindow<AdditionalParameter, bool>(lForm => true);
            Assert.Equal(Translation.get("class.process.user-aborted"), AddIn.message(() => AddIn.button(lApplication, "Text/Join with second value").Execute()));
            Assert.Equal("Id,Name,City", AddIn.sheet(lApplication)[0]);

            // answer first clicks OK with the value empty, and lAsked is true only if that leaves
            // the window open; then it fills in column C.
            Task<bool> lAsked = AddIn.answer("C");
            Task<string[]> lProgress = AddIn.onWindow<forms.Transformation, string[]>(lForm => AddIn.items(lForm));
            AddIn.button(lApplication, "Text/Join with second value").Execute();

            Assert.True(lAsked.Result);
            lProgress.Wait();
            Assert.Equal(new[] { "Id,Name,Upper case,Length,City", "1,John,JOHN VIENNA,11,Vienna", "2,anna,ANNA GRAZ,9,Graz" }, AddIn.sheet(lApplication));
        }

        [Fact]
        public void dedupMarksEqualRecordsInColumnsAtA()
        {
            var lApplication = AddIn.start("", "Name,City", "John,Vienna", "Anna,Graz", "JOHN,vienna", "Bob,Linz");
            // B names the additional column, City, so records are compared by name and city
            // together.
            AddIn.answer("B");
            Task<string[]> lProgress = AddIn.onWindow<forms.Dedup, string[]>(lForm => AddIn.items(lForm));
            AddIn.button(lApplication, "Tools/Find duplicates").Execute();

            Assert.Equal(Translation.get("form.dedup.successful"), lProgress.Result.Last());
            Assert.Equal(new[] { "Group,Duplicate,Name,City", "1,yes,John,Vienna", "2,no,Anna,Graz", "1,yes,JOHN,vienna", "3,no,Bob,Linz" }, AddIn.sheet(lApplication));
        }

        [Fact]
        public void browserEntryHandsItsPageOn()
        {
            var lApplication = AddIn.start("");
            Assert.Equal(new[] { AddIn.Service.BaseUrl + "/portal" }, AddIn.browse(() => AddIn.button(lApplication, "Tools/Open portal").Execute()));

            ThisAddIn.ContextMenuBuilder.ContextMenuEntries["8"].url = "ftp://127.0.0.1/portal";
            string lMessage = null;
            Assert.Empty(AddIn.browse(() => lMessage = AddIn.message(() => AddIn.button(lApplication, "Tools/Open portal").Execute())));
            Assert.Equal(Translation.get("class.api.service-unavailable"), lMessage);
        }

        [Fact]
        public void couponIsEncashedOnce()
        {
            var lApplication = AddIn.start("Messagebox=1\n");
            AddIn.Service.registerCoupon("GIFT-100", 100);
            Task<string[]> lMessages = Task.Run(() =>
            {
                Coupon lCoupon = AddIn.waitFor<Coupon>();
                string[] lTexts = new[] { " ", "UNKNOWN", "GIFT-100", "GIFT-100", "GIFT-100" }.Select((lCode, i) =>
                {
                    // The closed server is set just before the fifth redeem, so only that one
                    // times out.
                    if (i == 4) { ThisAddIn.GlobalSettings.set("RemoteServer", AddIn.ClosedServer); }
                    Task<string> lMessage = AddIn.onWindow<Message, string>(lForm => AddIn.text(lForm, "lMessage"));
                    // BeginInvoke does not wait for the click to finish, so this thread can go on
                    // to lMessage.Result even if the click stays busy until its message window
                    // closes.
                    lCoupon.BeginInvoke(new System.Action(() =>
                    {
                        lCoupon.Controls.Find("txtCouponCode", true)[0].Text = lCode;
                        ((System.Windows.Forms.Button)lCoupon.Controls.Find("btnRedeem", true)[0]).PerformClick();
                    }));
                    return lMessage.Result;
                }).ToArray();
                // The coupon window is closed, on its own thread, only after all five messages
                // were read.
                lCoupon.Invoke(new System.Action(lCoupon.Close));
                return lTexts;
            });
            AddIn.button(lApplication, "Options/Encash coupon").Execute();

            Assert.Equal(new[] {
                Translation.get("form.coupon.invalid"), Translation.get("form.coupon.invalid"), Translation.get("form.coupon.encashed", "100"),
                Translation.get("form.coupon.already-encashed"), Translation.get("class.api.timeout") }, lMessages.Result);
        }

        [Fact]
        public void accountAreaShowsTheServicesAccount()
        {
            var lApplication = AddIn.start("LicenseKey=account\n");
            AddIn.Service.registerCoupon("ACCOUNT-25", 25);
            // The coupon is connected by a direct request; the window lists it only if this
            // request carries the same license and guid as the add-in's own calls.
            new API(ThisAddIn.GlobalSettings.get("RemoteServer"), "/token/connect", "POST").sendRequest(new System.Collections.Generic.Dictionary<string, string> { { "token", "ACCOUNT-25" } });
            Task<string[]> lAccount = AddIn.onWindow<Account, string[]>(lForm => new[] { AddIn.text(lForm, "lExecutions"), AddIn.text(lForm, "lCredits") }.Concat(AddIn.items(lForm, "lbTokens")).ToArray());
            AddIn.button(lApplication, "Options/Account area").Execute();

            Assert.Equal(Translation.get("form.account.executions", "0"), lAccount.Result[0]);
            Assert.Equal(Translation.get("form.account.credits", "25", "0"), lAccount.Result[1]);
            // The token line must start with code and credits; what follows the space is not
            // checked.
            Assert.StartsWith("ACCOUNT-25: 25 ", lAccount.Result[2]);

            ThisAddIn.GlobalSettings.set("RemoteServer", AddIn.ClosedServer);
            Assert.Equal(Translation.get("class.api.timeout"), AddIn.message(() => AddIn.button(lApplication, "Options/Account area").Execute()));
        }

        [Fact]
        public void helpEntriesOpenTheirWindowsAndPages()
        {
            var lApplication = AddIn.start("");
            Task<string> lTutorial = AddIn.onWindow<Tutorial, string>(lForm => AddIn.text(lForm, "lText"));
            AddIn.button(lApplication, "Help/Tutorial").Execute();
            Assert.Equal(Translation.get("form.tutorial.text"), lTutorial.Result);

            Task<string> lAbout = AddIn.onWindow<About, string>(lForm => AddIn.text(lForm, "lVersion"));
            AddIn.button(lApplication, "Help/About").Execute();
            Assert.Equal("Version " + typeof(ThisAddIn).Assembly.GetName().Version, lAbout.Result);

            // browse sorts the logged pages, so the support page comes first whatever order the
            // two browsers start in.
            Assert.Equal(new[] { "https://support.vendor.example", "https://vendor.example/en/shop" }, AddIn.browse(() =>
            {
                AddIn.button(lApplication, "Help/Shop").Execute();
                AddIn.button(lApplication, "Help/Support").Execute();
            }));
            // The locale is changed in the live settings without restarting, and the next Shop
            // click is expected to use the page without the "/en" part.
            ThisAddIn.GlobalSettings.set("Locale", "de");
            Assert.Equal(new[] { "https://vendor.example/shop" }, AddIn.browse(() => AddIn.button(lApplication, "Help/Shop").Execute()));
        }
    }
}

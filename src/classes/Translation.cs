/*
 * Looks up the add-in's user-facing texts by key, in one table per language, and fills their
 * placeholders. It also formats integers and durations for the user and opens web pages. Every
 * lookup and number format reads the locale from ThisAddIn.GlobalSettings, so the settings object
 * must exist, as the startup creates it, before any text is requested. The locale must be a key of
 * Texts, which holds "en" and "de". A key missing from that language's table comes back as the key
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace veltaRia.classes
{
    /// <summary>
    /// Texts of the add-in in the language of the setting Locale, and the formats that go with it.
    /// </summary>
    public static class Translation
    {
        /// <summary>
        /// The outer key is the locale code from the settings, and the inner key is the text key
        /// used by the classes and forms. Placeholders {0}, {1} and so on are filled by get through
        /// String.Format, so a caller must pass at least one more argument than the highest index
        /// in the text. A key present in only one language's table shows up as the bare key in the
        /// other language.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> Texts = new Dictionary<string, Dictionary<string, string>>
        {
            ["en"] = new Dictionary<string, string>
            {
                ["class.api.unautherized"] = "Your licence was not accepted. Please check the licence key in the settings.",
                ["class.api.timeout"] = "The service did not answer in time. Please try again later.",
                ["class.api.quota-exceeded"] = "Your credits are used up. Please buy new credits in the shop.",
                ["class.api.service-unavailable"] = "The service is not available at the moment. Please try again later.",
                ["class.contextmenu"] = "Menu",
                ["class.contextmenu.entry.options"] = "Options",
                ["class.contextmenu.entry.help"] = "Help",
                ["class.contextmenu.entry.account"] = "Account area",
                ["class.contextmenu.entry.coupon"] = "Encash coupon",
                ["class.contextmenu.entry.tutorial"] = "Tutorial",
                ["class.contextmenu.entry.shop"] = "Shop",
                ["class.contextmenu.entry.support"] = "Support",
                ["class.contextmenu.entry.about"] = "About",
                ["class.process"] = "Processing",
                ["class.process.duplicate"] = "Another job is still running. Please wait until it has finished.",
                ["class.process.protected-sheet"] = "The worksheet is protected. Please remove the protection first.",
                ["class.process.multiple-columns-selected"] = "Please select the cells of one column only.",
                ["class.process.no-rows-selected"] = "The selection holds no rows to process.",
                ["class.process.user-aborted"] = "The job was cancelled.",
                ["class.process.skipped.empty"] = "{0} is empty",
                ["class.process.skipped.length"] = "{0} must have {1} to {2} characters",
                ["class.formmanipulation.footer.support"] = "Questions? Our support is glad to help.",
                ["form.class.contextmenu"] = "Menu",
                ["form.class.process"] = "Processing",
                ["form.message"] = "Message",
                ["form.process.btn.close"] = "Close",
                ["form.process.btn.yes"] = "Yes",
                ["form.process.btn.no"] = "No",
                ["form.process.btn.ok"] = "OK",
                ["form.process.btn.abort"] = "Cancel",
                ["form.coupon"] = "Encash coupon",
                ["form.coupon.invalid"] = "This coupon code is not valid.",
                ["form.coupon.encashed"] = "The coupon was encashed: {0} credits were added to your account.",
                ["form.coupon.encashed-zero"] = "The coupon was encashed.",
                ["form.coupon.already-encashed"] = "This coupon has already been encashed.",
                ["form.dedup"] = "Find duplicates",
                ["form.dedup.upload.start"] = "Uploading records ...",
                ["form.dedup.upload.update"] = "{0} of {1} records uploaded",
                ["form.dedup.upload.completed"] = "Upload completed",
                ["form.dedup.process.start"] = "Searching duplicates ...",
                ["form.dedup.process.update"] = "Step {0} of {1}",
                ["form.dedup.process.completed"] = "Search completed",
                ["form.dedup.writing.start"] = "Writing results ...",
                ["form.dedup.writing.update"] = "{0} of {1} records written",
                ["form.dedup.successful"] = "The duplicates were marked in the worksheet.",
                ["form.transformation"] = "Transformation",
                ["form.transformation.start"] = "Sending records ...",
                ["form.transformation.update"] = "{0} of {1} records written",
                ["form.transformation.skipped"] = "Row {0} skipped: {1}",
                ["form.transformation.successful"] = "The results were written to the worksheet.",
                ["form.additionalparameter"] = "Parameters",
                ["form.additionalparameter.headline"] = "{0}: further input",
                ["form.additionalparameter.type.column"] = "Column",
                ["form.additionalparameter.type.text"] = "Text",
                ["form.additionalparameter.type.selection"] = "Selection",
                ["form.additionalparameter.example"] = "Example: {0}",
                ["form.additionalparameter.required"] = "Please fill in \"{0}\".",
                ["form.account"] = "Account area",
                ["form.account.headline"] = "Your account",
                ["form.account.email"] = "E-mail: {0}",
                ["form.account.executions"] = "Executions: {0}",
                ["form.account.credits"] = "Credits: {0} in total, {1} used",
                ["form.account.tokens"] = "Encashed coupons",
                ["form.account.token"] = "{0}: {1} credits ({2})",
                ["form.account.orders"] = "Orders",
                ["form.account.order"] = "{0} of {1}: {2} credits, {3} {4} ({5})",
                ["form.about"] = "About",
                ["form.about.version"] = "Version {0}",
                ["form.tutorial"] = "Tutorial",
                ["form.tutorial.headline"] = "How to use the add-in",
                ["form.tutorial.text"] = "1. Select the cells of one column that hold your data; row 1 holds the headers.\n2. Open the add-in's menu with a right click on the selection.\n3. Pick an entry, and fill in what it asks for.\n4. Follow the progress window: the results are written into new columns beside your selection.",
            },
            ["de"] = new Dictionary<string, string>
            {
                ["class.api.unautherized"] = "Ihre Lizenz wurde nicht angenommen. Bitte prüfen Sie den Lizenzschlüssel in den Einstellungen.",
                ["class.api.timeout"] = "Der Dienst hat nicht rechtzeitig geantwortet. Bitte versuchen Sie es später erneut.",
                ["class.api.quota-exceeded"] = "Ihr Guthaben ist aufgebraucht. Bitte kaufen Sie neue Credits im Shop.",
                ["class.api.service-unavailable"] = "Der Dienst ist derzeit nicht erreichbar. Bitte versuchen Sie es später erneut.",
                ["class.contextmenu"] = "Menü",
                ["class.contextmenu.entry.options"] = "Optionen",
                ["class.contextmenu.entry.help"] = "Hilfe",
                ["class.contextmenu.entry.account"] = "Kundenbereich",
                ["class.contextmenu.entry.coupon"] = "Gutschein einlösen",
                ["class.contextmenu.entry.tutorial"] = "Anleitung",
                ["class.contextmenu.entry.shop"] = "Shop",
                ["class.contextmenu.entry.support"] = "Support",
                ["class.contextmenu.entry.about"] = "Über",
                ["class.process"] = "Verarbeitung",
                ["class.process.duplicate"] = "Ein anderer Auftrag läuft noch. Bitte warten Sie, bis er beendet ist.",
                ["class.process.protected-sheet"] = "Das Arbeitsblatt ist geschützt. Bitte heben Sie den Schutz zuerst auf.",
                ["class.process.multiple-columns-selected"] = "Bitte markieren Sie nur Zellen einer Spalte.",
                ["class.process.no-rows-selected"] = "Die Auswahl enthält keine Zeilen zum Verarbeiten.",
                ["class.process.user-aborted"] = "Der Auftrag wurde abgebrochen.",
                ["class.process.skipped.empty"] = "{0} ist leer",
                ["class.process.skipped.length"] = "{0} muss {1} bis {2} Zeichen haben",
                ["class.formmanipulation.footer.support"] = "Fragen? Unser Support hilft gerne.",
                ["form.class.contextmenu"] = "Menü",
                ["form.class.process"] = "Verarbeitung",
                ["form.message"] = "Nachricht",
                ["form.process.btn.close"] = "Schließen",
                ["form.process.btn.yes"] = "Ja",
                ["form.process.btn.no"] = "Nein",
                ["form.process.btn.ok"] = "OK",
                ["form.process.btn.abort"] = "Abbrechen",
                ["form.coupon"] = "Gutschein einlösen",
                ["form.coupon.invalid"] = "Dieser Gutscheincode ist nicht gültig.",
                ["form.coupon.encashed"] = "Der Gutschein wurde eingelöst: {0} Credits wurden Ihrem Konto gutgeschrieben.",
                ["form.coupon.encashed-zero"] = "Der Gutschein wurde eingelöst.",
                ["form.coupon.already-encashed"] = "Dieser Gutschein wurde bereits eingelöst.",
                ["form.dedup"] = "Duplikate finden",
                ["form.dedup.upload.start"] = "Datensätze werden hochgeladen ...",
                ["form.dedup.upload.update"] = "{0} von {1} Datensätzen hochgeladen",
                ["form.dedup.upload.completed"] = "Hochladen abgeschlossen",
                ["form.dedup.process.start"] = "Duplikate werden gesucht ...",
                ["form.dedup.process.update"] = "Schritt {0} von {1}",
                ["form.dedup.process.completed"] = "Suche abgeschlossen",
                ["form.dedup.writing.start"] = "Ergebnisse werden geschrieben ...",
                ["form.dedup.writing.update"] = "{0} von {1} Datensätzen geschrieben",
                ["form.dedup.successful"] = "Die Duplikate wurden im Arbeitsblatt markiert.",
                ["form.transformation"] = "Transformation",
                ["form.transformation.start"] = "Datensätze werden gesendet ...",
                ["form.transformation.update"] = "{0} von {1} Datensätzen geschrieben",
                ["form.transformation.skipped"] = "Zeile {0} übersprungen: {1}",
                ["form.transformation.successful"] = "Die Ergebnisse wurden in das Arbeitsblatt geschrieben.",
                ["form.additionalparameter"] = "Parameter",
                ["form.additionalparameter.headline"] = "{0}: weitere Angaben",
                ["form.additionalparameter.type.column"] = "Spalte",
                ["form.additionalparameter.type.text"] = "Text",
                ["form.additionalparameter.type.selection"] = "Auswahl",
                ["form.additionalparameter.example"] = "Beispiel: {0}",
                ["form.additionalparameter.required"] = "Bitte füllen Sie \"{0}\" aus.",
                ["form.account"] = "Kundenbereich",
                ["form.account.headline"] = "Ihr Konto",
                ["form.account.email"] = "E-Mail: {0}",
                ["form.account.executions"] = "Ausführungen: {0}",
                ["form.account.credits"] = "Credits: {0} gesamt, {1} verbraucht",
                ["form.account.tokens"] = "Eingelöste Gutscheine",
                ["form.account.token"] = "{0}: {1} Credits ({2})",
                ["form.account.orders"] = "Bestellungen",
                ["form.account.order"] = "{0} vom {1}: {2} Credits, {3} {4} ({5})",
                ["form.about"] = "Über",
                ["form.about.version"] = "Version {0}",
                ["form.tutorial"] = "Anleitung",
                ["form.tutorial.headline"] = "So verwenden Sie das Add-in",
                ["form.tutorial.text"] = "1. Markieren Sie die Zellen einer Spalte mit Ihren Daten; Zeile 1 enthält die Überschriften.\n2. Öffnen Sie das Menü des Add-ins mit einem Rechtsklick auf die Auswahl.\n3. Wählen Sie einen Eintrag und füllen Sie aus, wonach er fragt.\n4. Verfolgen Sie das Fortschrittsfenster: die Ergebnisse landen in neuen Spalten neben Ihrer Auswahl.",
            },
        };

        /// <summary>
        /// the text of the key in the current locale with its placeholders filled; an unknown key returns the key
        /// </summary>
        public static string get(string pKey, params object[] pArguments)
        {
            string lText;
            // The outer indexer, unlike TryGetValue, throws KeyNotFoundException when the locale
            // has no table, so only a missing text key is tolerated.
            if (!Texts[ThisAddIn.GlobalSettings.getLocale()].TryGetValue(pKey, out lText))
            {
                // Returning the key keeps the caller working and shows the key itself in the
                // interface in place of the text.
                return pKey;
            }
            // Without arguments the text is returned raw, so any braces in it stay as written;
            // with arguments, braces are format items. For example,
            // get("form.dedup.upload.update", 3, 10) gives "3 of 10 records uploaded" under "en".
            // Passing fewer arguments than the text has placeholders makes String.Format throw a
            // FormatException.
            return pArguments.Length > 0 ? String.Format(lText, pArguments) : lText;
        }

        public static Dictionary<string, string> availableLanguages()
        {
            // A new dictionary is built on each call, mapping each locale code of Texts to that
            // language's name in itself.
            return new Dictionary<string, string> { { "en", "English" }, { "de", "Deutsch" } };
        }

        public static string formatInteger(int pValue)
        {
            // N0 adds the locale's group separator and no decimals, so 1234567 becomes "1,234,567"
            // under "en" and "1.234.567" under "de". The culture is built anew on each call from
            // the current setting, so a locale change takes effect at once.
            return pValue.ToString("N0", new CultureInfo(ThisAddIn.GlobalSettings.getLocale()));
        }

        public static string formatTime(TimeSpan pTime)
        {
            // Hours are total hours, truncated by the int cast and padded to at least two digits,
            // so spans over a day do not wrap. For example, 1 day 2 h 3 min 4.9 s has TotalHours
            // 26.05 and gives "26:03:04"; seconds are cut, not rounded. A span of 100 hours gives
            // "100:00:00".
            return ((int)pTime.TotalHours).ToString("00") + ":" + pTime.ToString(@"mm\:ss");
        }

        /// <summary>
        /// open the page in the default browser: through the shell on Windows, through xdg-open elsewhere
        /// </summary>
        public static void goToWebsite(string pUrl)
        {
            // When the platform reports Unix, the link is handed to the xdg-open command instead
            // of the shell.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // Quoting passes the URL as one argument, even when it holds spaces or an &.
                Process.Start("xdg-open", "\"" + pUrl + "\"");
                // The return keeps the shell call below from opening the link a second time.
                return;
            }
            // On .NET Framework, Process.Start with a single string uses the shell, which opens
            // the URL in the registered default browser.
            Process.Start(pUrl);
        }
    }
}

/*
 * Holds the add-in's key/value settings, merging a plain text file in the common documents folder
 * with values read from the local machine registry. The constructor seeds defaults, then loads the
 * file, then the registry; get looks in registry values before file values. set changes only the
 * in-memory file values, and updateSettingsFile rewrites the whole file from them unless the
 * global instance has LockSettings set to "1". The global instance also writes itself back when
 * finalized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace veltaRia.classes
{
    public class Settings
    {
        public const string SETTINGS_DIRECTORY = "pellatix";
        private const string SETTINGS_FILE_NAME = "data-mill-for-excel.ini";
        /// <summary>
        /// Defaults, values loaded from the file and values from set all live here, and this
        /// dictionary alone is written back to the file.
        /// </summary>
        private Dictionary<string,string> SettingsFromFile;
        /// <summary>
        /// Values read from the registry, keyed by value name; get checks these first, and they are
        /// never saved to the file.
        /// </summary>
        private Dictionary<string,string> SettingsFromRegistry;

        public Settings()
        {
            this.SettingsFromFile = new Dictionary<string, string>();
            this.SettingsFromRegistry = new Dictionary<string, string>();

            // initialize settings
            this.set("LicenseKey", "");
            // Defaults are set before readFromFile, so any matching line in the file replaces
            // them.
            this.set("RemoteServer", "https://gateway.vendor.example");
            this.set("Locale", "en");
            this.set("Counter", "0");

            this.readFromFile();
            // Runs last, but get gives registry values priority regardless of load order.
            this.readFromRegistry();
        }

        /// <summary>
        /// The global settings are written back when they are finalized, subject to the same lock
        /// as an explicit call; an error in writing is left unreported.
        /// </summary>
        ~Settings()
        {
            if (ThisAddIn.GlobalSettings != this)
                return;

            try
            {
                this.updateSettingsFile();
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        public bool isDebugEnabled()
        {
            // Only the exact lowercase text "true" counts: get trims but keeps case, so "True"
            // returns false.
            return this.get("Debug") == "true";
        }

        public string getLocale()
        {
            // Lowercased first, so "DE" becomes "de"; any value not among the available languages
            // falls back to "en".
            string lLocale = this.get("Locale").ToLower();

            if (!Translation.availableLanguages().ContainsKey(lLocale))
                return "en";

            return lLocale;
        }

        public string get(string pKeyName)
        {
            // Registry first: if both sources hold MachineGuid, the registry value wins.
            if (this.SettingsFromRegistry.ContainsKey(pKeyName))
                return this.SettingsFromRegistry[pKeyName].Trim();

            if (this.SettingsFromFile.ContainsKey(pKeyName))
                return this.SettingsFromFile[pKeyName].Trim();

            return "";
        }

        public void set(string pKeyName, string pValue)
        {
            // Writes only to the file values, so a key also present in the registry keeps
            // returning the registry value from get.
            this.SettingsFromFile[pKeyName] = pValue.Trim();
        }

        private void readFromFile()
        {
            string lCommonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            // The settings folder is created even when only reading.
            if (!Directory.Exists(lCommonPath + "/" + SETTINGS_DIRECTORY + "/"))
            {
                Directory.CreateDirectory(lCommonPath + "/" + SETTINGS_DIRECTORY + "/");
            }

            string lFileName = lCommonPath + "/" + SETTINGS_DIRECTORY + "/" + SETTINGS_FILE_NAME;

            if (!File.Exists(lFileName))
                return;

            StreamReader lSR = new StreamReader(lFileName);
            while (!lSR.EndOfStream)
            {
                // Only lines with exactly one '=' are used: "a=b=c" splits into three parts and is
                // skipped. The key is not trimmed, so "Locale =de" is stored under "Locale " and
                // get("Locale") won't find it.
                string[] lEntry = lSR.ReadLine().Split(new char[] { '=' });
                if (lEntry.Length == 2)
                {
                    // A later line for the same key overwrites an earlier line or a default.
                    if (this.SettingsFromFile.ContainsKey(lEntry[0]))
                        this.SettingsFromFile[lEntry[0]] = lEntry[1].Trim();
                    else
                        this.SettingsFromFile.Add(lEntry[0], lEntry[1].Trim());
                }
            }
            lSR.Close();
        }

        public void updateSettingsFile()
        {
            // The lock is read from the global instance, not from this one, so a locked global
            // setting stops every instance from writing.
            if (ThisAddIn.GlobalSettings.get("LockSettings") == "1")
                return;

            string lCommonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            if (!Directory.Exists(lCommonPath + "/" + SETTINGS_DIRECTORY + "/"))
            {
                Directory.CreateDirectory(lCommonPath + "/" + SETTINGS_DIRECTORY + "/");
            }

            string lFileName = lCommonPath + "/" + SETTINGS_DIRECTORY + "/" + SETTINGS_FILE_NAME;

            // The old file is removed and fully rewritten, so keys loaded from it but no longer in
            // memory would vanish; defaults are written too.
            if (File.Exists(lFileName))
                File.Delete(lFileName);

            StreamWriter lSW = new StreamWriter(lFileName);

            // write all existing entries to the file
            foreach (KeyValuePair<string, string> lEntry in this.SettingsFromFile)
                lSW.WriteLine(lEntry.Key + "=" + lEntry.Value);

            lSW.Flush();
            lSW.Close();
        }

        private void readFromRegistry()
        {
            Dictionary<string, string> lKeys = new Dictionary<string, string>();
            // Maps a subkey path to the value name to read; the value name also becomes the
            // settings key.
            lKeys.Add(@"SOFTWARE\Microsoft\Cryptography", "MachineGuid");

            foreach(KeyValuePair<string,string> lKeyEntry in lKeys)
            {
                // Any failure, such as missing access, skips this entry silently and leaves the
                // setting unset.
                try
                {
                    RegistryKey rk = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry64);
                    RegistryKey rk32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32);
                    RegistryKey subKey = rk.OpenSubKey(lKeyEntry.Key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    RegistryKey subKey32 = rk32.OpenSubKey(lKeyEntry.Key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);

                    object keyValue = null;

                    // The 64-bit view is preferred; the 32-bit view is read only when the subkey
                    // is missing from the 64-bit view.
                    if (subKey != null)
                    {
                        keyValue = subKey.GetValue(lKeyEntry.Value, "");
                    }
                    else if (subKey32 != null)
                    {
                        keyValue = subKey32.GetValue(lKeyEntry.Value, "");
                    }

                    // Empty or absent values are not stored, so get falls back to the file value
                    // for that key.
                    if (keyValue != null && keyValue.ToString() != "")
                    {
                        if (this.SettingsFromRegistry.ContainsKey(lKeyEntry.Value))
                            this.SettingsFromRegistry[lKeyEntry.Value] = keyValue.ToString();
                        else
                            this.SettingsFromRegistry.Add(lKeyEntry.Value, keyValue.ToString());
                    }

                    subKey?.Close();
                    rk.Close();

                    subKey32?.Close();
                    rk32.Close();
                }
                catch (Exception)
                {
                    // do nothing
                }
            }
        }
    }
}

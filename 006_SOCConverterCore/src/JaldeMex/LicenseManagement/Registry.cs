/*
 * Reads and writes product settings in the Windows registry under a fixed per-product key below
 * Software, always through the 32-bit registry view. GetRegistryValue opens the product key, reads
 * a value with a fallback and writes it straight back, so each read also stores the value.
 * SaveRegistryValue creates the current-user product key when it is missing. GetLmBrickPathName
 * only builds a full key name from the same path pieces and reads nothing.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using Environment = System.Environment;

namespace JaldeMex.LicenseManagement
{
    [ExcludeFromCodeCoverage]
    public static class Registry
    {
        public static string GetLanguage()
        {
            return (string)GetRegistryValue("Language", "English");
        }

        public static void SaveLanguage(string lang)
        {
            SaveRegistryValue("Language", lang);
        }

        /// <summary>
        /// Builds the key path relative to a hive: with localMachine true on a 64-bit OS,
        /// Wow6432Node is inserted after Software before the vendor folder and product name; for
        /// the current user that step is skipped.
        /// </summary>
        private static string GetProductRegistryKeyPath(bool localMachine = false)
        {
            string regKeyCompleteName = "Software";

            const string productName = "Unity M580 Application Converter";

            if (localMachine)
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    regKeyCompleteName += @"\Wow6432Node";
                }
            }

            regKeyCompleteName += @"\JaldeMex\" + productName;
            return regKeyCompleteName;
        }

        public static string GetLmBrickPathName()
        {
            const string version = "03.50";
            RegistryKey r = OpenBaseRegistryKey(true);
            // r.Name is the hive's name, so the result is an absolute key name with the version
            // and License\LMPath appended; the opened key is used only for its name.
            return r.Name + @"\" + GetProductRegistryKeyPath(true) + @"\" + version + @"\License\LMPath";
        }

        public static string GetLmBrickPath()
        {
            return (string)GetRegistryValue("LMPath", "", true);
        }

        private static RegistryKey OpenBaseRegistryKey(bool localMachine = false)
        {
            RegistryView registryView = RegistryView.Registry32;
            return RegistryKey.OpenBaseKey(localMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, registryView);
        }

        public static object GetRegistryValue(string valueName, object defaultValue, bool localMachine = false)
        {
            //read the value from the registry
            object theValue = defaultValue;

            RegistryKey baseRegistryKey = OpenBaseRegistryKey(localMachine);
            try
            {
                RegistryKey productKey = baseRegistryKey.OpenSubKey(GetProductRegistryKeyPath(localMachine), true);

                if (productKey != null)
                {
                    theValue = productKey.GetValue(valueName, defaultValue);
                    // Writing back what was just read means a missing value is stored with its
                    // default after the first read.
                    productKey.SetValue(valueName, theValue);
                }
                else
                {
                    // The fallback save always targets the current-user hive, because
                    // SaveRegistryValue takes no localMachine flag.
                    SaveRegistryValue(valueName, defaultValue);
                }

            }
            catch (Exception ex)
            {
                // Any registry error is swallowed, and the caller gets the default or the value
                // already read before the failure.
                ex.ToString();
            }

            return theValue;
        }

        public static void SaveRegistryValue(string valueName, object value)
        {
            RegistryKey localMachineKey = OpenBaseRegistryKey();
            try
            {
                RegistryKey productKey = localMachineKey.OpenSubKey(GetProductRegistryKeyPath(), true);
                if (productKey == null)
                {
                    productKey = localMachineKey.CreateSubKey(GetProductRegistryKeyPath());
                }

                if (productKey != null)
                {
                    productKey.SetValue(valueName, value);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }


        }
    }
}

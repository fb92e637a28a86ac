/*
 * Switches the application's localized WPF resources at run time and records the choice in the
 * current user's registry. The static constructor builds one resource object per supported
 * language plus a shared ResourceDictionary, then loads whatever CurrentLanguage.Language holds at
 * that moment. Each switch empties the dictionary's merged list and adds the selected language's
 * resources, so GetResource and GetResourceStringValue resolve keys against one language at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;

namespace SOCResources.Resources
{
    public static class ResourceLoader
    {

        private static readonly EnglishResource English;

        private static readonly FrenchResource French;

        private static readonly GermanResource German;

        private static readonly ItalianResource Italian;

        private static readonly SpanishResource Spanish;

        private static readonly ChineseResource Chinese;

        private static ResourceDictionary dictionary;

        /// <summary>
        /// Runs on the first use of ResourceLoader, including the call made from the
        /// CurrentLanguage.Language setter, so the initial load uses the language already assigned
        /// there, or English (the enum's zero value) if none was.
        /// </summary>
        static ResourceLoader()
        {
            English = new EnglishResource();
            French = new FrenchResource();
            German = new GermanResource();
            Italian = new ItalianResource();
            Spanish = new SpanishResource();
            Chinese = new ChineseResource();
            dictionary = new ResourceDictionary();
            LoadLanguageSpecificResources(CurrentLanguage.Language);
        }

        public static void LoadLanguageSpecificResources(SupportedLanguage currentLanguage)
        {
            try
            {
                // Opens the per-user preference key with write access, creating it if absent; if
                // this throws, the catch is reached before the dictionary is touched, so the
                // previous language stays loaded.
                RegistryKey reg = Registry.CurrentUser.CreateSubKey(
                    @"SOFTWARE\Zallanex Electric\Unity M580 Application Converter\03.50\Language\Preferred",
                    RegistryKeyPermissionCheck.ReadWriteSubTree);

                // Clearing first keeps exactly one language dictionary merged, so keys are never
                // resolved from a previously selected language.
                if (Dictionary.MergedDictionaries.Count > 0)
                {
                    Dictionary.MergedDictionaries.Clear();
                }

                switch (currentLanguage)
                {
                    case SupportedLanguage.English:
                        Dictionary.MergedDictionaries.Add(English.Resources);
                        if (reg != null)
                        {
                            // Each case writes its language's LCID as a DWORD under the value name
                            // "LCID", overwriting the previous value.
                            reg.SetValue("LCID", 1033, RegistryValueKind.DWord);
                        }
                        break;

                    case SupportedLanguage.French:
                        Dictionary.MergedDictionaries.Add(French.Resources);
                        if (reg != null)
                        {
                            reg.SetValue("LCID", 1036, RegistryValueKind.DWord);
                        }
                        break;

                    case SupportedLanguage.German:
                        Dictionary.MergedDictionaries.Add(German.Resources);
                        if (reg != null)
                        {
                            reg.SetValue("LCID", 1031, RegistryValueKind.DWord);
                        }
                        break;

                    case SupportedLanguage.Italian:
                        Dictionary.MergedDictionaries.Add(Italian.Resources);
                        if (reg != null)
                        {
                            reg.SetValue("LCID", 1040, RegistryValueKind.DWord);
                        }
                        break;

                    case SupportedLanguage.Spanish:
                        Dictionary.MergedDictionaries.Add(Spanish.Resources);
                        if (reg != null)
                        {
                            reg.SetValue("LCID", 1034, RegistryValueKind.DWord);
                        }
                        break;

                    case SupportedLanguage.Chinese:
                        Dictionary.MergedDictionaries.Add(Chinese.Resources);
                        if (reg != null)
                        {
                            reg.SetValue("LCID", 2052, RegistryValueKind.DWord);
                        }
                        break;

                    // Reached only for an int cast to SupportedLanguage outside the six named
                    // values; English resources are merged but no LCID is written, so the registry
                    // keeps its earlier value.
                    default:
                        Dictionary.MergedDictionaries.Add(English.Resources);
                        break;
                }
            }
            catch (Exception exc)
            {
                // Any failure, including one from a registry write after the new resources were
                // merged, ends the method here without rethrowing.
                exc.ToString();
            }
        }

        public static object GetResource(string key)
        {
            if (Dictionary.Contains(key))
            {
                return Dictionary[key];
            }

            // A missing key yields an empty string rather than null or an exception, so callers
            // see absence and an empty resource alike.
            return string.Empty;
        }

        public static string GetResourceStringValue(string key)
        {
            if (Dictionary.Contains(key))
            {
                // Convert.ToString turns a stored null into an empty string and any other object
                // into its ToString text.
                return Convert.ToString(Dictionary[key]);
            }

            return string.Empty;
        }

        /// <summary>
        /// These expose the same instances built in the static constructor, whichever language is
        /// current.
        /// </summary>
        public static EnglishResource EnglishResource => English;
        public static FrenchResource FrenchResource => French;
        public static GermanResource GermanResource => German;
        public static ItalianResource ItalianResource => Italian;
        public static SpanishResource SpanishResource => Spanish;
        public static ChineseResource ChineseResource => Chinese;
        /// <summary>
        /// Replacing the dictionary affects later loads and lookups only; the old dictionary keeps
        /// whatever language it held.
        /// </summary>
        public static ResourceDictionary Dictionary { get => dictionary; set => dictionary = value; }
    }
}

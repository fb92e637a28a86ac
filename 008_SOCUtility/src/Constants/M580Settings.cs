/*
 * A static constructor fills a shared, publicly settable dictionary with four setting keys, each
 * mapped to "1", before the class is first used.
 */
using System.Collections.Generic;

namespace SOCUtility.Constants
{
    public class M580Settings
    {
        /// <summary>
        /// Default dictionary for settings file
        /// </summary>
        public static Dictionary<string, string> M580SettingDictionary { get; set; }

        static M580Settings()
        {
            // Add throws on a repeated key, so each key may appear only once.
            M580SettingDictionary = new Dictionary<string, string>();
            M580SettingDictionary.Add("unity.dynamicArray", "1");
            M580SettingDictionary.Add("unity.jumpAndLabel", "1");
            M580SettingDictionary.Add("unity.multiAssign", "1");
            M580SettingDictionary.Add("unity.directRepArray", "1");

        }
    }
}

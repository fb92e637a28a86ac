/*
 * Keeps process-wide application state in static members: the chosen UI language, licence-related
 * values and an activation ID held in a SecureString. Assigning Language stores the value and then
 * has ResourceLoader swap in that language's resources. The activation ID is written through
 * SetGSEActivationId, read back as plain text or as a masked copy, and discarded by
 * ClearGSEActivationId or ClearSensitiveData; each set replaces any earlier SecureString.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SOCResources.Resources
{
    /// <summary>
    /// Values are cast from int; ResourceLoader maps any value outside these six to English
    /// resources.
    /// </summary>
    public enum SupportedLanguage
    {
        English = 0,
        French = 1,
        German = 2,
        Italian = 3,
        Spanish = 4,
        Chinese = 5
    }

    public static class CurrentLanguage
    {
        #region Field
        /// <summary>
        /// Public, so it can be written directly, but doing that skips the resource reload that the
        /// Language setter performs.
        /// </summary>
        public static SupportedLanguage currentLanguage;
        public static int remainingDays;
        private static SecureString _gseActivationId;
        #endregion
        public static SupportedLanguage Language
        {
            get { return currentLanguage; }
            set
            {
                // Stored before the reload because the first use of ResourceLoader runs its static
                // constructor, which reads Language and so already loads the new value; the
                // explicit call that follows then loads it again.
                currentLanguage = value;
                UpdateResourceLoaded();
            }
        }

        private static void UpdateResourceLoaded()
        {
            ResourceLoader.LoadLanguageSpecificResources(currentLanguage);
        }

        public static int RemainingDays
        {
            get
            {
                return remainingDays;
            }
            set
            {
                remainingDays = value;
            }
        }

        public static string ConverterToolType { get; set; }

        public static bool IsInValidLicense { get; set; }

        public static void SetGSEActivationId(string activationId)
        {
            // Disposing the old value first means a null or empty argument leaves no ID stored, so
            // GetGSEActivationId then returns an empty string.
            ClearGSEActivationId();

            if (string.IsNullOrEmpty(activationId))
            {
                return;
            }

            _gseActivationId = new SecureString();
            foreach (char c in activationId)
            {
                _gseActivationId.AppendChar(c);
            }
            // The instance is read-only once filled, so a later change builds a fresh instance
            // instead of appending to this one.
            _gseActivationId.MakeReadOnly();
        }

        /// <summary>
        /// Retrieves the GSE activation ID from secure storage.
        /// </summary>
        /// <returns>The activation ID string, or empty string if not set.</returns>
        public static string GetGSEActivationId()
        {
            if (_gseActivationId == null)
            {
                return string.Empty;
            }

            // Stays zero if marshalling throws, which is what the finally block checks before
            // freeing.
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(_gseActivationId);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    // Zeroes the unmanaged copy before freeing it; the string already returned is
                    // a separate managed copy.
                    Marshal.ZeroFreeGlobalAllocUnicode(ptr);
                }
            }
        }

        /// <summary>
        /// Gets a masked version of the activation ID.
        /// Shows only the first 3 and last 4 characters; dashes are kept.
        /// </summary>
        public static string GetMaskedGSEActivationId()
        {
            if (_gseActivationId == null)
            {
                return string.Empty;
            }

            char[] charArray = null;
            try
            {
                string id = GetGSEActivationId();
                if (string.IsNullOrEmpty(id))
                {
                    return string.Empty;
                }
                if (id.Length <= 4)
                {
                    return new string('X', id.Length);
                }

                charArray = id.ToCharArray();
                // Masking covers indices 3 up to Length - 4; for example "ABCD-EFGH-1234" (14
                // chars, maskEnd 10) becomes "ABCX-XXXX-1234".
                int maskEnd = id.Length - 4;

                // Clear the source string after copying to char array
                id = null;

                // Mask middle characters (preserving dashes)
                for (int i = 3; i < maskEnd; i++)
                {
                    if (charArray[i] != '-')
                    {
                        charArray[i] = 'X';
                    }
                }

                return new string(charArray);
            }
            finally
            {
                if (charArray != null)
                {
                    // Wipes the working array whether masking returned or threw; the returned
                    // string was built from it beforehand.
                    Array.Clear(charArray, 0, charArray.Length);
                }
            }
        }

        public static void ClearGSEActivationId()
        {
            if (_gseActivationId != null)
            {
                // Dispose clears the secured contents, and nulling the field lets both getters
                // report an empty ID.
                _gseActivationId.Dispose();
                _gseActivationId = null;
            }
        }

        [Obsolete("Use SetGSEActivationId() and GetGSEActivationId() methods instead for secure handling of sensitive data.")]
        public static string GSEActivationId
        {
            get { return GetGSEActivationId(); }
            set { SetGSEActivationId(value); }
        }

        public static string GSEExpirartionDate { get; set; }

        public static string ApplicationUserName { get; set; }

        /// <summary>
        /// Batch clears all sensitive data from memory.
        /// </summary>
        public static void ClearSensitiveData()
        {
            ClearGSEActivationId();
            // ApplicationUserName, RemainingDays and the other static values are left as they are.
            GSEExpirartionDate = null;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Provides security validation for user inputs to prevent command injection,
    /// path traversal, and other injection attacks (CWE-78, CWE-88).
    /// </summary>
    public static class SecurityValidator
    {
        /// <summary>
        /// Dangerous patterns that can be used for command injection.
        /// </summary>
        private static readonly string[] DangerousPatterns = new[]
        {
            "&", "|", ";", ">", "<", "\"\"", "`", "$", "$(", "${", "&&", "||", "\n", "\r"
        };

        /// <summary>
        /// Dangerous executable platform commands that should never be accepted directly.
        /// </summary>
        private static readonly string[] DangerousExecutables = new[]
        {
            "cmd.exe", "powershell.exe", "pwsh.exe", "bash", "sh", "wscript.exe", "cscript.exe", "mshta.exe", "rundll32.exe"
        };

        /// <summary>
        /// Validates file path to prevent path traversal attacks.
        /// </summary>
        /// <param name="filePath">File path to validate.</param>
        /// <param name="mustExist">If true, file must exist.</param>
        /// <returns>True if path is valid and safe, false otherwise.</returns>
        public static bool ValidateFilePath(string filePath, bool mustExist = true)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                return false;

            // GetFullPath throws on malformed input such as invalid characters or a misplaced
            // colon, and every such exception becomes false. A missing file returns false before
            // any pattern check.
            try
            {
                // Get full path to resolve relative paths and normalize
                string fullPath = Path.GetFullPath(filePath);

                // Check if file exists when required
                if (mustExist && !File.Exists(fullPath))
                    return false;

                // Check for invalid characters in path
                char[] invalidChars = Path.GetInvalidPathChars();
                if (filePath.IndexOfAny(invalidChars) >= 0)
                    return false;

                // Check for dangerous patterns
                foreach (var pattern in DangerousPatterns)
                {
                    // This is a substring test, so "&" alone also rejects "&&", and "$" rejects
                    // "$(" and "${". The quote entry is two double quotes, so a single double
                    // quote passes.
                    if (filePath.Contains(pattern))
                        return false;
                }

                // Ensure path doesn't escape intended directory (no ../ traversal)
                if (filePath.Contains(".."))
                    return false;

                // True only when the file exists (if required), has no invalid characters, no
                // listed pattern, and no ".." anywhere. A name like "a..b.exe" is therefore
                // rejected too.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates directory path for safety.
        /// </summary>
        /// <param name="directoryPath">Directory path to validate.</param>
        /// <param name="mustExist">If true, directory must exist.</param>
        /// <returns>True if path is valid and safe, false otherwise.</returns>
        public static bool ValidateDirectoryPath(string directoryPath, bool mustExist = true)
        {
            if (string.IsNullOrWhiteSpace(directoryPath))
                return false;

            // The same rules as ValidateFilePath, with Directory.Exists as the existence test.
            try
            {
                // Get full path to resolve relative paths and normalize
                string fullPath = Path.GetFullPath(directoryPath);

                // Check if directory exists when required
                if (mustExist && !Directory.Exists(fullPath))
                    return false;

                // Check for invalid characters in path
                char[] invalidChars = Path.GetInvalidPathChars();
                if (directoryPath.IndexOfAny(invalidChars) >= 0)
                    return false;

                // Check for dangerous patterns
                foreach (var pattern in DangerousPatterns)
                {
                    if (directoryPath.Contains(pattern))
                        return false;
                }

                // Ensure path doesn't escape intended directory if relative
                if (directoryPath.Contains(".."))
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates command arguments for injection attacks.
        /// </summary>
        /// <param name="arguments">Command arguments to validate.</param>
        /// <returns>True if arguments are safe, false otherwise.</returns>
        public static bool ValidateCommandArguments(string arguments)
        {
            // Null or whitespace counts as acceptable here, while the path checks reject it.
            if (string.IsNullOrWhiteSpace(arguments))
                return true;

            // Check for dangerous shell patterns
            foreach (var pattern in DangerousPatterns)
            {
                // The same list as the path checks. Spaces and single double quotes are allowed,
                // so -open "C:\My Project.stu" passes.
                if (arguments.Contains(pattern))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Sanitizes a command argument for safe use.
        /// </summary>
        /// <param name="argument">Argument to sanitize.</param>
        /// <returns>Sanitized argument.</returns>
        public static string SanitizeCommandArgument(string argument)
        {
            // Whitespace-only input becomes an empty string, dropping the argument.
            if (string.IsNullOrWhiteSpace(argument))
                return string.Empty;

            // Remove or escape dangerous characters
            var sanitized = Regex.Replace(argument, @"(\\*)""", "$1$1\\\"")  // Escape quotes and the backslashes before them
                ;

            // If argument contains spaces or shell metacharacters, wrap in quotes
            if (sanitized.Contains(" ") || sanitized.IndexOfAny("&|;<>`$\n\r".ToCharArray()) >= 0)
                sanitized = $"\"{Regex.Replace(sanitized, @"(\\+)\z", "$1$1")}\"";

            // Example: My "A" file becomes "My \"A\" file". Quotes are escaped first, then the
            // whole value is wrapped because it contains a space.
            return sanitized;
        }

        /// <summary>
        /// Validates whether an executable path is trustworthy and not a platform command.
        /// </summary>
        /// <param name="executablePath">Executable path to validate.</param>
        /// <returns>True if executable is safe to reference.</returns>
        public static bool ValidateExecutablePath(string executablePath)
        {
            if (string.IsNullOrWhiteSpace(executablePath))
                return false;

            try
            {
                // DangerousExecutables is all lower case, so lowering here makes "CMD.EXE" match.
                // "bash" and "sh" match only file names without an extension.
                string fileName = Path.GetFileName(executablePath).ToLowerInvariant();
                if (DangerousExecutables.Contains(fileName))
                    return false;

                // The file must also exist and pass every ValidateFilePath rule.
                return ValidateFilePath(executablePath, mustExist: true);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates registry security settings to ensure registry operations are restricted
        /// to safe hives and trusted keys.
        /// </summary>
        /// <param name="registryPath">Registry path to validate.</param>
        /// <returns>True if registry path is valid and safe.</returns>
        public static bool ValidateRegistryPath(string registryPath)
        {
            if (string.IsNullOrWhiteSpace(registryPath))
                return false;

            // Only allow specific registry hives to prevent privilege escalation
            var allowedHives = new[]
            {
                "HKEY_CLASSES_ROOT",
                "HKCR",
                "HKEY_CURRENT_USER",
                "HKCU",
                "HKEY_LOCAL_MACHINE",
                "HKLM",
                "HKEY_USERS",
                "HKU",
                "HKEY_CURRENT_CONFIG",
                "HKCC",
                "SOFTWARE" // Allow relative paths
            };

            // Check for command injection in registry paths
            foreach (var pattern in DangerousPatterns)
            {
                // The pattern check runs before the hive check. The path must then begin with an
                // allowedHives entry, ignoring case; for example, "SOFTWARE\Vendor" passes as a
                // relative path.
                if (registryPath.Contains(pattern))
                    return false;
            }

            // Ensure path starts with valid hive or is relative
            return allowedHives.Any(hive => registryPath.StartsWith(hive, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Validates URLs for security (prevents SSRF attacks).
        /// </summary>
        /// <param name="url">URL to validate.</param>
        /// <returns>True if URL is safe to use.</returns>
        public static bool ValidateUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return false;

            try
            {
                // The Uri constructor throws for relative or malformed strings, and that becomes
                // false.
                var uri = new Uri(url);

                // Only allow HTTPS for production
                if (uri.Scheme != Uri.UriSchemeHttps)
                    return false;

                // Prevent access to private IP ranges (SSRF prevention)
                if (uri.Host.ToLowerInvariant() == "localhost" ||
                    uri.Host == "127.0.0.1" ||
                    uri.Host.StartsWith("192.168.") ||
                    uri.Host.StartsWith("10.") ||
                    uri.Host.StartsWith("172.16."))
                    return false;

                if (IPAddress.TryParse(uri.Host.Trim('[', ']'), out var hostAddress) && IsInternalAddress(hostAddress))
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsInternalAddress(IPAddress ip)
        {
            if (ip.IsIPv4MappedToIPv6)
                ip = ip.MapToIPv4();
            if (IPAddress.IsLoopback(ip) || ip.Equals(IPAddress.IPv6Any) || ip.IsIPv6LinkLocal)
                return true;
            if (ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                return false;
            var b = ip.GetAddressBytes();
            return b[0] == 0 || b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) ||
                (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254);
        }

        /// <summary>
        /// Validates user input for potential injection attacks.
        /// </summary>
        /// <param name="input">User input to validate.</param>
        /// <returns>True if input appears safe.</returns>
        public static bool ValidateUserInput(string input)
        {
            // Empty or whitespace input counts as acceptable.
            if (string.IsNullOrWhiteSpace(input))
                return true;

            // Check for common injection patterns
            var suspiciousPatterns = new[]
            {
                "--",
                "/*",
                "*/",
                "xp_",
                "sp_",
                "exec",
                "execute",
                "drop",
                "create",
                "alter",
                "insert",
                "update",
                "delete",
                "union",
                "select",
                "from",
                "where"
            };

            // Any text containing a listed word fails, even inside longer words. For example,
            // "Created by" fails on "create" and "wherever" fails on "where".
            var inputLower = input.ToLowerInvariant();
            foreach (var pattern in suspiciousPatterns)
            {
                if (inputLower.Contains(pattern))
                    return false;
            }

            // Check for script injection
            if (inputLower.Contains("<script") || inputLower.Contains("javascript:") || 
                inputLower.Contains("onerror=") || inputLower.Contains("onload="))
                return false;

            // Reaching here means no listed word appears in any casing. The script markers are
            // matched in any casing as well.
            return true;
        }
    }
}

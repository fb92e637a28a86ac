// Stand-in for the licensing client's (VelriVia) hidden strings and data, which are outside code
// that can't be had: StringPool, ResourceManagerProvider, LocalizedStrings.resourceCulture and the
// ResourceReader behind EmbeddedResources. They hide the product's own strings and data: this
// stand-in decodes nothing and holds no text. StringPool gives the number itself as the resource
// name, ResourceManagerProvider an empty resource set (every lookup gives null), and
// ResourceReader refuses to read the embedded resource.
using System.Globalization;
using System.IO;
using System.Resources;

namespace App.Resources
{
    internal partial class LocalizedStrings
    {
        /// <summary>
        /// The culture the texts are looked up for; null means the current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;
    }

    /// <summary>
    /// Names the resource behind a pooled string. Stand-in: the number itself is the name.
    /// </summary>
    static class StringPool
    {
        internal static string ReadString(int index)
        {
            return index.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Gives the resource manager of LocalizedStrings. Stand-in: its resource set is empty.
    /// </summary>
    static class ResourceManagerProvider
    {
        static readonly ResourceManager manager = new EmptyResourceManager();

        internal static ResourceManager GetResourceManager()
        {
            return manager;
        }

        sealed class EmptyResourceManager : ResourceManager
        {
            readonly ResourceSet empty = new EmptyResourceSet();

            protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
                return empty;
            }
        }

        /// <summary>
        /// A resource set holding no resources (the base class starts with an empty table).
        /// </summary>
        sealed class EmptyResourceSet : ResourceSet
        {
        }
    }

    /// <summary>
    /// Reads the client's embedded resource data. Stand-in: the data is hidden and not decoded, so
    /// every read is refused.
    /// </summary>
    static class ResourceReader
    {
        internal static byte[] ReadResource(long key, Stream stream)
        {
            throw new MissingManifestResourceException(string.Format(CultureInfo.InvariantCulture,
                "Embedded resource {0} of the licensing client is not available (stand-in; nothing is decoded).", key));
        }
    }
}

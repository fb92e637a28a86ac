/*
 * Loads the mapping file and reads the lists of unsupported EFB, EF and DFB type names for one
 * project family. Membership checks go through BlockTypeToLibraryMap, which is built after the
 * lists are filled so it points at the final lists.
 */
using System.Collections.Generic;
using System.Xml;

using SOCUtility.Constants;

namespace SOCConverter.DummyDFB
{
    /// <summary>
    /// Represents the un supported blocks configured in the FmMapConfig file.
    /// </summary>
    public class UnSupportedBlocksLibrary
    {
        public List<string> UnSupportedEFBs { get; } = new List<string>();
        public List<string> UnSupportedEFs { get; } = new List<string>();
        public List<string> UnSupportedDFBs { get; } = new List<string>();
        public Dictionary<EnumConstants.BlockType, List<string>> BlockTypeToLibraryMap { get; }
        public UnSupportedBlocksLibrary(EnumConstants.ProjectFamily projectFamily)
        {
            XmlDocument libraryDoc = new XmlDocument();
            // Load throws on a missing or malformed file, and the exception leaves the
            // constructor.
            libraryDoc?.Load(SOCUtility.Constants.Constants.FMMappingFilePath);

            if (libraryDoc != null)
            {
                string xPath = "//UnSupportedBlocks[@Family=\"" + projectFamily.ToString() + "\"]";

                XmlNode UnsupportedBlocksNode = libraryDoc.SelectSingleNode(xPath);

                // With no section for the family all three lists stay empty, so every block is
                // treated as supported.
                if (UnsupportedBlocksNode != null)
                {
                    UnSupportedEFBs = GetUnsupportedLibrary(UnsupportedBlocksNode, EnumConstants.BlockType.EFB);
                    UnSupportedEFs = GetUnsupportedLibrary(UnsupportedBlocksNode, EnumConstants.BlockType.EF);
                    UnSupportedDFBs = GetUnsupportedLibrary(UnsupportedBlocksNode, EnumConstants.BlockType.DFB);
                }
            }

            BlockTypeToLibraryMap = new Dictionary<EnumConstants.BlockType, List<string>>()
            {
                {EnumConstants.BlockType.EF, UnSupportedEFs},
                {EnumConstants.BlockType.EFB, UnSupportedEFBs},
                {EnumConstants.BlockType.DFB, UnSupportedDFBs}
            };
        }

        private List<string> GetUnsupportedLibrary(XmlNode UnsupportedBlocksNode, EnumConstants.BlockType blockType)
        {
            List<string> UnSupportedEFBs = new List<string>();

            // For EF this is ./Blocks[@type="EF"]; only the first matching Blocks element is read,
            // and Block entries lacking a name are skipped.
            string xPath = "./Blocks[@type=\"" + blockType.ToString() + "\"]";

            var blocksNode = UnsupportedBlocksNode.SelectSingleNode(xPath);

            if (blocksNode != null)
            {
                xPath = "./Block";

                var nodes = blocksNode.SelectNodes(xPath);

                if (nodes != null)
                {
                    foreach (var node in nodes)
                    {
                        var name = ((XmlNode)node)?.Attributes?.GetNamedItem("name")?.Value;

                        if (!string.IsNullOrEmpty(name))
                        {
                            UnSupportedEFBs.Add(name);
                        }
                    }
                }
            }

            return UnSupportedEFBs;
        }

        public bool IsBlockUnSupportedInM580Platform(string blockName, EnumConstants.BlockType blockType)
        {
            // Exact, case-sensitive match; a block type outside the three keys throws
            // KeyNotFoundException.
            return BlockTypeToLibraryMap[blockType].Contains(blockName);
        }
    }
}

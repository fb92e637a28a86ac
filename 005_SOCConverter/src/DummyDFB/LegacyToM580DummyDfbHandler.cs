/*
 * Finds blocks in the loaded model that the target platform does not support and builds a
 * placeholder definition for each. The analysis phase scans the model document for EFB, EF and FB
 * source elements, checks each type name against the family-specific UnSupportedBlocksLibrary and
 * records distinct names per block type. The creation phase must run afterwards: it looks each
 * recorded name up again, has DummyDfbCreater build the placeholder, files it under its block type
 * and adds a formatted report line. The two dictionaries hold the same list instances exposed by
 * the list properties, so adding through a map fills the matching property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SOCUtility;
using SOCUtility.Constants;
using UnityDataModelInterfaces;

//This class is create a dummy EFB node. This dummy EFB will be added to logic and will generate a conversion error when generating .smbp.

namespace SOCConverter.DummyDFB
{
    public class LegacyToM580DummyDfbHandler
    {
        private readonly DummyDfbCreater dummyDfbCreater;
        private readonly UnSupportedBlocksLibrary unSupportedBlocksLib;
        private readonly IUnityModel _unityModel;
        public List<string> UnsupportedEfBlocksInSource { get; }
        public List<string> UnsupportedEfbBlocksInSource { get; }
        public List<string> UnsupportedDfbBlocksInSource { get; }
        /// <summary>
        /// A public field rather than a property; replacing one of its entries would detach it from
        /// the matching list property.
        /// </summary>
        public Dictionary<EnumConstants.BlockType, List<string>> BlockTypeToUnSupportedBlocksInSourceMap;
        public List<XmlNode> DummyEfBlocks { get; }
        public List<XmlNode> DummyEfbBlocks { get; }
        public List<XmlNode> DummyDfbBlocks { get; }
        /// <summary>
        /// Values are the DummyEfBlocks, DummyEfbBlocks and DummyDfbBlocks lists themselves.
        /// </summary>
        public Dictionary<EnumConstants.BlockType, List<XmlNode>> BlockTypeToDummyDfbMap { get; }
        /// <summary>
        /// Filled with formatted report text; a line already present is not added again.
        /// </summary>
        public List<string> ConversionReportData { get; }

        public LegacyToM580DummyDfbHandler(IUnityModel unityModel)
        {
            _unityModel = unityModel;
            dummyDfbCreater = new DummyDfbCreater();
            // Any family other than Premium, including a null model, loads the Quantum list of
            // unsupported blocks.
            unSupportedBlocksLib = new UnSupportedBlocksLibrary(unityModel != null && unityModel.GetProjectFamily().Equals("Premium",
                System.StringComparison.InvariantCultureIgnoreCase)
                ? EnumConstants.ProjectFamily.Premium
                : EnumConstants.ProjectFamily.Quantum);

            DummyEfbBlocks = new List<XmlNode>();
            DummyEfBlocks = new List<XmlNode>();
            DummyDfbBlocks = new List<XmlNode>();

            UnsupportedEfBlocksInSource = new List<string>();
            UnsupportedEfbBlocksInSource = new List<string>();
            UnsupportedDfbBlocksInSource = new List<string>();
            ConversionReportData = new List<string>();

            // Keys are only the three block types; a lookup with any other BlockType value throws
            // KeyNotFoundException.
            BlockTypeToUnSupportedBlocksInSourceMap = new Dictionary<EnumConstants.BlockType, List<string>>()
            {
                {EnumConstants.BlockType.EF, UnsupportedEfBlocksInSource},
                {EnumConstants.BlockType.EFB, UnsupportedEfbBlocksInSource},
                {EnumConstants.BlockType.DFB, UnsupportedDfbBlocksInSource}
            };

            BlockTypeToDummyDfbMap = new Dictionary<EnumConstants.BlockType, List<XmlNode>>()
            {
                {EnumConstants.BlockType.EF, DummyEfBlocks},
                { EnumConstants.BlockType.EFB, DummyEfbBlocks },
                { EnumConstants.BlockType.DFB, DummyDfbBlocks }
            };
        }

        /// <summary>
        /// Empty names and repeats are dropped, so each list holds a name once, in the order first
        /// met in the document.
        /// </summary>
        private void AddUnSupportedBlockToCollection(string blockName, EnumConstants.BlockType blockType)
        {
            if (string.IsNullOrEmpty(blockName))
                return;

            if (BlockTypeToUnSupportedBlocksInSourceMap[blockType].Contains(blockName))
                return;

            BlockTypeToUnSupportedBlocksInSourceMap[blockType].Add(blockName);
        }

        public void AnalyzeEmptyDfbsCreationRequiredForUnSupportedBlocks()
        {
            // Any exception is logged and swallowed, so names recorded before the failure are
            // kept; for example, if the EF scan throws, EFB names stay recorded and DFB names are
            // never gathered.
            try
            {
                AnalyzeUnSupportedEfbBlocks();
                AnalyzeUnSupportedEfBlocks();
                AnalyzeUnSupportedDfbBlocks();
            }
            catch (System.Exception ex)
            {
                LogManager.WriteErrorLog("BaseLegacyToM580UnSupportedBlocks", nameof(AnalyzeEmptyDfbsCreationRequiredForUnSupportedBlocks), ex);
            }
        }

        private void AnalyzeUnSupportedEfBlocks()
        {
            AnalyzeUnSupportedBlocksWrtToBlockType("EFSource", "nameOfEFType", EnumConstants.BlockType.EF);
        }

        private void AnalyzeUnSupportedEfbBlocks()
        {
            AnalyzeUnSupportedBlocksWrtToBlockType("EFBSource", "nameOfEFBType", EnumConstants.BlockType.EFB);
        }

        private void AnalyzeUnSupportedDfbBlocks()
        {
            AnalyzeUnSupportedBlocksWrtToBlockType("FBSource", "nameOfFBType", EnumConstants.BlockType.DFB);
        }

        private void AnalyzeUnSupportedBlocksWrtToBlockType(string source, string sourceAttribute, EnumConstants.BlockType blockType)
        {
            // Null when there is no model or model document, in which case nothing is recorded for
            // this type.
            var blocksInSource = GetSourceNodeList(source);
            if (blocksInSource == null)
                return;

            foreach (var blockNode in blocksInSource)
            {
                // Elements without the name attribute are skipped.
                var blockName = ((XmlNode)blockNode)?.Attributes?.GetNamedItem(sourceAttribute)?.Value;

                if (!string.IsNullOrEmpty(blockName))
                {
                    if (unSupportedBlocksLib.IsBlockUnSupportedInM580Platform(blockName, blockType))
                        AddUnSupportedBlockToCollection(blockName, blockType);
                }
            }
        }

        /// <summary>
        /// Creates the empty DFB for the list of the unsupported blocks (EFBs,EFs,DFBs) obtained after the analysis phase.
        /// </summary>
        public void CreateEmptyDfbsForUnSupportedBlocks()
        {
            // Only the placeholder lists are cleared; recorded names and ConversionReportData
            // persist, so a second call rebuilds the same placeholders while report lines are not
            // added twice.
            ClearDummyDfbsList();

            CreateEmptyDfbsForUnSupportedEfbBlock();

            CreateEmptyDfbsForUnSupportedEfBlock();

            CreateEmptyDfbsForUnSupportedDfbBlock();
        }

        private void ClearDummyDfbsList()
        {
            DummyEfbBlocks.Clear();
            DummyEfBlocks.Clear();
            DummyDfbBlocks.Clear();
        }

        private void CreateEmptyDfbsForUnSupportedDfbBlock()
        {
            CreateEmptyDfbsForUnSupportedBlocksWrtBlockType(EnumConstants.BlockType.DFB);
        }

        private void CreateEmptyDfbsForUnSupportedEfBlock()
        {
            CreateEmptyDfbsForUnSupportedBlocksWrtBlockType(EnumConstants.BlockType.EF);
        }

        private void CreateEmptyDfbsForUnSupportedEfbBlock()
        {
            CreateEmptyDfbsForUnSupportedBlocksWrtBlockType(EnumConstants.BlockType.EFB);
        }

        private XmlNodeList GetSourceNodeList(string source)
        {
            // The leading // matches elements at any depth of the model document.
            return _unityModel?.UnityDoc?.SelectNodes($"//{source}");
        }

        private XmlNode GetSourceNode(string unSupportedBlockName, EnumConstants.BlockType blockType)
        {
            var xPath = string.Empty;
            if (blockType == EnumConstants.BlockType.EFB)
            {
                xPath = "//EFBSource[@nameOfEFBType=\"" + unSupportedBlockName + "\"]";
            }
            else if (blockType == EnumConstants.BlockType.DFB)
            {
                xPath = "//FBSource[@nameOfFBType=\"" + unSupportedBlockName + "\"]";
            }
            else
            {
                xPath = "//EFSource[@nameOfEFType=\"" + unSupportedBlockName + "\"]";
            }
            return _unityModel.UnityDoc.SelectSingleNode(xPath);
        }

        private void CreateEmptyDfbsForUnSupportedBlocksWrtBlockType(EnumConstants.BlockType blockType)
        {
            foreach (var unSupportedBlockName in BlockTypeToUnSupportedBlocksInSourceMap[blockType])
            {
                // Fetched anew for each name because the Format call below overwrites the
                // variable; if the resource is missing or not a string, the placeholder is still
                // added but no report line is written.
                string convReportInfo = SOCResources.Resources.ResourceLoader.GetResource("EmptyDfbReplacementInfo") as string;

                var sourceNode = GetSourceNode(unSupportedBlockName, blockType);

                // A name with no matching source element, or a null placeholder, produces neither
                // a placeholder nor a report line.
                if (sourceNode != null)
                {
                    var emptyDfb = dummyDfbCreater.GetDummyDfb(blockType, sourceNode, unSupportedBlockName);

                    if (emptyDfb != null)
                    {
                        BlockTypeToDummyDfbMap[blockType].Add(emptyDfb);

                        if (convReportInfo != null)
                        {
                            // The block name fills slots {0} and {2} of the resource text and the
                            // block type name fills {1}, the same layout as the convError message.
                            convReportInfo = string.Format(convReportInfo, unSupportedBlockName, blockType.ToString(), unSupportedBlockName);
                            if (!ConversionReportData.Contains(convReportInfo))
                            {
                                ConversionReportData.Add(convReportInfo);
                            }
                        }
                    }

                }
            }
        }
    }
}

/*
 * Builds the EIO, RIO and move-bus request archives from an application XML document. Each drop
 * node is XSLT-transformed and patched, then added to a shared static list. That list is written
 * into template-based IOExchange files, together with a CRC descriptor and an action list, and
 * then zipped. CreateRequestZipFileForEioDrops appends drops in a fixed order: existing dropATS
 * drops (split into two groups by a marker string), the remaining dropQuantum drops, a drop
 * rebuilt from the local rack, selected RIO drops and then DIO drops rebuilt as EIO drops, and
 * finally the caller's lists. All state is static: selections, bus numbers and local-rack fields
 * are read from fields, and each new drop takes the next number from AvailableErioDropNumbersList.
 * CreateRequestZipFileForRioDrops removes converted drops from the RIO bus and picks one of eight
 * action-list templates from the HSBY, local-IO and bus-number fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;
using SOCResources.Resources;
using SOCUtility.Constants;

namespace SOCUtility
{
    /// <summary>
    /// Every member is static, so values set during one run stay for the next. The output
    /// accumulator, the drop-number pool, the mapping dictionaries and NewDddtInstanceDetail keep
    /// their contents until the code below clears them, at the points noted in each method.
    /// </summary>
    public static class QuantumHardwareConfiguration
    {
        /// <summary>
        /// When true, each drop built from the local rack is followed by a cloned second drop made
        /// by CreateSecondDropForHsby. CreateRequestZipFileForRioDrops also switches to the hsby
        /// action-list templates, which need a second EIO drop number.
        /// </summary>
        public static bool IsHsbyQuatumCpu = false;
        public static bool HsbyAux0Or1OrTimerOrEventPresent = false;
        /// <summary>
        /// Collects finished drop nodes in the order they are added.
        /// CreateRequestZipFileForEioDrops imports them under busATS in that order and then empties
        /// the list, so the list order is the drop order in the written IOExchange file.
        /// </summary>
        private static readonly List<XmlNode> UpdatedEioDropNodeList = new List<XmlNode>();
        /// <summary>
        /// IOModulesPresentInQuatumLocalRack
        /// </summary>
        public static bool IOModulesPresentInQuatumLocalRack = false;

        /// <summary>
        /// TwoRacksPresentInQuatumLocalDrop
        /// </summary>
        public static bool TwoRacksPresentInQuatumLocalDrop = false;

        /// <summary>
        /// IOModulesListPresentInQuatumLocalRack1
        /// </summary>
        public static List<XmlNode> IOModulesListPresentInQuatumLocalRack1 = new List<XmlNode>();

        /// <summary>
        /// IOModulesListPresentInQuatumLocalRack2
        /// </summary>
        public static List<XmlNode> IOModulesListPresentInQuatumLocalRack2 = new List<XmlNode>();

        /// <summary>
        /// ExistingErioDropNumbersList
        /// </summary>
        public static readonly List<int> ExistingErioDropNumbersList = new List<int>();

        /// <summary>
        /// ExistingQuantumErioDropNumbersList
        /// </summary>
        public static readonly List<int> ExistingQuantumErioDropNumbersList = new List<int>();

        /// <summary>
        /// AvailableErioDropNumbersList
        /// </summary>
        public static readonly List<int> AvailableErioDropNumbersList = new List<int>();

        /// <summary>
        /// AvailableErioDropNumbersListUsed
        /// </summary>
        public static bool AvailableErioDropNumbersListUsed = false;

        /// <summary>
        /// FirstEioDropNumberForQerioOrQsa
        /// </summary>
        public static int FirstEioDropNumberForQerioOrQsa = 0;

        /// <summary>
        /// SecondEioDropNumberForQErioOrQsa
        /// </summary>
        public static int SecondEioDropNumberForQErioOrQsa = 0;

        /// <summary>
        /// QLocalRackNumber
        /// </summary>
        public static string QLocalRackNumber = string.Empty;

        /// <summary>
        /// QLocalSecondRackNumber
        /// </summary>
        public static string QLocalSecondRackNumber = string.Empty;

        /// <summary>
        /// QCpuPositionOnLocalRack
        /// </summary>
        public static int QCpuPositionOnLocalRack = 0;

        /// <summary>
        /// QCrpPositionOnLocalRack
        /// </summary>
        public static int QCrpPositionOnLocalRack = 0;

        /// <summary>
        /// QPowerSupplyPositionOnLocalRack
        /// </summary>
        public static int QPowerSupplyPositionOnLocalRack = 0;

        /// <summary>
        /// QPowerSupplyNumberOnLocalRack
        /// </summary>
        public static string QPowerSupplyNumberOnLocalRack = string.Empty;

        /// <summary>
        /// QPowerSupplyPresentOnLocalRack
        /// </summary>
        public static bool QPowerSupplyPresentOnLocalRack = false;

        /// <summary>
        /// Premium hardware counts
        /// </summary>
        public static int PremiumLocalIoRacks = 0;

        /// <summary>
        /// Quantum EIOracks
        /// </summary>
        public static int QuantumEioRacks = 0;

        /// <summary>
        /// X80 EIO racks
        /// </summary>
        public static int X80EioRacks = 0;

        /// <summary>
        /// Quantum RIO racks
        /// </summary>
        public static int QuantumRioRacks = 0;

        /// <summary>
        /// S800 EIO racks
        /// </summary>
        public static int S800EioRacks = 0;

        /// <summary>
        /// SyMax EIO racks
        /// </summary>
        public static int SyMaxEioRacks = 0;

        /// <summary>
        /// ErioBusNumber
        /// </summary>
        public static int ErioBusNumber = 0;

        /// <summary>
        /// RioBusNumber
        /// </summary>
        public static int RioBusNumber = 0;

        /// <summary>
        /// newDddtInstanceDetail
        /// </summary>
        public static readonly List<List<string>> NewDddtInstanceDetail = new List<List<string>>();

        /// <summary>
        /// Total Avaliable Erio Drops count
        /// </summary>
        public static int TotalAvaliableErioDrops = 0;

        /// <summary>
        /// Zero Instance Name
        /// </summary>
        private const string CraZeroInstanceName = "48";

        /// <summary>
        /// One Instance Name
        /// </summary>
        private const string CraOneInstanceName = "49";

        /// <summary>
        /// Zero string
        /// </summary>
        private const string ZeroString = "0";

        /// <summary>
        /// SourceRioDropNumbersList
        /// </summary>
        public static readonly List<string> SourceRioDropNumbersList = new List<string>();

        /// <summary>
        /// SourceDioDropNumbersList
        /// </summary>
        public static readonly List<string> SourceDioDropNumbersList = new List<string>();

        /// <summary>
        /// List of RIO drop number selected for IOx conversion
        /// </summary>
        public static IList<string> SelectedRioDropNumbersList = new List<string>();

        /// <summary>
        /// Dictionnary that contains DIO drop number selected for IOx conversion per bus
        /// </summary>
        public static Dictionary<ushort, IList<string>> SelectedDioDropNumbersList = new Dictionary<ushort, IList<string>>();

        /// <summary>
        /// List of RIO drop numbers converted to X80 
        /// </summary>
        public static IList<string> RioQuantumDropConvertedToX80NumbersList = new List<string>();

        /// <summary>
        /// source RIO Drop nodes list
        /// </summary>
        public static List<XmlNode> SourceRioDropNodesList = new List<XmlNode>();

        /// <summary>
        /// source DIO Drop nodes per bus
        /// </summary>
        public static Dictionary<ushort, List<XmlNode>> SourceDioDropNodesList = new Dictionary<ushort, List<XmlNode>>();

        /// <summary>
        /// selected DIO Drop nodes list
        /// </summary>
        public static List<XmlNode> SelectedDioDropNodesList = new List<XmlNode>();

        /// <summary>
        /// List of unsupported module on EIO
        /// </summary>
        public static List<string> UnsupportedModuleOnEioMovedFromRio = new List<string>();

        /// <summary>
        /// List of unsupported Modules on EIO from DIO
        /// </summary>
        public static List<string> UnsupportedModuleOnEioMovedFromDio = new List<string>();
        /// <summary>
        /// Dictionary for mapping RIO drop address to EIO drop address
        /// </summary>
        public static Dictionary<string, string> RioRackToEioRackMapping = new Dictionary<string, string>();
        /// <summary>
        /// Dictionary for mapping DIO drop address to EIO drop address
        /// </summary>
        public static Dictionary<string, string> DioRackToEioRackMapping = new Dictionary<string, string>();
        /// <summary>
        /// Dictionary for mapping DIO drop address to EIO drop address for redundant topological address
        /// Key: DIO source Topological address
        /// Value: EIO new Topological address
        /// </summary>
        public static Dictionary<string, string> DioRackTopoToEioRackTopoMapping = new Dictionary<string, string>();

        /// <summary>
        /// While loading the project check if it is a M580 project.
        /// </summary>
        public static bool isM580Flag = false;

        /// <summary>
        /// XsltTransform
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <returns></returns>
        private static XmlNode QuantumHardwareConfigurationXsltTransform(XmlNode xmlNode)
        {
            //create document node to avoid exceptions in transformation
            XmlDocument doc = new XmlDocument();
            doc.ImportNode(xmlNode, true);

            var dataItemNode = xmlNode;
            // The stylesheet path is fixed under the application base directory. If the file is
            // missing, XmlReader.Create throws before any transform work is done.
            string xsltTemplatePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Templates\XSLTTemplate\QuantumXSLTransfrom.xslt");

            // A new XslCompiledTransform is created and the stylesheet recompiled on every call,
            // so each drop transformed costs one full stylesheet load. Nothing is cached between
            // calls.
            var xsltTransform = new XslCompiledTransform();

            using (var reader = XmlReader.Create(xsltTemplatePath))
            {
                xsltTransform.Load(reader);
                reader.Close();
            }

            string result;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, xsltTransform.OutputSettings))
                {
                    // The node itself is the transform input. Output goes through an XmlWriter
                    // built with the stylesheet's own OutputSettings, so the declaration and
                    // indentation follow the stylesheet's xsl:output element.
                    xsltTransform.Transform(dataItemNode, null, xw);
                    result = sw.ToString();
                }
            }

            XmlDocument docRes = new XmlDocument();
            // Parsing the output into a new XmlDocument gives the result an owner document
            // separate from the input. Later edits to the returned node therefore never touch the
            // source drop. LoadXml throws if the output is not a well-formed document with one
            // root element.
            docRes.LoadXml(result);

            // Callers that build new drops append this node's ChildNodes[0] to the output list.
            // HandleBmxDropList, HandleBmeDropList and GetQuantumRackIOExchangeFileData instead
            // query the returned node directly with ./ paths.
            return docRes.FirstChild;
        }

        /// <summary>
        /// Follows the same load, transform and reparse sequence as
        /// QuantumHardwareConfigurationXsltTransform, but uses the S908 stylesheet. Only
        /// CreateRequestZipFileForRioDrops calls it, and it passes the whole RIO bus node rather
        /// than one drop.
        /// </summary>
        private static XmlNode QuantumS908HardwareConfigurationXsltTransform(XmlNode xmlNode)
        {
            //create document node to avoid exceptions in transformation
            XmlDocument doc = new XmlDocument();
            doc.ImportNode(xmlNode, true);

            var dataItemNode = xmlNode;
            string xsltTemplatePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Templates\XSLTTemplate\QuantumS908XSLTransfrom.xslt");

            var xsltTransform = new XslCompiledTransform();

            using (var reader = XmlReader.Create(xsltTemplatePath))
            {
                xsltTransform.Load(reader);
                reader.Close();
            }

            string result;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, xsltTransform.OutputSettings))
                {
                    xsltTransform.Transform(dataItemNode, null, xw);
                    result = sw.ToString();
                }
            }

            XmlDocument docRes = new XmlDocument();
            docRes.LoadXml(result);

            // CreateRequestZipFileForRioDrops imports the returned node whole as a child of IOConf
            // in the RIO IOExchange template.
            return docRes.FirstChild;
        }

        /// <summary>
        /// Create request zip file for EioDrops
        /// </summary>
        /// <param name="xmlSelectedAppDocument"></param>
        public static void CreateRequestZipFileForEioDrops(XmlDocument xmlSelectedAppDocument, bool isRioBusPresent, IList<XmlNode> eioQuantumToEioX80Drops,
            IList<string> dropNumsOfEioToX80, IList<XmlNode> rioQuantumToEioX80DropNodes, IList<XmlNode> dioToX80NodesList)
        {
            // Both numbers are reset first because QsaDropHandling, reached through
            // GetQuantumRackIOExchangeFileData when isM580Flag is set, fills whichever of the two
            // is still 0. A value left from an earlier run would push its number into the second
            // slot. CreateQuantumEioDropNodeForLocalIoModules later overwrites the first number
            // when local modules exist.
            FirstEioDropNumberForQerioOrQsa = 0;
            SecondEioDropNumberForQErioOrQsa = 0;
            //Read X80 Rack Configuration information
            GetX80RackIOExchangeFileData(xmlSelectedAppDocument);

            /*
             * Read Quantum Rack Configuration information
             * Device Descriptor File - UnityDataModel.IOExchange
             */
            GetQuantumRackIOExchangeFileData(xmlSelectedAppDocument, dropNumsOfEioToX80, isRioBusPresent);

            //Process Local IO modules
            if (IOModulesPresentInQuatumLocalRack)
            {
                // The local drop is built before any RIO or DIO drop, so it takes the first number
                // in AvailableErioDropNumbersList. With IsHsbyQuatumCpu set, its cloned partner
                // takes the second. For example, the pool [5, 6, 7] gives 5 and 6 here, leaving 7
                // for the first converted drop.
                CreateQuantumEioDropNodeForLocalIoModules(isRioBusPresent);
            }

            // update RIO drop number of unsupported module  and RIO rack number map
            UnsupportedModuleOnEioMovedFromRio.Clear();
            // These collections are also cleared inside
            // CreateQuantumEioDropNodesForRioDioDropNodes, but only for the bus being converted.
            // Clearing here empties them even when no RIO or DIO drop is selected, so messages and
            // mappings from an earlier run do not survive into this one.
            UnsupportedModuleOnEioMovedFromDio.Clear();
            RioRackToEioRackMapping.Clear();
            DioRackToEioRackMapping.Clear();
            // DioRackTopoToEioRackTopoMapping is cleared only here, not in the per-bus routine.
            // Because Dictionary.Add throws ArgumentException on a repeated key, two DIO drops
            // with the same topoAddress in one run make the conversion throw.
            DioRackTopoToEioRackTopoMapping.Clear();

            // update RIO drop on EIO  collection for RIO drop number selected to convert
            if (SelectedRioDropNumbersList.Count > 0)
            {
                // RIO drops are converted before DIO drops, so they take the lower pool positions.
                // With pool [5, 6, 7], no local drop and two selected RIO drops, the RIO drops get
                // 5 and 6 and the first DIO drop gets 7.
                CreateQuantumEioDropNodesForRioDioDropNodes(BusCategory.RIObus, isRioBusPresent);
            }

            // update DIO drop on EIO  collection for DIO drop number selected to convert
            if (SelectedDioDropNumbersList.Count > 0)
            {
                // Count here is the number of DIO buses with a selection, not the number of drops.
                // A bus key whose list is empty still enters the routine, which then produces no
                // node for that bus.
                CreateQuantumEioDropNodesForRioDioDropNodes(BusCategory.DIObus, isRioBusPresent);
            }

            // Include the X80 drops for the EIO bus
            UpdateX80EioDropNodesForQErioDropNodes(eioQuantumToEioX80Drops, rioQuantumToEioX80DropNodes, dioToX80NodesList);

            //Write Response File to request.zip file - IOExchange.XHW file            

            XmlNode ioExchangeFileNode = GetDefaultXmlTemplate("IOExchange.XHW");

            // The template's InnerXml is used as a composite format string, with {0} receiving
            // ErioBusNumber. Any literal brace elsewhere in the template text must be doubled, or
            // string.Format throws FormatException.
            var formatStr = string.Format(ioExchangeFileNode.InnerXml, ErioBusNumber);
            ioExchangeFileNode.InnerXml = formatStr;

            //Drop nodes are appended under <IOConf>/<busATS>.
            XmlNode referenceNode = ioExchangeFileNode.SelectSingleNode("/IOExchangeFile/IOConf/busATS");

            // The nodes come from several documents: transformed results, the application document
            // and caller lists. Each is therefore deep-imported into the template's document
            // before AppendChild, because appending a node owned by another document throws.
            foreach (XmlNode node in UpdatedEioDropNodeList)
            {
                // If the template has no busATS element, referenceNode is null and every drop is
                // passed over, but the IOExchange file is still written without them.
                if (referenceNode?.OwnerDocument != null)
                {
                    XmlNode busAATS = referenceNode.OwnerDocument.ImportNode(node, true);
                    referenceNode.AppendChild(busAATS);
                }

            }
            // The accumulator is emptied once its nodes have been imported, so the next call
            // starts from an empty list.
            UpdatedEioDropNodeList.Clear();
            string ioExchangeDirPath = Constants.Constants.HwMigrationBusEioPath;
            string ioExchangeFilename = "IOExchangeFile.XHW";

            //Create IOExchange.XHW file
            Helper.CreateFileFromSourceData(ioExchangeDirPath, ioExchangeFilename, ioExchangeFileNode);

            // To create Response File under request folder, at the end  of BusRIO file - Create .CRC file for IOExchange XHW file
            string filePath = System.IO.Path.Combine(ioExchangeDirPath, ioExchangeFilename);

            Crc32Calculation crc32 = new Crc32Calculation();
            // The CRC is computed from the file just written to disk, so it must follow the
            // CreateFileFromSourceData call above. The value fills {0} of the EIO descriptor
            // template.
            string crcValue = crc32.ComputeCrc32(filePath);
            // Create Descriptor Item file (XML) file.
            XmlNode confFileNode = GetDefaultXmlTemplate("confDescriptorFile_EIO.xml");
            confFileNode.InnerXml = string.Format(confFileNode.InnerXml, crcValue);

            string confFileName = "confDescriptorFile.xml";

            //Create descriptor file
            Helper.CreateFileFromSourceData(ioExchangeDirPath, confFileName, confFileNode);
            // Response File creation completed

            // Action File creation would be available under "actionsListFile.xml" file
            string actionsListDirPath = Constants.Constants.ActionsListFileEioPath;
            var actionsListFileNode = GetDefaultXmlTemplate("actionsListFile_EIO.xml");
            // The EIO action-list template also receives ErioBusNumber in {0}, so it must use the
            // same format-string brace rules as the IOExchange template.
            actionsListFileNode.InnerXml = string.Format(actionsListFileNode.InnerXml, ErioBusNumber);
            string actionsListFileName = "actionsListFile.xml";

            //Create actions list file
            Helper.CreateFileFromSourceData(actionsListDirPath, actionsListFileName, actionsListFileNode);
            //Action Lists creation completed

            // Finally create request.ZIP file containing both Action Lists and Response file

            var requestFileDir = Constants.Constants.RequestFileEioPath;
            // Two archives are built in order. First the BusEIO folder under the request path is
            // zipped into BusEIO.zhw in the actions-list folder. Only then is the request folder
            // zipped into request.zip.
            var busDirNameFullPath = System.IO.Path.Combine(requestFileDir, "BusEIO");
            var actionlistZhwFilePath = System.IO.Path.Combine(actionsListDirPath, "BusEIO.zhw");

            // Create "BusEIO.ZHW" file under  path "Request File path\".
            if (File.Exists(actionlistZhwFilePath))
            {
                // ZipFile.CreateFromDirectory throws IOException when the target file already
                // exists, so any archive left from an earlier run is deleted first. The same
                // delete-then-create step is repeated for request.zip below.
                File.Delete(actionlistZhwFilePath);
            }
            ZipFile.CreateFromDirectory(busDirNameFullPath, actionlistZhwFilePath); 

            var requestDirNameFullPath = System.IO.Path.Combine(requestFileDir, "request");
            var responseFilePath = System.IO.Path.Combine(requestFileDir, "request.zip");
            
            // Create "request.zip" file under "Request File path\".
            if (File.Exists(responseFilePath))
            {
                File.Delete(responseFilePath);
            }
            ZipFile.CreateFromDirectory(requestDirNameFullPath, responseFilePath); 
        }

        /// <summary>
        /// Update EIO drop nodes for QErio Drop nodes
        /// </summary>
        /// <param name="eioQuantumToEioX80Drops"></param>
        /// <param name="rioQuantumToEioX80DropNodes"></param>
        /// <param name="dioToX80NodesList"></param>
        private static void UpdateX80EioDropNodesForQErioDropNodes(IList<XmlNode> eioQuantumToEioX80Drops, IList<XmlNode> rioQuantumToEioX80DropNodes, IList<XmlNode> dioToX80NodesList)
        {
            // The three caller lists are appended after every drop built above, in the order
            // EIO-to-X80, RIO-to-X80, DIO-to-X80. This fixes where they appear under busATS in the
            // written file.
            AppendX80NodesToOutput(eioQuantumToEioX80Drops);
            AppendX80NodesToOutput(rioQuantumToEioX80DropNodes);
            AppendX80NodesToOutput(dioToX80NodesList);
        }
        /// <summary>
        /// Updated the X80 eio drop nodes to output data
        /// </summary>
        /// <param name="SrcBusQuantumToEioX80DropNodes"></param>
        private static void AppendX80NodesToOutput(IList<XmlNode> SrcBusQuantumToEioX80DropNodes)
        {
            // An empty list is a no-op. A null list throws NullReferenceException at the Count
            // access, so callers pass empty lists rather than null.
            if (SrcBusQuantumToEioX80DropNodes.Count > 0)
            {
                foreach (var drop in SrcBusQuantumToEioX80DropNodes)
                {
                    UpdatedEioDropNodeList.Add(drop);
                }
            }
        }

        /// <summary>
        /// Update AvailableErio Drop numbers List
        /// </summary>
        public static void UpdateAvailableErioDropNumbersList(IList<int> availableEioDrops)
        {
            // Replaces the pool instead of merging into it. FindAvailableErioDropNumber takes
            // numbers from the front in the order given here, so the caller's order decides the
            // assignment: [12, 9] gives the first new drop 12 and the second 9.
            AvailableErioDropNumbersList.Clear();
            AvailableErioDropNumbersList.AddRange(availableEioDrops);
        }

        /// <summary>
        /// Create Quantum Eio drop nodes for Rio and Dio drop nodes
        /// </summary>
        /// <param name="busCategory">Bus category</param>
        /// <param name="isRioBusPresent">is Rio present in Quantum rack</param>
        private static void CreateQuantumEioDropNodesForRioDioDropNodes(BusCategory busCategory, bool isRioBusPresent)
        {
            List<XmlNode> dropNodesAllBus;

            if (busCategory == BusCategory.RIObus)
            {
                UnsupportedModuleOnEioMovedFromRio.Clear();
                RioRackToEioRackMapping.Clear();

                // Only source nodes whose dropNumber equals a selected entry are returned.
                // Filtering of unsupported and CRA modules happens later, inside the single-rack
                // or double-rack builder.
                dropNodesAllBus = GetSelectedDropNodesList(SourceRioDropNodesList, SelectedRioDropNumbersList);
            }
            else
            {
                UnsupportedModuleOnEioMovedFromDio.Clear();
                DioRackToEioRackMapping.Clear();

                dropNodesAllBus = GetSelectedDropNodesListForDio(SourceDioDropNodesList, SelectedDioDropNumbersList);
            }

            // counter walks SelectedRioDropNumbersList by position to supply the RIO mapping keys.
            // dioNextBusCounter counts DIO drops across all buses, so
            // AddDioToEioMappingInformation can work out which bus the current drop came from.
            int counter = 0;
            int dioNextBusCounter = 0;
            foreach (var selectedDropNode in dropNodesAllBus)
            {
                // check whether drops are available for IO modules which are being used
                int availableErioDropNumber = FindAvailableErioDropNumber();

                // check whether the drop is having 1 rack or 2 racks populated
                // here the selected drop nodes will omit QCRA and other not supported modules.
                var rackQNodeList = selectedDropNode?.SelectNodes("./rackQuantum");

                // A drop with two or more rackQuantum children goes to the double-rack builder.
                // That builder reads only the first two racks and copies modules only when the
                // count is exactly 2. A drop with one rack or none goes to the single-rack
                // builder.
                if (rackQNodeList != null && rackQNodeList.Count > 1)
                {
                    //create double rack for rio drop
                    CreateQuantumEioDropNodeDoubleRackForRioDioDrop(availableErioDropNumber, selectedDropNode, busCategory);
                }
                else
                {
                    CreateQuantumEioDropNodeSingleRackForRioDioDrop(availableErioDropNumber, selectedDropNode, busCategory);
                }

                if (busCategory == BusCategory.RIObus)
                {
                    // The value is the new EIO drop number as text, for example "5".
                    // Dictionary.Add throws ArgumentException if the same drop number is selected
                    // twice in one run.
                    RioRackToEioRackMapping.Add(SelectedRioDropNumbersList[counter], availableErioDropNumber.ToString());
                    counter++;
                }
                else if (busCategory == BusCategory.DIObus)
                {
                    // store DIO rack to EIO rack mapping to update in EBC link equipment
                    var equipInfoNode = selectedDropNode?.SelectSingleNode("./equipInfo");
                    if (equipInfoNode?.Attributes != null)
                    {
                        // The key is the DIO drop's own topoAddress and the value is the new EIO
                        // address. For example, bus 2 and drop 7 give \2.7\. A missing topoAddress
                        // gives a null key, and Dictionary.Add throws ArgumentNullException.
                        string dioTopoInfo = equipInfoNode?.Attributes["topoAddress"]?.Value;
                        string eioTopoInfo = @"\" + ErioBusNumber.ToString() + "." + availableErioDropNumber.ToString() + "\\";
                        DioRackTopoToEioRackTopoMapping.Add(dioTopoInfo, eioTopoInfo);
                    }

                    // GetNamedItem(...).Value would throw on a node without dropNumber.
                    // GetSelectedDropNodesList only returns nodes that carried the attribute, so
                    // every node reaching this line has one.
                    string dropNumber = selectedDropNode?.Attributes?.GetNamedItem("dropNumber").Value;
                    AddDioToEioMappingInformation(availableErioDropNumber, dropNumber, dioNextBusCounter);
                    dioNextBusCounter++;
                }
            }
        }

        /// <summary>
        /// AddDioToEioMappingInformation
        /// </summary>
        /// <param name="availableErioDropNumber"></param>
        /// <param name="dropNumber"></param>
        /// <param name="dioNextBusCounter"></param>
        [ExcludeFromCodeCoverage]
        private static void AddDioToEioMappingInformation(int availableErioDropNumber, string dropNumber, int dioNextBusCounter)
        {

            //SelectedDioDropNumbersList is a dictionary with bus number as Key and list of drops as value
            //when converting few drops of Nth bus or many drops of different buses, each of the 'bus' needs accurate mapping information for EIO master configuration
            int countOfMappedDio = 0;
            // The bus is found from running totals of the selected-drop counts per bus. With {1:
            // ["3", "4"], 6: ["2"]}, counters 0 and 1 fall below the total 2 and map to bus 1, and
            // counter 2 falls below the total 3 and maps to bus 6. This needs
            // GetSelectedDropNodesListForDio to walk the same dictionary in the same order,
            // returning one node per selected number.
            int dioBusNumber = -1;
            foreach (var keyValue in SelectedDioDropNumbersList)
            {
                countOfMappedDio += keyValue.Value.Count;
                if (dioNextBusCounter < countOfMappedDio)
                {
                    dioBusNumber = keyValue.Key;
                    break;
                }
            }

            // If the counter passes the total of all selected drops, dioBusNumber stays -1 and no
            // mapping is recorded for that drop.
            if (dioBusNumber != -1)
            {
                // Example: bus 6 and drop "2" give the key "DIO Bus 6 Drop 2" mapped to the new
                // EIO drop number. Add throws ArgumentException if that key already exists.
                string dioDropKey = @"DIO Bus " + dioBusNumber + " Drop " + dropNumber;
                DioRackToEioRackMapping.Add(dioDropKey, availableErioDropNumber.ToString());
            }
        }

        /// <summary>
        /// GetSelectedDropNodesListForDio
        /// </summary>
        /// <param name="sourceDioDropNodesListOfAllBus"></param>
        /// <param name="selectedDioDropNumbersListOfAllBus"></param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        private static List<XmlNode> GetSelectedDropNodesListForDio(Dictionary<ushort, List<XmlNode>> sourceDioDropNodesListOfAllBus, Dictionary<ushort, IList<string>> selectedDioDropNumbersListOfAllBus)
        {
            List<XmlNode> selectedDropNodesListForDio = new List<XmlNode>();

            foreach (var item in selectedDioDropNumbersListOfAllBus)
            {
                var busNum = item.Key;
                var selectedDropList = item.Value;   // contains list of string
                // The indexer throws KeyNotFoundException when a selected bus has no entry in the
                // source dictionary, so every selected bus must also be a key of
                // SourceDioDropNodesList.
                var result = GetSelectedDropNodesList(sourceDioDropNodesListOfAllBus[busNum], selectedDropList);

                // Results are concatenated bus by bus in dictionary enumeration order.
                // AddDioToEioMappingInformation relies on that same order to recover the bus of
                // each node.
                selectedDropNodesListForDio.AddRange(result);
            }

            return selectedDropNodesListForDio;
        }

        /// <summary>
        /// GetSelectedDropNodesList
        /// </summary>
        /// <param name="sourceRioDropNodesList"></param>
        /// <param name="selectedRioDropNumbersList"></param>
        /// <returns></returns>
        private static List<XmlNode> GetSelectedDropNodesList(List<XmlNode> sourceRioDropNodesList, IList<string> selectedRioDropNumbersList)
        {
            List<XmlNode> selectedDropNodesList = new List<XmlNode>();

            // The outer loop runs over the source nodes, so the output follows source order, not
            // selection order. A node is added once for every selected entry equal to its
            // dropNumber, so a number listed twice yields the node twice.
            foreach (var rioDropNode in sourceRioDropNodesList)
            {
                if (rioDropNode?.Attributes != null)
                {
                    var srcDropNumberVal = rioDropNode?.Attributes["dropNumber"]?.Value;

                    foreach (var selectedRioDropNumber in selectedRioDropNumbersList)
                    {
                        // string.Equals with one string argument is an ordinal comparison, so "05"
                        // does not match "5". Nodes whose dropNumber attribute is missing never
                        // match.
                        if (srcDropNumberVal != null && srcDropNumberVal.Equals(selectedRioDropNumber))
                        {
                            selectedDropNodesList.Add(rioDropNode);
                        }
                    }
                }
            }

            return selectedDropNodesList;
        }

        /// <summary>
        /// Create Quantum Eio drop node - Double rack for Rio drop
        /// </summary>
        /// <param name="availableErioDropNumber">Available Erio drop number</param>
        /// <param name="selectedDropNode">Quantum Rack Information from DataModel IOExchange</param>
        /// <param name="busCategory">Bus category either RIO or DIO</param>
        [ExcludeFromCodeCoverage]
        private static void CreateQuantumEioDropNodeDoubleRackForRioDioDrop(int availableErioDropNumber, XmlNode selectedDropNode, BusCategory busCategory)
        {
            // Example: ErioBusNumber 2 and drop 5 give "EIO2_d5_DROP". This name fills placeholder
            // {4} of the drop template.
            string dropDDTName = "EIO" + ErioBusNumber.ToString() +
                       "_d" + availableErioDropNumber.ToString() + "_DROP";

            string quantumRioRackPartNumber = String.Empty;
            string quantumRioSecondRackPartNumber = String.Empty;
            string quantumRioRackCraPosition = string.Empty;
            var quantumRackNodesList1 = new List<XmlNode>();

            var quantumRackNodesList2 = new List<XmlNode>();
            XmlNode quantumEioXmlNode = null;

            // Get Rack-1 details
            XmlNodeList rackQNodeList = selectedDropNode?.SelectNodes("./rackQuantum");
            // Each rack's part number is read from its own partItem. A missing partItem or
            // partNumber leaves an empty string, and string.Format then writes nothing for that
            // placeholder.
            var partItemNode = rackQNodeList?[0]?.SelectSingleNode("./partItem");
            if (partItemNode?.Attributes != null)
            {
                quantumRioRackPartNumber = partItemNode?.Attributes["partNumber"]?.Value;
            }

            // Get Rack-2 details
            if (rackQNodeList != null && (rackQNodeList.Count == 2))
            {
                var partItemNode1 = rackQNodeList[1]?.SelectSingleNode("./partItem");
                if (partItemNode1?.Attributes != null)
                {
                    quantumRioSecondRackPartNumber = partItemNode1?.Attributes["partNumber"]?.Value;
                }
            }
            // get quantum nodes excluding Quantum CRA
            XmlNodeList moduleQNodesOfRack1 = selectedDropNode?.SelectNodes("./rackQuantum");
            // Modules are filtered and copied only when the drop has exactly two racks. With any
            // other count both module lists stay empty, and the new drop holds only what its
            // template provides.
            if (moduleQNodesOfRack1 != null && (moduleQNodesOfRack1.Count == 2))
            {
                XmlNodeList moduleQNodesOfRack1List = moduleQNodesOfRack1[0]?.SelectNodes("./moduleQuantum");
                XmlNodeList moduleQNodesOfRack2List = moduleQNodesOfRack1[1]?.SelectNodes("./moduleQuantum");
                if (moduleQNodesOfRack1List != null && (moduleQNodesOfRack1List.Count > 0))
                {
                    foreach (XmlNode mNode in moduleQNodesOfRack1List)
                    {
                        var partItemNode2 = mNode.SelectSingleNode("./partItem");
                        if (partItemNode2?.Attributes != null)
                        {
                            var modPartNum = partItemNode2?.Attributes["partNumber"]?.Value;
                            // Only the first rack is searched for a 140CRA part. That module is
                            // not copied; its position goes into {3} instead, and if several
                            // match, the last one's position wins. Matching is by substring, so
                            // suffixed part numbers also match.
                            if (modPartNum != null && modPartNum.Contains("140CRA"))
                            {
                                // Get Quantum Cra position
                                var equipinfoNode = mNode.SelectSingleNode("./equipInfo");
                                if (equipinfoNode?.Attributes != null)
                                {
                                    quantumRioRackCraPosition = equipinfoNode?.Attributes["position"]?.Value;
                                }
                            }
                            else
                            {
                                //check for unsupported module here and update the message
                                if (modPartNum != null &&
                                    (modPartNum.Contains("140NRP95400") || modPartNum.Contains("140NRP95401C") || modPartNum.Contains("140EIA92100") ||
                                     modPartNum.Contains("140DCF07700") || modPartNum.Contains("140XCP90000")
                                     || modPartNum.Contains("140MSB10100") || modPartNum.Contains("140MSC10100")))
                                {
                                    // A module whose part number contains any of the listed
                                    // references is not copied to the new drop. It produces one
                                    // message instead, which goes to the DIO or RIO list according
                                    // to busCategory.
                                    string[] topoIdAndPos = null;
                                    string[] rackIdAndType = null;
                                    var equipinfoNode = mNode.SelectSingleNode("./equipInfo");
                                    if (equipinfoNode?.Attributes != null)
                                    {
                                        // Example: topoAddress \2.4\1.5 splits on backslash into
                                        // "", "2.4" and "1.5". The third part gives topoIdAndPos
                                        // ["1", "5"] and the second gives rackIdAndType ["2",
                                        // "4"], so the message receives the part number, "1", "5"
                                        // and "4". An address with fewer than three backslash
                                        // parts throws IndexOutOfRangeException.
                                        topoIdAndPos = equipinfoNode?.Attributes["topoAddress"]?.Value.Split('\\')[2].Split('.');
                                        rackIdAndType = equipinfoNode?.Attributes["topoAddress"]?.Value.Split('\\')[1].Split('.');
                                    }
                                    if (topoIdAndPos == null)
                                    {
                                        // A module whose equipInfo or topoAddress is missing is
                                        // neither reported nor copied, because continue skips the
                                        // add below.
                                        continue;
                                    }
                                    // The resource key and the message list follow the bus
                                    // category of the drop.
                                    var unsupportedMessageOnEioMovedFromRio = ResourceLoader.GetResource(busCategory == BusCategory.DIObus ? "DioToEioDropSelWindowString5" : "RioToEioDropSelWindowString5") as string;
                                    if (unsupportedMessageOnEioMovedFromRio == null)
                                    {
                                        // If the resource string cannot be loaded, the unsupported
                                        // module is also left out of the drop, with no message
                                        // recorded.
                                        continue;
                                    }
                                    var message = string.Format(unsupportedMessageOnEioMovedFromRio, modPartNum, topoIdAndPos[0], topoIdAndPos[1], rackIdAndType[1]);

                                    (busCategory == BusCategory.DIObus ? UnsupportedModuleOnEioMovedFromDio : UnsupportedModuleOnEioMovedFromRio).Add(message);
                                    continue;
                                }
                                // Only modules that pass both checks are kept. A module whose
                                // partItem has no attributes fails the outer test and is also left
                                // out.
                                quantumRackNodesList1.Add(mNode);
                            }
                        }
                    }
                }

                // Rack two is filtered only against the unsupported-part list; no 140CRA check or
                // CRA position lookup is made for its modules.
                if (moduleQNodesOfRack2List != null && (moduleQNodesOfRack2List.Count > 0))
                {
                    foreach (XmlNode mNode in moduleQNodesOfRack2List)
                    {
                        var partItemNode3 = mNode.SelectSingleNode("./partItem");
                        if (partItemNode3?.Attributes != null)
                        {
                            var modPartNum = partItemNode3?.Attributes["partNumber"]?.Value;
                            //check for unsupported module here and update the message
                            if (modPartNum != null &&
                                (modPartNum.Contains("140NRP95400") || modPartNum.Contains("140NRP95401C") || modPartNum.Contains("140EIA92100") ||
                                 modPartNum.Contains("140DCF07700") || modPartNum.Contains("140XCP90000")
                                 || modPartNum.Contains("140MSB10100") || modPartNum.Contains("140MSC10100")))
                            {
                                string[] topoIdAndPos = null;
                                string[] rackIdAndType = null;
                                var equipinfoNode = mNode.SelectSingleNode("./equipInfo");
                                if (equipinfoNode?.Attributes != null)
                                {
                                    topoIdAndPos = equipinfoNode?.Attributes["topoAddress"]?.Value.Split('\\')[2].Split('.');
                                    rackIdAndType = equipinfoNode?.Attributes["topoAddress"]?.Value.Split('\\')[1].Split('.');
                                }

                                if (topoIdAndPos == null)
                                {
                                    continue;
                                }
                                var unsupportedMessageOnEioMoveFromRio = ResourceLoader.GetResource(busCategory == BusCategory.DIObus ? "DioToEioDropSelWindowString5" : "RioToEioDropSelWindowString5") as string;
                                if (unsupportedMessageOnEioMoveFromRio == null)
                                {
                                    continue;
                                }
                                var message = string.Format(unsupportedMessageOnEioMoveFromRio, modPartNum, topoIdAndPos[0], topoIdAndPos[1], rackIdAndType[1]);

                                (busCategory == BusCategory.DIObus ? UnsupportedModuleOnEioMovedFromDio : UnsupportedModuleOnEioMovedFromRio).Add(message);
                                continue;
                            }
                            quantumRackNodesList2.Add(mNode);
                        }
                    }
                }
            }

            //here Instance name like 48 49 for zero and one
            string cra3OneInstanceZero = CraZeroInstanceName;
            string cra3OneInstanceOne = CraOneInstanceName;
            // Two instance strings are derived from the drop number. Below 10, the first stays
            // "48" and the second is 48 plus the drop, so drop 7 gives "48" and "55". From 10 up,
            // each is 48 plus one decimal digit, so drop 23 gives "50" and "51". Drop 0, returned
            // when the pool is empty, gives "48" and "48".
            if (availableErioDropNumber < 10)
            {
                int number = Convert.ToInt32(CraZeroInstanceName, CultureInfo.InvariantCulture);
                number += availableErioDropNumber;
                cra3OneInstanceOne = number.ToString();
            }
            else
            {
                var tensIndex = availableErioDropNumber / 10;
                var onesIndex = availableErioDropNumber % 10;
                cra3OneInstanceZero = (48 + tensIndex).ToString();
                cra3OneInstanceOne = (48 + onesIndex).ToString();
            }

            quantumEioXmlNode = GetDefaultXmlTemplate("QuantumEioDropDefaultDoubleRack.xml");
            if (quantumEioXmlNode != null)
            {
                // Double-rack template placeholders: {0} bus, {1} drop, {2} first rack part, {3}
                // CRA position, {4} DDT name, {5} second rack part, {6} and {7} the instance
                // strings, {8} the drop number plus one.
                quantumEioXmlNode.InnerXml = string.Format(quantumEioXmlNode?.InnerXml, ErioBusNumber, availableErioDropNumber,
                    quantumRioRackPartNumber, quantumRioRackCraPosition, dropDDTName, quantumRioSecondRackPartNumber, cra3OneInstanceZero, cra3OneInstanceOne, (availableErioDropNumber + 1));
            }

            string topoAddress = ErioBusNumber.ToString() + "." + availableErioDropNumber.ToString();
            var rackQNode = quantumEioXmlNode?.SelectNodes("./dropQuantum/rackQuantum");
            // The comment is set on the template before modules are appended and before the XSLT
            // runs, so the stylesheet sees the finished equipInfo.
            UpdateCommentSection(selectedDropNode, busCategory, quantumEioXmlNode);
            if (rackQNode != null)
            {
                // Template racks are addressed by position. If the template has fewer than two
                // rackQuantum nodes, rackQNode[1] is null. The second rack's modules then still
                // get their address rewritten, but they are not appended.
                UpdateModuleTopoAddress(topoAddress, quantumRackNodesList1, rackQNode[0]);
                UpdateModuleTopoAddress(topoAddress, quantumRackNodesList2, rackQNode[1]);
            }
            if (quantumEioXmlNode != null)
            {
                quantumEioXmlNode = QuantumHardwareConfigurationXsltTransform(quantumEioXmlNode);
                // Only the transformed result's first child joins the output list; the
                // untransformed template node is discarded.
                UpdatedEioDropNodeList.Add(quantumEioXmlNode?.ChildNodes[0]);
            }
        }

        /// <summary>
        /// Create Quantum Eio drop node for Rio single rack drop
        /// </summary>
        /// <param name="availableErioDropNumber">availableErioDropNumber</param>
        /// <param name="selectedDropNode">selectedDropNode</param>
        /// <param name="busCategory">Bus category either RIO or DIO</param>
        private static void CreateQuantumEioDropNodeSingleRackForRioDioDrop(int availableErioDropNumber, XmlNode selectedDropNode, BusCategory busCategory)
        {
            string dropDDTName = "EIO" + ErioBusNumber.ToString() +
                           "_d" + availableErioDropNumber.ToString() + "_DROP";

            string quantumRioRackPartNumber = String.Empty;
            string quantumRioRackCraPosition = string.Empty;
            var quantumRackNodesList1 = new List<XmlNode>();
            XmlNode quantumEioXmlNode = null;

            // Get Rack details from Active app
            XmlNodeList rackQNodeList = selectedDropNode?.SelectNodes("./rackQuantum");
            var partItemNode = rackQNodeList?[0]?.SelectSingleNode("./partItem");
            if (partItemNode?.Attributes != null)
            {
                quantumRioRackPartNumber = partItemNode?.Attributes["partNumber"]?.Value;
            }

            // get Module nodes of rack and exclude Quantum Cra
            XmlNodeList moduleNodesList = selectedDropNode?.SelectNodes("./rackQuantum/moduleQuantum");
            // Unlike the double-rack path, modules come from every rackQuantum of the drop through
            // one XPath, so the CRA check and the unsupported-part check both apply to all of
            // them.
            if (moduleNodesList != null && moduleNodesList.Count > 0)
            {
                foreach (XmlNode mNode in moduleNodesList)
                {
                    var partItemNode1 = mNode.SelectSingleNode("./partItem");
                    if (partItemNode1?.Attributes != null)
                    {
                        var modPartNum = partItemNode1?.Attributes["partNumber"]?.Value;
                        if (modPartNum != null && modPartNum.Contains("140CRA"))
                        {
                            // Get Quantum Cra position
                            var equipinfoNode = mNode.SelectSingleNode("./equipInfo");
                            if (equipinfoNode?.Attributes != null)
                            {
                                quantumRioRackCraPosition = equipinfoNode?.Attributes["position"]?.Value;
                            }
                        }
                        else
                        {
                            //check for unsupported module here and update the message
                            if (modPartNum != null &&
                                (modPartNum.Contains("140NRP95400") || modPartNum.Contains("140NRP95401C") || modPartNum.Contains("140EIA92100") ||
                                 modPartNum.Contains("140DCF07700") || modPartNum.Contains("140XCP90000") || modPartNum.Contains("140MSB10100") || modPartNum.Contains("140MSC10100")))
                            {
                                string[] topoIdAndPos = null;
                                string[] rackIdAndType = null;
                                var equipinfoNode = mNode.SelectSingleNode("./equipInfo");
                                if (equipinfoNode?.Attributes != null)
                                {
                                    topoIdAndPos = equipinfoNode?.Attributes["topoAddress"]?.Value.Split('\\')[2].Split('.');
                                    rackIdAndType = equipinfoNode?.Attributes["topoAddress"]?.Value.Split('\\')[1].Split('.');
                                }
                                if (topoIdAndPos == null)
                                {
                                    continue;
                                }
                                // The message logic here is the same as in the double-rack
                                // builder, written as an explicit branch: the DIO resource and
                                // list for BusCategory.DIObus, and the RIO ones for any other
                                // value.
                                if (busCategory == BusCategory.DIObus)
                                {
                                    var unsupportedMessageOnEioMoveFromDio = ResourceLoader.GetResource("DioToEioDropSelWindowString5") as string;
                                    if (unsupportedMessageOnEioMoveFromDio == null)
                                    {
                                        continue;
                                    }
                                    var message = string.Format(unsupportedMessageOnEioMoveFromDio, modPartNum, topoIdAndPos[0], topoIdAndPos[1], rackIdAndType[1]);

                                    UnsupportedModuleOnEioMovedFromDio.Add(message);
                                }
                                else
                                {
                                    var unsupportedMessageOnEioMoveFromRio = ResourceLoader.GetResource("RioToEioDropSelWindowString5") as string;
                                    if (unsupportedMessageOnEioMoveFromRio == null)
                                    {
                                        continue;
                                    }
                                    var message = string.Format(unsupportedMessageOnEioMoveFromRio, modPartNum, topoIdAndPos[0], topoIdAndPos[1], rackIdAndType[1]);

                                    UnsupportedModuleOnEioMovedFromRio.Add(message);
                                }
                                continue;
                            }
                            quantumRackNodesList1.Add(mNode);
                        }
                    }
                }

            }
            //here Instance name like 48 49 for zero and one
            string cra3OneInstanceZero = CraZeroInstanceName;
            string cra3OneInstanceOne = CraOneInstanceName;
            if (availableErioDropNumber < 10)
            {
                int number = Convert.ToInt32(CraZeroInstanceName, CultureInfo.InvariantCulture);
                number += availableErioDropNumber;
                cra3OneInstanceOne = number.ToString();
            }
            else
            {
                var tensIndex = availableErioDropNumber / 10;
                var onesIndex = availableErioDropNumber % 10;
                cra3OneInstanceZero = (48 + tensIndex).ToString();
                cra3OneInstanceOne = (48 + onesIndex).ToString();
            }

            quantumEioXmlNode = GetDefaultXmlTemplate("QuantumEioDropDefault.xml");
            // Single-rack template placeholders: {0} bus, {1} drop, {2} rack part, {3} CRA
            // position, {4} DDT name, {5} and {6} the instance strings, {7} the drop number plus
            // one.
            quantumEioXmlNode.InnerXml = string.Format(quantumEioXmlNode.InnerXml, ErioBusNumber, availableErioDropNumber,
                quantumRioRackPartNumber, quantumRioRackCraPosition, dropDDTName, cra3OneInstanceZero, cra3OneInstanceOne, (availableErioDropNumber + 1));

            string topoAddress = ErioBusNumber.ToString() + "." + availableErioDropNumber.ToString();
            // SelectSingleNode returns the first rackQuantum in the template, and every kept
            // module is appended to it.
            var rackQNode = quantumEioXmlNode?.SelectSingleNode("./dropQuantum/rackQuantum");
            UpdateCommentSection(selectedDropNode, busCategory, quantumEioXmlNode);
            UpdateModuleTopoAddress(topoAddress, quantumRackNodesList1, rackQNode);
            quantumEioXmlNode = QuantumHardwareConfigurationXsltTransform(quantumEioXmlNode);
            UpdatedEioDropNodeList.Add(quantumEioXmlNode.ChildNodes[0]);
        }

        /// <summary>
        /// Update Comment section in Quantum EIO drop
        /// </summary>
        /// <param name="selectedDropNode"></param>
        /// <param name="busCategory"></param>
        /// <param name="quantumEioDropDefaultNode"></param>
        private static void UpdateCommentSection(XmlNode selectedDropNode, BusCategory busCategory, XmlNode quantumEioDropDefaultNode)
        {
            string position = string.Empty;
            string theCurrentComment = string.Empty;
            string topoAddress = string.Empty;
            // Position, comment and topoAddress are read from the source drop's own equipInfo. All
            // three stay empty strings when that element is missing.
            XmlAttributeCollection equipAttributes = selectedDropNode?.SelectSingleNode("./equipInfo")?.Attributes;
            if (equipAttributes != null)
            {
                position = equipAttributes?["position"]?.Value;
                theCurrentComment = equipAttributes?["comment"]?.Value;
                topoAddress = equipAttributes?["topoAddress"]?.Value;
            }

            string theNewComment;
            if (busCategory == BusCategory.DIObus)
            {
                // Example: topoAddress \3.2\ split on '.' gives "\3" as its first part. The
                // backslash becomes a space and Trim leaves "3".
                string quantumDioBusNumber = topoAddress?.Split('.')[0]?.Replace('\\', ' ').Trim();
                // With an existing comment "Pump" and position "2", the result is "Pump , Formerly
                // Quantum DIO 3, drop 2". Without an existing comment the bus number is left out:
                // "Formerly Quantum DIO, drop 2".
                theNewComment = (!string.IsNullOrEmpty(theCurrentComment)) ? (theCurrentComment + " , Formerly Quantum DIO " + quantumDioBusNumber + ", drop " + position) : ("Formerly Quantum DIO, drop " + position);
            }
            else
            {
                theNewComment = (!string.IsNullOrEmpty(theCurrentComment)) ? (theCurrentComment + " , Formerly Quantum RIO, drop " + position) : ("Formerly Quantum RIO, drop " + position);
            }

            var theEquipNode = quantumEioDropDefaultNode.SelectSingleNode("./dropQuantum/equipInfo");
            // The attribute is created in the target's document and set with SetNamedItem. This
            // replaces any comment attribute the template already has instead of adding a second
            // one.
            var theNewAttribute = theEquipNode?.OwnerDocument?.CreateAttribute("comment");

            if (theNewAttribute != null)
            {
                theNewAttribute.Value = theNewComment;
                theEquipNode?.Attributes?.SetNamedItem(theNewAttribute);
            }
        }

        /// <summary>
        /// Create request zip file for Move Eio Bus
        /// </summary>
        /// <param name="newErioBusNumber"></param>
        public static void CreateRequestZipFileForMoveEioBus(string newErioBusNumber)
        {
            //1: change the topological address in actionListFileMove.xhw
            // create  actionListFileMove.xhw file
            var actionsListFilePath = Constants.Constants.ActionsListFileMoveEioBusPath;
            XmlNode actionListMoveXmlNode = GetDefaultXmlTemplate("actionsListFile_MoveEIO.xml");

            // {0} of the move template receives newErioBusNumber exactly as passed; the text is
            // neither parsed nor range-checked here.
            actionListMoveXmlNode.InnerXml = string.Format(actionListMoveXmlNode.InnerXml, newErioBusNumber);
            var actionsListFileName = "actionsListFile.xml";

            //Create actions list file
            Helper.CreateFileFromSourceData(actionsListFilePath, actionsListFileName, actionListMoveXmlNode);
            // 2 :Actions List File creation completed

            // 3 :Finally create request.ZIP file containing both Action Lists and Response file
            var requestFileDir = Constants.Constants.RequestFileMoveEioBusPath;

            var requestFileNameFullPath = System.IO.Path.Combine(requestFileDir, "request");
            var responseFileFullPath = System.IO.Path.Combine(requestFileDir, "request.zip");

            // Create "request.zip" file under "Request File path\".
            if (File.Exists(responseFileFullPath))
            {
                File.Delete(responseFileFullPath);
            }
            // Unlike the EIO and RIO paths, no .zhw archive is built here. Only the request folder
            // is zipped, after any old request.zip has been deleted.
            ZipFile.CreateFromDirectory(requestFileNameFullPath, responseFileFullPath); 
        }
        
        /// <summary>
        /// Update Quantum Eio drop nodes for Local Quantum Io modules
        /// </summary>
        /// <param name="isRioBusPresent"></param>
        private static void CreateQuantumEioDropNodeForLocalIoModules(bool isRioBusPresent)
        {
            // The number is stored in the shared field rather than a local variable because the
            // RIO local-IO action-list templates later read FirstEioDropNumberForQerioOrQsa. An
            // empty pool stores 0.
            FirstEioDropNumberForQerioOrQsa = FindAvailableErioDropNumber();

            string dropDDTName = "EIO" + ErioBusNumber.ToString() +
                        "_d" + FirstEioDropNumberForQerioOrQsa.ToString() + "_DROP";

            // TwoRacksPresentInQuatumLocalDrop chooses the template.
            // IOModulesListPresentInQuatumLocalRack1, and Rack2 for two racks, must already hold
            // the local rack's module nodes.
            if (TwoRacksPresentInQuatumLocalDrop)
            {
                CreateQuantumEioDropNodeDoubleRackForLocal(dropDDTName, isRioBusPresent, FirstEioDropNumberForQerioOrQsa);
            }
            else
            {
                CreateQuantumEioDropNodeSingleRackForLocal(dropDDTName, isRioBusPresent, FirstEioDropNumberForQerioOrQsa);
            }
        }

        /// <summary>
        /// Create Quantum Eio drop node from template - Double rack for Local Quantum Io modules
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static void CreateQuantumEioDropNodeDoubleRackForLocal(string dropDDTName, bool isRioBusPresent, int firstEioDropNumberForQErioOrQsa)
        {
            XmlNode quantumEioXmlNode = null;

            //here Instance name like 48 49 for zero and one
            string cra3OneInstanceZero = CraZeroInstanceName;
            string cra3OneInstanceOne = CraOneInstanceName;
            // The instance strings are derived from the local drop number the same way as in the
            // RIO and DIO builders. For example, drop 4 gives "48" and "52".
            if (firstEioDropNumberForQErioOrQsa < 10)
            {
                int number = Convert.ToInt32(CraZeroInstanceName, CultureInfo.InvariantCulture);
                number += firstEioDropNumberForQErioOrQsa;
                cra3OneInstanceOne = number.ToString();
            }
            else
            {
                var tensIndex = firstEioDropNumberForQErioOrQsa / 10;
                var onesIndex = firstEioDropNumberForQErioOrQsa % 10;
                cra3OneInstanceZero = (48 + tensIndex).ToString();
                cra3OneInstanceOne = (48 + onesIndex).ToString();
            }

            if (isRioBusPresent)
            {
                quantumEioXmlNode = GetDefaultXmlTemplate("QuantumQSAEioDropDefaultDoubleRack.xml");
                // With isRioBusPresent, the QSA template takes an extra {6} for
                // QCrpPositionOnLocalRack, which moves the instance strings to {7} and {8} and
                // drop plus one to {9}. The other template keeps the RIO/DIO double-rack layout,
                // with the local rack number in {2} and the CPU position in {3}.
                quantumEioXmlNode.InnerXml = string.Format(quantumEioXmlNode.InnerXml, ErioBusNumber, firstEioDropNumberForQErioOrQsa,
                    QLocalRackNumber, QCpuPositionOnLocalRack, dropDDTName, QLocalSecondRackNumber, QCrpPositionOnLocalRack, cra3OneInstanceZero, cra3OneInstanceOne, (firstEioDropNumberForQErioOrQsa + 1));

            }
            else
            {
                quantumEioXmlNode = GetDefaultXmlTemplate("QuantumEioDropDefaultDoubleRack.xml");
                quantumEioXmlNode.InnerXml = string.Format(quantumEioXmlNode.InnerXml, ErioBusNumber, firstEioDropNumberForQErioOrQsa,
                    QLocalRackNumber, QCpuPositionOnLocalRack, dropDDTName, QLocalSecondRackNumber, cra3OneInstanceZero, cra3OneInstanceOne, (firstEioDropNumberForQErioOrQsa + 1));
            }

            string topoAddress = ErioBusNumber.ToString() + "." + firstEioDropNumberForQErioOrQsa.ToString();
            var rackQNode = quantumEioXmlNode?.SelectNodes("./dropQuantum/rackQuantum");

            if (quantumEioXmlNode != null)
            {
                // Local drops always get the fixed "Formerly Quantum Local drop" comment, which
                // replaces any comment the template carries.
                UpdateCommentSectionLocal(quantumEioXmlNode);
            }

            if (rackQNode != null)
            {
                // The static local-rack module lists are rewritten in place and then copied into
                // the new racks. After this call, their topoAddress attributes hold the new EIO
                // address.
                UpdateModuleTopoAddress(topoAddress, IOModulesListPresentInQuatumLocalRack1, rackQNode[0]);
                UpdateModuleTopoAddress(topoAddress, IOModulesListPresentInQuatumLocalRack2, rackQNode[1]);
            }

            if (quantumEioXmlNode != null)
            {
                quantumEioXmlNode = QuantumHardwareConfigurationXsltTransform(quantumEioXmlNode);
                UpdatedEioDropNodeList.Add(quantumEioXmlNode?.ChildNodes[0]);
            }
            // The clone is taken from the transformed node, so the second drop starts as an exact
            // copy of the drop just added, including every change the XSLT made.
            if(IsHsbyQuatumCpu == true) 
                if (quantumEioXmlNode != null) 
                    CreateSecondDropForHsby(quantumEioXmlNode);
        }

        private static void UpdateCommentSectionLocal(XmlNode quantumEioDropDefaultNode)
        {
            string theNewComment = "Formerly Quantum Local drop";

            var theEquipNode = quantumEioDropDefaultNode.SelectSingleNode("./dropQuantum/equipInfo");
            var theNewAttribute = theEquipNode?.OwnerDocument?.CreateAttribute("comment");

            if (theNewAttribute != null)
            {
                theNewAttribute.Value = theNewComment;
                theEquipNode?.Attributes?.SetNamedItem(theNewAttribute);
            }
        }

        /// <summary>
        /// Create Second Drop For Hsby
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static void CreateSecondDropForHsby(XmlNode quantumEioDropDefaultNode)
        {
            XmlNode quantumEioXmlNode = null;
            // Clone copies the whole subtree into the same owner document as an unattached node,
            // so the edits below leave the first drop as it is.
            quantumEioXmlNode = quantumEioDropDefaultNode.ChildNodes[0].Clone();
            // Takes the next number from the pool. With pool [5, 6] before the first drop took 5,
            // the second drop becomes 6; an empty pool gives 0.
            SecondEioDropNumberForQErioOrQsa = FindAvailableErioDropNumber();
            if (quantumEioXmlNode.Attributes != null)
            {
                // Dropnum   
                quantumEioXmlNode.Attributes["dropNumber"].Value = SecondEioDropNumberForQErioOrQsa.ToString();
            }

            string dropDDTName = "EIO" + ErioBusNumber.ToString() +
                        "_d" + SecondEioDropNumberForQErioOrQsa.ToString() + "_DROP";

            //Eio device ref
            var deviceDDTtNodeList = quantumEioXmlNode.SelectSingleNode("./deviceDDT");
            // implInstName is renamed to the second drop's DDT name; for example, bus 2 and drop 6
            // give "EIO2_d6_DROP". The dropNumber and implInstName indexers assume those
            // attributes exist.
            if (deviceDDTtNodeList?.Attributes != null)
            {
                deviceDDTtNodeList.Attributes["implInstName"].Value = dropDDTName; 
            }

            // CRA 906X0

            var paramKwNodeList = quantumEioXmlNode.SelectSingleNode("./paramKW");
            string cra3OneInstanceZero = CraZeroInstanceName;
            // Both strings start from "48", and the branch below always overwrites the second. The
            // result matches the other builders: drop 6 gives "48" and "54", and drop 12 gives
            // "49" and "50".
            string cra3OneInstanceOne = CraZeroInstanceName;   
            
            // evalDropNum holds the same value as SecondEioDropNumberForQErioOrQsa after a round
            // trip through text.
            int evalDropNum = int.Parse(SecondEioDropNumberForQErioOrQsa.ToString(), CultureInfo.InvariantCulture);
            
            if (evalDropNum < 10)
            {
                cra3OneInstanceOne = (48 + evalDropNum).ToString();
            }
            else
            {
                var tensIndex = evalDropNum / 10;
                var onesIndex = evalDropNum % 10;
                cra3OneInstanceZero = (48 + tensIndex).ToString();
                cra3OneInstanceOne = (48 + onesIndex).ToString();
            }
            
            if (paramKwNodeList != null)
            {
                // NetLan  last tx and last rx we are setting drop Num for all three drops 
                XmlAttributeCollection xmltNetLan = (paramKwNodeList.ChildNodes[2].Attributes);
                if (xmltNetLan != null) xmltNetLan[0].Value = evalDropNum.ToString();
                xmltNetLan = (paramKwNodeList.ChildNodes[14].Attributes);
                if (xmltNetLan != null) xmltNetLan[0].Value = evalDropNum.ToString();
                xmltNetLan = (paramKwNodeList.ChildNodes[32].Attributes);
                if (xmltNetLan != null) xmltNetLan[0].Value = cra3OneInstanceZero;
                xmltNetLan = (paramKwNodeList.ChildNodes[34].Attributes);
                if (xmltNetLan != null) xmltNetLan[0].Value = cra3OneInstanceOne;
            }

            
            //Equipinfo topo adress
            string topoAddress = ErioBusNumber.ToString() + "." + SecondEioDropNumberForQErioOrQsa.ToString();
            // The descendant search .//equipInfo rewrites every equipInfo in the clone, at drop,
            // rack and module level, and keeps each address's third backslash segment. For drop 6
            // on bus 2, \2.5\1.3 becomes \2.6\1.3 and \2.5\ becomes \2.6\. An address without two
            // backslashes throws IndexOutOfRangeException.
            var equipInfoNodesList = quantumEioXmlNode.SelectNodes(".//equipInfo");
            if (equipInfoNodesList != null)
            {
                foreach (XmlNode equipInfoNode in equipInfoNodesList)
                {
                    if (equipInfoNode?.Attributes != null)
                    {
                        string oldTopoAddress = equipInfoNode?.Attributes["topoAddress"]?.Value;
                        if (oldTopoAddress != null)
                        {
                            string[] topoAddressParts = oldTopoAddress.Split('\\');
                            string rewrittenTopoAddress = @"\" + topoAddress + @"\" + topoAddressParts[2];
                            equipInfoNode.Attributes["topoAddress"].Value = rewrittenTopoAddress;
                        }
                    }
                }
                // The first equipInfo in document order gets a position equal to the new drop
                // number.
                var equipInfoAttr = equipInfoNodesList[0].Attributes;
                if (equipInfoAttr != null) equipInfoAttr["position"].Value = SecondEioDropNumberForQErioOrQsa.ToString();
            }

            // Unlike the first drop, the clone is added directly, without another XSLT pass.
            UpdatedEioDropNodeList.Add(quantumEioXmlNode);
        }

        /// <summary>
        /// Update TOPO address of selected Drop
        /// </summary>
        /// <param name="newTopoAddress">Topological address</param>
        /// <param name="iOModulesListPresentInQuatumLocalRack">Quantum modules list</param>
        /// <param name="rackQuantumNode">Rack Node</param>
        private static void UpdateModuleTopoAddress(string newTopoAddress, List<XmlNode> iOModulesListPresentInQuatumLocalRack, XmlNode rackQuantumNode)
        {
            // The module nodes are edited in place and then deep-imported into the rack's
            // document, so the nodes in the list keep the rewritten address as well.
            foreach (XmlNode node in iOModulesListPresentInQuatumLocalRack)
            {
                //update the topological address
                var equipInfoNode = node.SelectSingleNode("equipInfo");
                if (equipInfoNode?.Attributes != null)
                {
                    string oldTopoAdress = equipInfoNode?.Attributes["topoAddress"]?.Value;
                    if (oldTopoAdress != null)
                    {
                        string[] topoAddressParts = oldTopoAdress.Split('\\');
                        if (topoAddressParts != null)
                        {
                            // Example: \1.3\2.4 with newTopoAddress "2.5" becomes \2.5\2.4. An
                            // address with fewer than two backslashes has no index 2 and throws
                            // IndexOutOfRangeException.
                            string rewrittenTopoAddress = @"\" + newTopoAddress + @"\" + topoAddressParts[2];
                            equipInfoNode.Attributes["topoAddress"].Value = rewrittenTopoAddress;
                        }
                    }
                }

                //Assign eio new module nodes to eio rack
                if (rackQuantumNode?.OwnerDocument != null)
                {
                    // When rackQuantumNode is null, the address is still rewritten but nothing is
                    // appended.
                    XmlNode ioModuleNode = rackQuantumNode.OwnerDocument.ImportNode(node, true);
                    rackQuantumNode.AppendChild(ioModuleNode);
                }
            }
        }

        /// <summary>
        /// Create Quantum Eio drop node - Single rack for Local Quantum Io modules
        /// </summary>
        private static void CreateQuantumEioDropNodeSingleRackForLocal(string dropDDTName, bool isRioBusPresent, int firstEioDropNumberForQerioOrQsa)
        {
            XmlNode quantumEioXmlNode = null;

            //here Instance name like 48 49 for zero and one
            string cra3OneInstanceZero = CraZeroInstanceName;
            string cra3OneInstanceOne = CraOneInstanceName;
            if (firstEioDropNumberForQerioOrQsa < 10)
            {
                int number = Convert.ToInt32(CraZeroInstanceName, CultureInfo.InvariantCulture);
                number += firstEioDropNumberForQerioOrQsa;
                cra3OneInstanceOne = number.ToString();
            }
            else
            {
                var tensIndex = firstEioDropNumberForQerioOrQsa / 10;
                var onesIndex = firstEioDropNumberForQerioOrQsa % 10;
                cra3OneInstanceZero = (48 + tensIndex).ToString();
                cra3OneInstanceOne = (48 + onesIndex).ToString();
            }

            if (isRioBusPresent)
            {
                quantumEioXmlNode = GetDefaultXmlTemplate("QuantumQSAEioDropDefault.xml");
                // QSA single-rack template placeholders: {0} bus, {1} drop, {2} local rack number,
                // {3} CPU position, {4} DDT name, {5} CRP position, {6} and {7} the instance
                // strings, {8} drop plus one. The other template has no CRP slot, so its instance
                // strings are {5} and {6} and drop plus one is {7}.
                quantumEioXmlNode.InnerXml = string.Format(quantumEioXmlNode.InnerXml, ErioBusNumber, firstEioDropNumberForQerioOrQsa,
                    QLocalRackNumber, QCpuPositionOnLocalRack, dropDDTName, QCrpPositionOnLocalRack, cra3OneInstanceZero, cra3OneInstanceOne, (firstEioDropNumberForQerioOrQsa + 1));
            }
            else
            {
                quantumEioXmlNode = GetDefaultXmlTemplate("QuantumEioDropDefault.xml");
                quantumEioXmlNode.InnerXml = string.Format(quantumEioXmlNode.InnerXml, ErioBusNumber, firstEioDropNumberForQerioOrQsa,
                    QLocalRackNumber, QCpuPositionOnLocalRack, dropDDTName, cra3OneInstanceZero, cra3OneInstanceOne, (firstEioDropNumberForQerioOrQsa + 1));
            }

            string topoAddress = ErioBusNumber.ToString() + "." + firstEioDropNumberForQerioOrQsa.ToString();
            var rackQNode = quantumEioXmlNode?.SelectSingleNode("./dropQuantum/rackQuantum");

            if (quantumEioXmlNode != null)
            {
                UpdateCommentSectionLocal(quantumEioXmlNode);
                // Only IOModulesListPresentInQuatumLocalRack1 is used here; the second list is
                // read only by the double-rack builder.
                UpdateModuleTopoAddress(topoAddress, IOModulesListPresentInQuatumLocalRack1, rackQNode);
                quantumEioXmlNode = QuantumHardwareConfigurationXsltTransform(quantumEioXmlNode);
                UpdatedEioDropNodeList.Add(quantumEioXmlNode.ChildNodes[0]);

                // The second drop is cloned from the transformed node. Its number is taken from
                // the pool after the first drop's number.
                if (IsHsbyQuatumCpu == true)
                    CreateSecondDropForHsby(quantumEioXmlNode);
            }
        }

        /// <summary>
        /// Get X80 Rack IO Exchange File Data from received app file
        /// </summary>
        private static void GetX80RackIOExchangeFileData(XmlDocument xmlSelectedAppDocument)
        {           
            var expression = @"//busQuantum[@busType='ERIO bus']/dropATS";
            var micro = "MicroBasicDropforEthernet";
            // Without isM580Flag, dropATS nodes under the ERIO busQuantum are read. With it, those
            // under the BusRIODIO busATS are read, and a different marker string decides the
            // split.
            if (isM580Flag)
            {
                expression = @"//busATS[@name='BusRIODIO']/dropATS";
                micro = "M580DropforEthernet";
            }
            XmlNodeList eioDropNodes = xmlSelectedAppDocument.SelectNodes(expression);
            List<XmlNode> bmxDropList = new List<XmlNode>();
            List<XmlNode> bmeDropList = new List<XmlNode>();
            if (eioDropNodes != null)
                foreach (XmlNode node in eioDropNodes)
                {
                    // Classification is a substring test on the whole serialized drop, so the
                    // marker appearing anywhere inside it, even in a nested module's attribute,
                    // puts the drop in the first group.
                    if (node.InnerXml.Contains(micro))
                    {
                        bmxDropList.Add(node);
                    }
                    else
                    {
                        bmeDropList.Add(node);
                    }
                }

            // The first group is appended to the output before the second, and both come before
            // any dropQuantum drop, which fixes their order in the IOExchange file.
            HandleBmxDropList(bmxDropList);
            HandleBmeDropList(bmeDropList);
        }

        /// <summary>
        /// Handle Bmx Drop List
        /// </summary>
        /// <param name="bmxDropList">bmx drop list</param>
        private static void HandleBmxDropList(List<XmlNode> bmxDropList)
        {
            foreach (XmlNode bmxNode in bmxDropList)
            {
                // Each drop is replaced by its transformed copy, so the removals below act on that
                // copy and the application document is not changed.
                XmlNode node = bmxNode;

                // Apply XSLT to all the bmx drops
                node = QuantumHardwareConfigurationXsltTransform(node);

                // removing guidKey name from deviceDDT Node
                var removeGuidKeyNodes = node.SelectNodes("./rackATS/moduleATS/deviceDDT");
                // Only deviceDDT elements under rackATS/moduleATS lose guidKey; the drop-level
                // deviceDDT is removed as a whole further down.
                if (removeGuidKeyNodes != null)
                {
                    foreach (var Node in removeGuidKeyNodes)
                    {
                        ((XmlNode)Node)?.Attributes?.RemoveNamedItem("guidKey");
                    }
                }
                // get the paramKW node of the drop
                var paramKWNode = node.SelectSingleNode("./paramKW");

                // get the paramKW node of Cra
                var paramKWNodeofCra = node.SelectNodes("./paramKW")?[0];

                //Removing paramKW for Cra
                if (paramKWNodeofCra != null) { node.SelectNodes("./paramKW")?[0].ParentNode?.RemoveChild(paramKWNodeofCra); }

                // get the device DDT node of Cra
                var deviceNode = node.SelectNodes("./deviceDDT")?[0];

                // Removing DeviceDDT for Cra                         
                if (deviceNode != null) { node.SelectNodes("./deviceDDT")?[0].ParentNode?.RemoveChild(deviceNode); }

                // With isM580Flag, the drop is always kept, and only its first matching CRA module
                // has its paramKW entries set to zero.
                if (isM580Flag)
                {
                    // Set all CRAs paramkw to zeros, M580 SYSTEM PLATFORM DIO RACK FORMERLY M340 CRA VALUES SHOULD IS ALREADY ZERO
                    UpdatedEioDropNodeList.Add(UpdateCraParamKWInDropNodeList(node));
                    continue;
                }
                // paramKWNode was read before the first paramKW was removed, so it refers to that
                // now-detached node and serves as the mapping source in UpdateCraInDropNodeList.
                // Without isM580Flag, a drop that had no paramKW is left out of the output.
                if (paramKWNode == null) continue;
                
                // CPF Hand
                UpdatedEioDropNodeList.Add(UpdateCraInDropNodeList(node, paramKWNode));
            }
        }

        /// <summary>
        /// Update Cra ParamKW In Drop Node List
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode UpdateCraParamKWInDropNodeList(XmlNode node)
        {
            // Only the first part found in this order is zeroed: BMECRA31210.2, then
            // BMXCRA31200.2, BMXCRA31210.2, BMXCRA31210.3.1. The partItem's parent is the module
            // passed on. A drop with none of these parts is returned unchanged.
            XmlNode bmECraParamKWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMECRA31210.2']");
            if (bmECraParamKWNode != null)
            {
                UpdateZeroInParamKwNode(((bmECraParamKWNode.ParentNode)));

            }
            else
            {
                XmlNode bmxCra312002NodeParamKWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMXCRA31200.2']");
                if (bmxCra312002NodeParamKWNode != null)
                {
                    UpdateZeroInParamKwNode(((bmxCra312002NodeParamKWNode.ParentNode)));
                }
                else
                {
                    XmlNode bmxCra312102NodeParamKWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMXCRA31210.2']");
                    if (bmxCra312102NodeParamKWNode != null)
                    {
                        UpdateZeroInParamKwNode(((bmxCra312102NodeParamKWNode.ParentNode)));

                    }
                    else
                    {
                        XmlNode bmxCra3121021NodeParamKWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMXCRA31210.3.1']");
                        if (bmxCra3121021NodeParamKWNode != null)
                        {
                            UpdateZeroInParamKwNode(((bmxCra3121021NodeParamKWNode.ParentNode)));

                        }
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Update Cra In DropNodeList contains Cra whose bytes are taken from another Cra node
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode UpdateCraInDropNodeList(XmlNode node, XmlNode tConfM340Node)
        {
            // paramKPW is looked up once per drop, as the first configModule/paramKPW under any
            // moduleATS in document order. Every CRA variant below maps from this node and from
            // tConfM340Node, the drop's detached paramKW.
            XmlNode paramKPWNode = node.SelectSingleNode("./rackATS/moduleATS/configModule/paramKPW");

            XmlNode bmECraParamKPWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMECRA31210.2']");
            XmlNode bmxCra312002NodeParamKPWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMXCRA31200.2']");
            XmlNode bmxCra312102NodeParamKPWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMXCRA31210.2']");
            XmlNode bmxCra3121021NodeParamKPWNode = node.SelectSingleNode("./rackATS/moduleATS/partItem[@partNumber='BMXCRA31210.3.1']");

            XmlNode bMxcra312002ParamKpw = null;

            // The four variant checks are independent ifs, not else-ifs, so a drop holding several
            // of these CRA parts has each one patched.
            if (bmECraParamKPWNode != null)// BMECAR
            {
                // The module (the partItem's parent) first has the first attribute of every
                // configModule/paramKW entry set to "0".
                UpdateZeroInParamKwNode(((bmECraParamKPWNode.ParentNode)));

                // Set paramKPW bytes to FF
                XmlNode temp = bmECraParamKPWNode.SelectSingleNode("./configModule/paramKPW");

                if (temp != null)
                {
                    XmlAttributeCollection poShortIncompat = (temp.ChildNodes[393].Attributes);
                    if (poShortIncompat != null) poShortIncompat[0].Value = "255";

                    XmlAttributeCollection referenceChangedFlag = (temp.ChildNodes[394].Attributes);
                    if (referenceChangedFlag != null) referenceChangedFlag[0].Value = "255";

                    XmlAttributeCollection btPrtMdbActive = (temp.ChildNodes[395].Attributes);
                    if (btPrtMdbActive != null) btPrtMdbActive[0].Value = "255";

                    XmlAttributeCollection adr = (temp.ChildNodes[396].Attributes);
                    if (adr != null) adr[0].Value = "255";
                }
            }

            // Each BMX variant follows the same order: append the blank GUID template to
            // configModule, fill a freshly read paramKPW template, add the deviceDDT, then copy
            // the filled template's children into the module's paramKPW.
            if (bmxCra312002NodeParamKPWNode != null) 
            {
                AddParamKwBlankGuidNode(bmxCra312002NodeParamKPWNode.ParentNode);

                // Adding PARAMKPW_BMXCRA3120_2.xml file data in the paramKPW
                XmlNode bMxcra312002ParamKpwDemo = GetDefaultXmlTemplate("PARAMKPW_BMXCRA3120_2.xml");
                // Mapping runs only when the drop has a paramKPW source. The template node passed
                // in is edited and then returned.
                if (paramKPWNode != null)
                {
                    bMxcra312002ParamKpw = MapCRAParamKpwBytes(tConfM340Node, paramKPWNode, bMxcra312002ParamKpwDemo);
                }
                // Adding ECRA31200 deviceDDT node for CRA
                AddDeviceDdtNodeForCra(bmxCra312002NodeParamKPWNode.ParentNode, "ECRA31200");
                // bMxcra312002ParamKpw carries over between the three variant blocks. Because
                // paramKPWNode is the same for all of them, it is either set in every block that
                // runs or in none.
                if (bMxcra312002ParamKpw != null)
                {
                    var craNode1 = bmxCra312002NodeParamKPWNode.ParentNode?.SelectSingleNode("./configModule/paramKPW");
                    // Only InnerXml is replaced, so the existing paramKPW element and its
                    // attributes stay, while its children become those of the mapped template.
                    if (craNode1 != null) craNode1.InnerXml = bMxcra312002ParamKpw.InnerXml;
                }
            }

            if (bmxCra312102NodeParamKPWNode != null) 
            {
                AddParamKwBlankGuidNode(bmxCra312102NodeParamKPWNode.ParentNode);

                // Adding PARAMKPW_BMXCRA31210_2.xml file data in the paramKPW
                XmlNode bmxCra312102ParamKpwDemo = GetDefaultXmlTemplate("PARAMKPW_BMXCRA31210_2.xml");

                if (paramKPWNode != null)
                {
                    bMxcra312002ParamKpw = MapCRAParamKpwBytes(tConfM340Node, paramKPWNode, bmxCra312102ParamKpwDemo);
                }

                // Adding ECRA31210 deviceDDT node for CRA
                AddDeviceDdtNodeForCra(bmxCra312102NodeParamKPWNode.ParentNode, "ECRA31210");
                if (bMxcra312002ParamKpw != null)
                {
                    var craNode = bmxCra312102NodeParamKPWNode.ParentNode?.SelectSingleNode("./configModule/paramKPW");
                    if (craNode != null) craNode.InnerXml = bMxcra312002ParamKpw.InnerXml;
                }
            }

            // This variant also has its partItem version set to "01.00"; the indexer assumes the
            // version attribute exists.
            if (bmxCra3121021NodeParamKPWNode != null)
            {
                //Update Versions 
                if(bmxCra3121021NodeParamKPWNode.Attributes != null) bmxCra3121021NodeParamKPWNode.Attributes["version"].Value = "01.00";
                
                // Add Dummy tags
                AddParamKwBlankGuidNode(bmxCra3121021NodeParamKPWNode.ParentNode);

                // Adding PARAMKPW_BMXCRA31210_3_1.xml file data in the paramKPW
                XmlNode bmxCra3121021ParamKpwDemo = GetDefaultXmlTemplate("PARAMKPW_BMXCRA31210_3_1.xml");

                if (paramKPWNode != null)
                {
                    bMxcra312002ParamKpw = MapCRAParamKpwBytes(tConfM340Node, paramKPWNode, bmxCra3121021ParamKpwDemo);
                }

                // Adding ECRA31210 deviceDDT node for CRA
                AddDeviceDdtNodeForCra(bmxCra3121021NodeParamKPWNode.ParentNode, "ECRA31210");
                
                if (bMxcra312002ParamKpw != null)
                {
                    var craNode = bmxCra3121021NodeParamKPWNode.ParentNode?.SelectSingleNode("./configModule/paramKPW");
                    if (craNode != null) craNode.InnerXml = bMxcra312002ParamKpw.InnerXml;
                }
            }

            return node;
        }

        /// <summary>
        /// Add Device Ddt Node in each CRA in actionQuantum and target node (X80 eio drop)
        /// </summary>
        private static void AddDeviceDdtNodeForCra(XmlNode node, string craName)
        {
            string deviceDdtName = string.Empty;
            var equipInfoNode = node.SelectSingleNode("./equipInfo");
            if (equipInfoNode?.Attributes != null)
            {
                string topoAddress = equipInfoNode?.Attributes["topoAddress"]?.Value;
                if (topoAddress != null)
                {
                    // Example: \2.5\1.3 splits on backslash and dot into "", "2", "5", "1", "3",
                    // which gives "EIO2_d5_r1_s3_ECRA31200". An address with fewer than four
                    // separators throws IndexOutOfRangeException.
                    string[] tempString = topoAddress.Split('\\', '.');
                    deviceDdtName = "EIO" + tempString[1] +
                                    "_d" + tempString[2] +
                                    "_r" + tempString[3] +
                                    "_s" + tempString[4] +
                                    "_" + craName;

                    List<string> newDddtInformation = new List<string>
                    {
                        deviceDdtName,
                        tempString[2]  //put the eio drop number
                    };
                    // Each CRA patched adds one [name, drop number] pair, for example
                    // ["EIO2_d5_r1_s3_ECRA31200", "5"]. The list is static and not cleared
                    // anywhere in this class, so entries accumulate across runs.
                    NewDddtInstanceDetail.Add(newDddtInformation);
                }
            }

            // Without a topoAddress, the name stays empty and a deviceDDT with an empty
            // implInstName is still appended to the module.
            string deviceDdtTag = "<deviceDDT implInstName = \"" + deviceDdtName + "\"></deviceDDT>";

            XmlDocument tempDocument = new XmlDocument();
            tempDocument.LoadXml(deviceDdtTag);
            XmlNode deviceDdtNode = tempDocument.DocumentElement;
            XmlNode dropTargetNode = node;

            if (dropTargetNode.OwnerDocument != null && deviceDdtNode != null)
            {
                // The element is built in a scratch document and then imported, because a node can
                // only be appended inside its own owner document.
                XmlNode deviceNode = dropTargetNode.OwnerDocument.ImportNode(deviceDdtNode, true);
                dropTargetNode.AppendChild(deviceNode);
            }
        }

        /// <summary>
        /// Add Dummy tags in each CRA in actionQuantum and target node (X80 eio drop)
        /// </summary>
        private static void AddParamKwBlankGuidNode(XmlNode node)
        {
            // The template is read from disk again on each call. If the module has no
            // configModule, nothing is appended.
            XmlNode paramkwBlankGuidInstDemo = GetDefaultXmlTemplate("PARAMKW_Blank_GUID.xml");
            XmlNode configModuleNode = node.SelectSingleNode("./configModule");

            if (configModuleNode?.OwnerDocument != null)
            {
                XmlNode paramkwMiscNode = configModuleNode.OwnerDocument.ImportNode(paramkwBlankGuidInstDemo, true);
                configModuleNode.AppendChild(paramkwMiscNode);
            }
        }

        /// <summary>
        /// Update Zero In ParamKw Node
        /// </summary>
        private static void UpdateZeroInParamKwNode(XmlNode node)
        {
            XmlNode bmECraParamKWNode = node.SelectSingleNode("./configModule/paramKW");

            if (bmECraParamKWNode != null)
            {
                foreach (XmlNode ParamKWChildNode in bmECraParamKWNode.ChildNodes)
                {
                    if (ParamKWChildNode?.Attributes != null)
                    {
                        // Sets the first attribute of every paramKW child to "0", whatever that
                        // attribute is named. Children without attributes, such as text nodes, are
                        // skipped.
                        ParamKWChildNode.Attributes[0].Value = ZeroString;
                    }
                }
            }
        }

        /// <summary>
        /// Get Default Template XmlNode for each file
        /// </summary>
        private static XmlNode GetDefaultXmlTemplate(string file)
        {
            // Each call parses a new XmlDocument, so callers can edit and reformat the returned
            // root freely without affecting later calls. A missing file throws
            // FileNotFoundException, and malformed XML throws XmlException.
            string fileData = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + @"\Templates\HwTemplates\" + file);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(fileData);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Fills the CRA paramKPW template by copying first-attribute values by position. The first
        /// six ranges come from the source CRA's paramKPW children, and the rest from the drop's
        /// paramKW (tConfM340Node). Calls run in order, so a later range overwrites an earlier one
        /// wherever target indexes overlap. Example: (4, 20, 26) copies source 4 to 19 into target
        /// 26 to 41.
        /// </summary>
        private static XmlNode MapCRAParamKpwBytes(XmlNode tConfM340Node, XmlNode sPcraCpf1BlobNode, XmlNode bMxcra312002ParamKpw)
        {
            var parametersKPWList = tConfM340Node.ChildNodes; //paramKpw list of CPF Hand current
            var paramKpwListOfCra = sPcraCpf1BlobNode.ChildNodes; //paramKpw list of the source CRA

            // CHM byte updation
            bMxcra312002ParamKpw = MapParamKpwBytes(4, 20, 26, paramKpwListOfCra, bMxcra312002ParamKpw);
            // PID byte update for firmware 4.0
            bMxcra312002ParamKpw = MapParamKpwBytes(40, 60, 60 + 16, paramKpwListOfCra, bMxcra312002ParamKpw);
            // AUX byte updation
            bMxcra312002ParamKpw = MapParamKpwBytes(64, 72, 108, paramKpwListOfCra, bMxcra312002ParamKpw);
            // Position # coversion
            bMxcra312002ParamKpw = MapParamKpwBytes(76, 84, 124, paramKpwListOfCra, bMxcra312002ParamKpw);
            // Disable installed CRPs
            bMxcra312002ParamKpw = MapParamKpwBytes(120, 242, 156, paramKpwListOfCra, bMxcra312002ParamKpw);
            // Disable uninstalled CRPs
            bMxcra312002ParamKpw = MapParamKpwBytes(242, 250, 296, paramKpwListOfCra, bMxcra312002ParamKpw);

            /**** Updation of rest of the paramKpw of CRA 3120_02 in actionList with the paramKpw of Current_CPF CRA****/

            // string (32 bytes) - [2 - 6) [8 - 66) to [316 - 324) [328 - 386)
            bMxcra312002ParamKpw = MapParamKpwBytes(2, 6, 316, parametersKPWList, bMxcra312002ParamKpw);
            // Source 8 to 33 land on targets 320 to 345, directly after the four values from
            // source 2 to 5 placed at 316 to 319.
            bMxcra312002ParamKpw = MapParamKpwBytes(8, 34, 320, parametersKPWList, bMxcra312002ParamKpw);

            // ENUM - 12 bytes
            bMxcra312002ParamKpw = MapParamKpwBytes(36, 38, 347, parametersKPWList, bMxcra312002ParamKpw); //useIpmLinks
            bMxcra312002ParamKpw = MapParamKpwBytes(38, 40, 359, parametersKPWList, bMxcra312002ParamKpw); //userCpf
            // The three two-value ranges are taken out of source order: 36 and 37 go to 347 and
            // 348, 38 and 39 to 359 and 360, and 34 and 35 to 371 and 372.
            bMxcra312002ParamKpw = MapParamKpwBytes(34, 36, 371, parametersKPWList, bMxcra312002ParamKpw); //chm

            // LONG - 28 bytes - [40 - 54)| [56 - 68) to [373 - 387) | [389 - 401)
            bMxcra312002ParamKpw = MapParamKpwBytes(40, 53, 373, parametersKPWList, bMxcra312002ParamKpw); // Reserved
            // Source entry 56 is copied twice, into targets 386 and 387. The next call then fills
            // 388 to 391 from source 58 to 61.
            bMxcra312002ParamKpw = MapParamKpwBytes(56, 57, 386, parametersKPWList, bMxcra312002ParamKpw); // floatingAlarmControl
            bMxcra312002ParamKpw = MapParamKpwBytes(56, 57, 387, parametersKPWList, bMxcra312002ParamKpw); // automaticAlarmClearence

            // TIME - 8 bytes - [54 - 56]| [68 - 74] to [387 - 389] | [401 - 407]
            bMxcra312002ParamKpw = MapParamKpwBytes(58, 62, 388, parametersKPWList, bMxcra312002ParamKpw); // Reserved

            // HEX - 12 bytes - [74 - 86] to [407 - 419]
            bMxcra312002ParamKpw = MapParamKpwBytes(64, 73, 392, parametersKPWList, bMxcra312002ParamKpw); // Reserved
            // The last range puts source 64 to 72 into target 392 to 400. The template therefore
            // needs at least 401 children, the drop paramKW at least 73, and the CRA paramKPW at
            // least 250.
            return bMxcra312002ParamKpw;
        }

        /// <summary>
        /// Copies the first attribute value of sPNodeList[i], for i from the start index up to but
        /// not including the end index, into consecutive target children beginning at
        /// startCRACpf2BlobNode. A start equal to the end copies nothing. The same node is edited
        /// and returned, so the caller's reassignments only chain the calls.
        /// </summary>
        private static XmlNode MapParamKpwBytes(int startsPcraCpf1BlobNode, int endPcraCpf1BlobNode, int startCRACpf2BlobNode, XmlNodeList sPNodeList, XmlNode bMxcra312002ParamKpw)
        {
            for (int i = startsPcraCpf1BlobNode; i < endPcraCpf1BlobNode; i++)
            {
                XmlAttributeCollection cra3Cpf2BlobNode = (bMxcra312002ParamKpw.ChildNodes[startCRACpf2BlobNode].Attributes);
                // A source child without attributes writes null into the target attribute. An
                // index past either list makes the indexer return null, and the Attributes access
                // then throws.
                if (cra3Cpf2BlobNode != null) cra3Cpf2BlobNode[0].Value = sPNodeList[i].Attributes?[0].Value;
                startCRACpf2BlobNode++;
            }

            return bMxcra312002ParamKpw;
        }

        /// <summary>
        /// Handle Bme Drop List
        /// </summary>
        /// <param name="bmeDropList">bme drop list</param>
        private static void HandleBmeDropList(List<XmlNode> bmeDropList)
        {
            // Same steps as HandleBmxDropList, except there is no isM580Flag branch: every drop
            // that had a paramKW goes through UpdateCraInDropNodeList, and any other drop is left
            // out of the output.
            foreach (XmlNode bmeNode in bmeDropList)
            {
                XmlNode node = bmeNode;

                // Apply XSLT to all the bme drops
                node = QuantumHardwareConfigurationXsltTransform(node);

                // removing guidKey name from deviceDDT Node
                var removeGuidKeyNodes = node.SelectNodes("./rackATS/moduleATS/deviceDDT");
                if (removeGuidKeyNodes != null)
                {
                    foreach (var Node in removeGuidKeyNodes)
                    {
                        ((XmlNode)Node).Attributes?.RemoveNamedItem("guidKey");
                    }
                }
                // get the paramKW node of the drop
                var paramKWNode = node.SelectSingleNode("./paramKW");

                // Removing BMEs paramKW
                var paramKWNodeOfBme = node.SelectNodes("./paramKW");
                // The paramKWNode read above stays usable after this removal, because it is the
                // same node, now detached.
                if (paramKWNodeOfBme != null && paramKWNodeOfBme.Count > 0)
                {
                    var temp = paramKWNodeOfBme[0];
                    paramKWNodeOfBme[0].ParentNode?.RemoveChild(temp);
                }

                if (paramKWNode != null)
                {
                    // CPF Hand
                    UpdatedEioDropNodeList.Add(UpdateCraInDropNodeList(node, paramKWNode));
                }
            }
        }

        /// <summary>
        /// Get Quantum Rack IO Exchange File Data from received app file
        /// </summary>
        private static void GetQuantumRackIOExchangeFileData(XmlDocument xmlSelectedAppDocument, IList<string> dropNumsOfEioToX80, bool isRioBusPresent)
        {
            var expression = @"//busQuantum[@busType='ERIO bus']";
            if (isM580Flag)
            {
                expression = @"//busATS[@name='BusRIODIO']";
            }
            var eioBusNode = xmlSelectedAppDocument.SelectNodes(expression);

            if (eioBusNode != null && eioBusNode.Count > 0)
            {

                // Only the first matching bus is processed; any later ERIO or BusRIODIO bus is
                // ignored.
                var qeioDropNodes = eioBusNode[0].SelectNodes("./dropQuantum");

                // Remove nodes from the XML which are converted
                if (qeioDropNodes != null)
                {
                    // Drops chosen for X80 conversion are removed from the application document
                    // itself, so they are also absent from any later use of that document.
                    foreach(XmlNode eioDropNode in qeioDropNodes)
                    {
                        foreach (var dropNum in dropNumsOfEioToX80)
                        {
                            // dropNumber is compared as text with each entry's ToString(). A
                            // dropQuantum without that attribute throws NullReferenceException.
                            if (eioDropNode.Attributes != null && eioDropNode.Attributes["dropNumber"].Value == dropNum.ToString())
                            {
                                eioDropNode.ParentNode?.RemoveChild(eioDropNode);
                            }
                        }
                    }
                }

                // Process the remaining Quantum EIO drops
                qeioDropNodes = eioBusNode[0].SelectNodes("./dropQuantum");

                if (qeioDropNodes != null)
                {
                    // The list is selected again after the removals, so only the remaining drops
                    // are transformed and written.
                    foreach (XmlNode node in qeioDropNodes)
                    {
                        XmlNode quantumNode = node;

                        // Apply XSLT to all the Qerio drops
                        quantumNode = QuantumHardwareConfigurationXsltTransform(quantumNode);

                        //When Quantum drop has no DRP
                        if (isM580Flag && !isRioBusPresent)
                        {
                            var DpNode = quantumNode.SelectSingleNode("./rackQuantum/moduleQuantum/partItem[@partNumber='140CRP93XM00']");
                            // A drop with the CRP part and fewer than three modules is skipped.
                            // Drops after it on the bus are still processed.
                            if (quantumNode.SelectNodes("./rackQuantum/moduleQuantum")?.Count < 3 && DpNode != null )
                            {
                                continue;
                            }
                        }

                        // removing guidKey name from deviceDDT Node
                        var removeGuidKeyNodes = quantumNode.SelectNodes("./deviceDDT");                        
                        if (removeGuidKeyNodes != null)
                        {
                            foreach (var Node in removeGuidKeyNodes)
                            {
                                ((XmlNode)Node)?.Attributes?.RemoveNamedItem("guidKey");
                            }
                        }

                        // get the 140CRA31200.2 part item of the drop
                        var paramKWNode = quantumNode.SelectSingleNode("./rackQuantum/moduleQuantum/partItem[@partNumber='140CRA31200.2']");

                        // With isM580Flag, a drop lacking the 140CRA31200.2 part goes through
                        // QsaDropHandling. That call can remove its CRP module and record drop
                        // numbers and the CRP position in the shared fields.
                        if(isM580Flag && paramKWNode == null)
                        {
                            QsaDropHandling(quantumNode);
                        }
                        if (paramKWNode != null)
                        {
                            // The blank GUID template is appended to the module element itself
                            // (the partItem's parent), not to a configModule as in
                            // AddParamKwBlankGuidNode.
                            XmlNode bmECraParamKWNode = paramKWNode.ParentNode;

                            // Adding PARAMKW_Blank_GUID.xml file data in the paramKW
                            XmlNode paramkwBlankGuidInstDemo = GetDefaultXmlTemplate("PARAMKW_Blank_GUID.xml");

                            if (bmECraParamKWNode != null && bmECraParamKWNode.OwnerDocument != null)
                            {
                                XmlNode paramkwMiscNode = bmECraParamKWNode.OwnerDocument.ImportNode(paramkwBlankGuidInstDemo, true);
                                bmECraParamKWNode.AppendChild(paramkwMiscNode);
                            }
                        }

                        // Every remaining drop, transformed and patched, is added in bus order
                        // after the dropATS drops.
                        UpdatedEioDropNodeList.Add(quantumNode);
                    }
                }
            }
        }

        /// <summary>
        /// Handle QSA Dropse in M580 Hardware migration
        /// </summary>
        /// <param name="node"></param>
        [ExcludeFromCodeCoverage]
        private static void QsaDropHandling(XmlNode node)
        {
            // Acts only on drops holding a 140CRA31908 part. Each 140CRP93XM00 module found is
            // removed from the drop after its data has been read.
            if (node.SelectSingleNode("./rackQuantum/moduleQuantum/partItem[@partNumber='140CRA31908']") != null)
            {
                var craNodeList = node.SelectNodes("./rackQuantum/moduleQuantum");
                if (craNodeList != null)
                {
                    foreach (XmlNode craNode in craNodeList)
                    {
                        if (craNode.SelectSingleNode("./partItem[@partNumber='140CRP93XM00']") != null)
                        {
                            var topoAddr = craNode.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                            var tempQsaDropNumber = topoAddr?.Split('\\', '.');

                            if (tempQsaDropNumber != null)
                            {
                                // Example: \2.7\1.3 splits into "", "2", "7", "1", "3", so drop 7
                                // is stored. The first CRP found fills
                                // FirstEioDropNumberForQerioOrQsa if that is still 0, and later
                                // ones overwrite SecondEioDropNumberForQErioOrQsa. A failed parse
                                // stores 0.
                                if (FirstEioDropNumberForQerioOrQsa == 0) { int.TryParse(tempQsaDropNumber[2], out FirstEioDropNumberForQerioOrQsa); }
                                else { int.TryParse(tempQsaDropNumber[2], out SecondEioDropNumberForQErioOrQsa); }
                                
                            }
                            // TryParse writes 0 into QCrpPositionOnLocalRack when the position is
                            // null or not numeric. When a drop has several CRP modules, the last
                            // one processed wins.
                            int.TryParse(craNode.SelectSingleNode("./equipInfo/@position")?.Value, out QCrpPositionOnLocalRack);
                            craNode.ParentNode?.RemoveChild(craNode);
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Find Available Erio drop number
        /// </summary>
        /// <returns>avaliableErioDropNumber</returns>
        private static int FindAvailableErioDropNumber()
        {
            int avaliableErioDropNumber = 0;

            // Numbers are taken from the front and removed, so each is handed out once. An empty
            // pool returns 0 without error, and the builders then use 0 as the drop number.
            if (AvailableErioDropNumbersList.Count > 0)
            {
                avaliableErioDropNumber = AvailableErioDropNumbersList[0];
                AvailableErioDropNumbersList.RemoveAt(0);
            }

            return avaliableErioDropNumber;
        }

        /// <summary>
        /// Create Request Zip file for RIO drops
        /// </summary>
        /// <param name="xmlSelectedAppDocument">app file data</param>
        public static bool CreateRequestZipFileForRioDrops(XmlDocument xmlSelectedAppDocument)
        {
            var expression = @"//busQuantum[@busType='RIO bus']";
            // isM580Flag switches the bus type searched for; only the first matching bus is used.
            if (isM580Flag)
            {
                expression = @"//busQuantum[@busType='RIOMx80 bus']";
            }
            XmlNodeList rioBusNode = xmlSelectedAppDocument?.SelectNodes(expression);

            if (rioBusNode != null && rioBusNode.Count > 0)
            {
                var rioDropNodes = rioBusNode[0].SelectNodes("./dropQuantum");

                // Remove nodes from the XML which are converted
                if (rioDropNodes != null)
                {
                    foreach (XmlNode rioDropNode in rioDropNodes)
                    {
                        //removal of drops selected for conversion
                        foreach (var dropNum in SelectedRioDropNumbersList)
                        {
                            // Both selected drops and drops already converted to X80 are removed
                            // from the application document. A drop listed in both is removed by
                            // the first match; the second RemoveChild is skipped because
                            // ParentNode is then null.
                            if (rioDropNode.Attributes != null && rioDropNode.Attributes["dropNumber"].Value == dropNum)
                            {
                                rioDropNode.ParentNode?.RemoveChild(rioDropNode);
                            }
                        }

                        foreach (var dropNum in RioQuantumDropConvertedToX80NumbersList)
                        {
                            if (rioDropNode.Attributes != null && rioDropNode.Attributes["dropNumber"].Value == dropNum)
                            {
                                rioDropNode.ParentNode?.RemoveChild(rioDropNode);
                            }
                        }
                    }
                }

                // If no drops are left after removal of nodes then return false
                rioDropNodes = rioBusNode[0].SelectNodes("./dropQuantum");
                // false means nothing remains on the RIO bus to write, but the removals above have
                // already changed the document. A missing bus also returns false, at the end of
                // the method.
                if (rioDropNodes != null && (rioDropNodes.Count <= 0))
                {
                    return false;
                }

                // Apply XSLT to get topological address
                XmlNode rioDropXsltNode = QuantumS908HardwareConfigurationXsltTransform(rioBusNode[0]);

                // Write Response File IOExchange.XHW in request.zip file - below tasks performed
                // Create with the data in BusRIO directory
                // Compare with the template file
                // Create crc file to ResponseFile.XHW file.
                XmlNode ioExchangeFileNode = GetDefaultXmlTemplate("IOExchange_RIO.XHW");
                XmlNode referenceNode = ioExchangeFileNode.SelectSingleNode("/IOExchangeFile/IOConf");
                if (referenceNode?.OwnerDocument != null)
                {
                    // The transformed bus is imported whole as a child of IOConf, unlike the EIO
                    // path, which appends individual drops under busATS.
                    XmlNode busRIO = referenceNode.OwnerDocument.ImportNode(rioDropXsltNode, true);
                    referenceNode.AppendChild(busRIO);
                }
                string ioExchangeDirPath = Constants.Constants.HwMigrationBusRioPath;
                string ioExchangeFilename = "IOExchangeFile.XHW";

                //Create IOExchange.XHW file
                Helper.CreateFileFromSourceData(ioExchangeDirPath, ioExchangeFilename, ioExchangeFileNode);

                // To create Response File under request folder, at the end  of BusRIO file - Create .CRC file for ResponseFile.XHW file
                string filePath = Path.Combine(ioExchangeDirPath, ioExchangeFilename);

                Crc32Calculation crc32 = new Crc32Calculation();
                // As in the EIO path, the CRC is taken from the written file and fills {0} of the
                // RIO descriptor template.
                string crcValue = crc32.ComputeCrc32(filePath);
                // Create Descriptor Item file (XML) file.
                XmlNode confFileNode = GetDefaultXmlTemplate("confDescriptorFile_RIO.xml");
                confFileNode.InnerXml = string.Format(confFileNode.InnerXml, crcValue);

                string confFileName = "confDescriptorFile.xml";

                //Create descriptor file
                Helper.CreateFileFromSourceData(ioExchangeDirPath, confFileName, confFileNode);
                // Response File creation completed

                // Action File creation would be available under "actionsListFile.xml" file
                // Create action List File
                string actionsListDirPath = Constants.Constants.ActionsListFileRioPath;

                XmlNode actionsListFileNode = null;
                if (isM580Flag)
                {
                    // Setting this shared flag persists after the call. With isM580Flag, every
                    // later run takes the local-IO branch here, and
                    // CreateRequestZipFileForEioDrops also builds a local drop.
                    IOModulesPresentInQuatumLocalRack = true;
                }
                if (IOModulesPresentInQuatumLocalRack)
                {
                    // The local-IO templates read FirstEioDropNumberForQerioOrQsa, plus
                    // SecondEioDropNumberForQErioOrQsa for hsby, from the shared fields. They
                    // therefore depend on numbers set by the EIO path or by QsaDropHandling.
                    if (IsHsbyQuatumCpu)
                    {
                        if (RioBusNumber >= 3)
                        {
                            // Example: RioBusNumber 4 with ErioBusNumber 3 gives a generated
                            // address of 2, which differs from 4, so the withMoveRIO template
                            // receives 2. RioBusNumber 3 with ErioBusNumber 1 gives 3, which is
                            // equal, so the plain template is used. A RioBusNumber below 3 always
                            // uses the plain template.
                            int generatedRioTopoAddress = ErioBusNumber > 2 ? 2 : 3;
                            if (RioBusNumber != generatedRioTopoAddress)
                            {
                                actionsListFileNode = actionsListFileRIOForLocalIohsbywithMoveRIO(generatedRioTopoAddress);
                            }
                            else
                            {
                                actionsListFileNode = actionsListFileRIOForLocalIohsby();
                            }
                        }
                        else
                        {
                            actionsListFileNode = actionsListFileRIOForLocalIohsby();
                        }
                    }
                    else 
                    {
                        if (RioBusNumber >= 3)
                        {
                            int generatedRioTopoAddress = ErioBusNumber > 2 ? 2 : 3;
                            if (RioBusNumber != generatedRioTopoAddress)
                            {
                                actionsListFileNode = actionsListFileRIOForLocalIowithMoveRIO(generatedRioTopoAddress);
                            }
                            else
                            {
                                actionsListFileNode = actionsListFileRIOForLocalIo();
                            }
                        }
                        else
                        {
                            actionsListFileNode = actionsListFileRIOForLocalIo();
                        }
                    }

                }
                else
                {
                    // Without local IO, fresh numbers are drawn from the pool here: two for hsby
                    // and one otherwise. Each number taken is no longer available to other drops,
                    // and an empty pool gives 0.
                    if (IsHsbyQuatumCpu)
                    {
                        // Find avaliable drops for EIO - 2 eio drops available
                        int EioDropNumberForQsa1 = FindAvailableErioDropNumber();
                        int EioDropNumberForQsa2 = FindAvailableErioDropNumber();
                        if (RioBusNumber >= 3)
                        {
                            int generatedRioTopoAddress = ErioBusNumber > 2 ? 2 : 3;
                            if (RioBusNumber != generatedRioTopoAddress)
                            {
                                actionsListFileNode = actionsListFileRIOHSBYwithMoveRIO(EioDropNumberForQsa1, generatedRioTopoAddress, EioDropNumberForQsa2);
                            }
                            else
                            {
                                actionsListFileNode = ActionsListFileRioHsby(EioDropNumberForQsa1, EioDropNumberForQsa2);
                            }
                        }
                        else
                        {
                            actionsListFileNode = ActionsListFileRioHsby(EioDropNumberForQsa1, EioDropNumberForQsa2);
                        }
                    }
                    else
                    {
                        // Find avaliable drop for EIO
                        int EioDropNumberForQsa = FindAvailableErioDropNumber();

                        if (RioBusNumber >= 3)
                        {
                            int generatedRioTopoAddress = ErioBusNumber > 2 ? 2 : 3;
                            if (RioBusNumber != generatedRioTopoAddress)
                            {
                                actionsListFileNode = actionsListFileRIOwithMoveRIO(EioDropNumberForQsa, generatedRioTopoAddress);
                            }
                            else
                            {
                                actionsListFileNode = actionsListFileRIO(EioDropNumberForQsa);
                            }
                        }
                        else
                        {
                            actionsListFileNode = actionsListFileRIO(EioDropNumberForQsa);
                        }
                    }
                    
                }

                string actionsListFileName = "actionsListFile.xml";

                //Create actions list file
                Helper.CreateFileFromSourceData(actionsListDirPath, actionsListFileName, actionsListFileNode);
                //Action Lists creation completed

                var requestFileDir = Constants.Constants.RequestFileRioPath;
                var busDirNameFullPath = System.IO.Path.Combine(requestFileDir, "BusRIO");
                // Same two-archive order as the EIO path: BusRIO.zhw is built first, then
                // request.zip, and each old archive is deleted beforehand.
                var actionlistZhwFilePath = System.IO.Path.Combine(actionsListDirPath, "BusRIO.zhw");

                // Create "BusRIO.ZHW" file under  path "Request file path\".
                if (File.Exists(actionlistZhwFilePath))
                {
                    File.Delete(actionlistZhwFilePath);
                }
                ZipFile.CreateFromDirectory(busDirNameFullPath, actionlistZhwFilePath);

                var requestDirNameFullPath = System.IO.Path.Combine(requestFileDir, "request");
                var responseFilePath = System.IO.Path.Combine(requestFileDir, "request.zip");

                // Create "request.zip" file under "Request file path\".
                if (File.Exists(responseFilePath))
                {
                    File.Delete(responseFilePath);
                }
                ZipFile.CreateFromDirectory(requestDirNameFullPath, responseFilePath);

                // true means the IOExchange, descriptor and action-list files and both archives
                // were written.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hsby local-IO template placeholders: {0} RIO bus, {1} ERIO bus, {2} first EIO drop, {3}
        /// CRP position, {4} second EIO drop.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode actionsListFileRIOForLocalIohsby()
        {
            XmlNode actionsListXmlNodeRIOForLocalIo_Hsby = GetDefaultXmlTemplate("actionsListFile_RIO_ForLocalIo_hsby.xml");
            actionsListXmlNodeRIOForLocalIo_Hsby.InnerXml = string.Format(actionsListXmlNodeRIOForLocalIo_Hsby.InnerXml, RioBusNumber, ErioBusNumber, FirstEioDropNumberForQerioOrQsa, QCrpPositionOnLocalRack
                ,SecondEioDropNumberForQErioOrQsa) ; 
             return actionsListXmlNodeRIOForLocalIo_Hsby;
        }

        /// <summary>
        /// Same layout as the hsby local-IO template, with {5} added for the generated RIO address.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode actionsListFileRIOForLocalIohsbywithMoveRIO(int generatedRioTopoAddress)
        {
            XmlNode actionsListXmlNodeRIOForLocalIo_Hsby_withMoveRIO = GetDefaultXmlTemplate("actionsListFile_RIO_ForLocalIo_hsby_withMoveRIO.xml");
            actionsListXmlNodeRIOForLocalIo_Hsby_withMoveRIO.InnerXml = string.Format(actionsListXmlNodeRIOForLocalIo_Hsby_withMoveRIO.InnerXml, 
                RioBusNumber, ErioBusNumber, FirstEioDropNumberForQerioOrQsa, QCrpPositionOnLocalRack, 
                SecondEioDropNumberForQErioOrQsa, generatedRioTopoAddress); 
            return actionsListXmlNodeRIOForLocalIo_Hsby_withMoveRIO;
        }

        /// <summary>
        /// Non-hsby, non-local template placeholders: {0} ERIO bus, {1} the drop number drawn by
        /// the caller, {2} RIO bus, {3} local rack number, {4} CPU position, {5} CRP position.
        /// </summary>
        private static XmlNode actionsListFileRIO(int EioDropNumberForQsa)
        {
            XmlNode actionsListXmlNodeRIOForLocalIo = GetDefaultXmlTemplate("actionsListFile_RIO.xml");
            actionsListXmlNodeRIOForLocalIo.InnerXml = string.Format(actionsListXmlNodeRIOForLocalIo.InnerXml, ErioBusNumber, EioDropNumberForQsa, RioBusNumber, QLocalRackNumber, QCpuPositionOnLocalRack, QCrpPositionOnLocalRack);
            return actionsListXmlNodeRIOForLocalIo;
        }

        /// <summary>
        /// Hsby version of the actionsListFileRIO layout, with the second drawn drop number in {6}.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode ActionsListFileRioHsby(int EioDropNumberForQsa1, int EioDropNumberForQsa2)
            {
            XmlNode actionsListXmlNodeRIO = GetDefaultXmlTemplate("actionsListFile_RIO_HSBY.xml");
            actionsListXmlNodeRIO.InnerXml = string.Format(actionsListXmlNodeRIO.InnerXml, ErioBusNumber, EioDropNumberForQsa1, RioBusNumber, QLocalRackNumber, QCpuPositionOnLocalRack, QCrpPositionOnLocalRack, EioDropNumberForQsa2);
            return actionsListXmlNodeRIO;
        }

        /// <summary>
        /// {0} to {5} are the same as in actionsListFileRIO, and {6} carries the generated RIO
        /// address.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode actionsListFileRIOwithMoveRIO(int EioDropNumberForQsa, int generatedRioTopoAddress)
        {
            XmlNode actionsListXmlNodeRIO_withMoveRIO = GetDefaultXmlTemplate("actionsListFile_RIO_withMoveRIO.xml");
            actionsListXmlNodeRIO_withMoveRIO.InnerXml = string.Format(actionsListXmlNodeRIO_withMoveRIO.InnerXml, ErioBusNumber, EioDropNumberForQsa, RioBusNumber, QLocalRackNumber, QCpuPositionOnLocalRack, QCrpPositionOnLocalRack, generatedRioTopoAddress);
            return actionsListXmlNodeRIO_withMoveRIO;
        }

        /// <summary>
        /// The generated address goes in {6} and the second drop number in {7}, the reverse of the
        /// parameter order.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode actionsListFileRIOHSBYwithMoveRIO(int EioDropNumberForQsa1, int generatedRioTopoAddress, int EioDropNumberForQsa2)
        {
            XmlNode actionsListXmlNodeRIO_withMoveRIO = GetDefaultXmlTemplate("actionsListFile_RIO_HSBY_withMoveRIO.xml");
            actionsListXmlNodeRIO_withMoveRIO.InnerXml = 
                string.Format(actionsListXmlNodeRIO_withMoveRIO.InnerXml, ErioBusNumber, EioDropNumberForQsa1, RioBusNumber, 
                QLocalRackNumber, QCpuPositionOnLocalRack, QCrpPositionOnLocalRack,
                generatedRioTopoAddress, EioDropNumberForQsa2)
                ;
            return actionsListXmlNodeRIO_withMoveRIO;
        }

        /// <summary>
        /// Placeholders: {0} RIO bus, {1} ERIO bus, {2} FirstEioDropNumberForQerioOrQsa, {3} CRP
        /// position. No local rack number or CPU position is passed.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode actionsListFileRIOForLocalIo()
        {
            XmlNode actionsListXmlNodeRIOForLocalIo = GetDefaultXmlTemplate("actionsListFile_RIO_ForLocalIo.xml");
            actionsListXmlNodeRIOForLocalIo.InnerXml =
                string.Format(
                    actionsListXmlNodeRIOForLocalIo.InnerXml,
                    RioBusNumber,
                    ErioBusNumber,
                    FirstEioDropNumberForQerioOrQsa,
                    QCrpPositionOnLocalRack);
            return actionsListXmlNodeRIOForLocalIo;
        }

        /// <summary>
        /// Same as actionsListFileRIOForLocalIo, with the generated RIO address added as {4}.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static XmlNode actionsListFileRIOForLocalIowithMoveRIO(int generatedRioTopoAddress)
        {
            XmlNode actionsListXmlNodeRIOForLocalIo_withMoveRIO = GetDefaultXmlTemplate("actionsListFile_RIO_ForLocalIo_withMoveRIO.xml");
            actionsListXmlNodeRIOForLocalIo_withMoveRIO.InnerXml =
                string.Format(
                actionsListXmlNodeRIOForLocalIo_withMoveRIO.InnerXml,
                RioBusNumber,
                ErioBusNumber,
                FirstEioDropNumberForQerioOrQsa,
                QCrpPositionOnLocalRack,
                generatedRioTopoAddress);
            return actionsListXmlNodeRIOForLocalIo_withMoveRIO;
        }
    }
}

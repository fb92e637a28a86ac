/*
 * Sets up Modbus I/O scanning in a Unity Pro server project through its COM interfaces: it adds a
 * NOC module to slot positions in the main rack, adds generic Modbus device DTMs under a parent
 * DTM, and edits the parent DTM's control-parameter XML to insert scanlines. The control-parameter
 * methods chain together: GetControlParametersFromMasterDtm returns the XML,
 * AddScanlineToGenericModbusDevice rewrites that string through its ref parameter, and
 * AdaptAndInvokeSetControlParameter converts it and writes it back. COM objects obtained along the
 * way are passed to a COMDisposer scoped by a using block. The only mutable state shared between
 * calls is the progress percentage, which the add methods report and then advance by one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml;
using PSRDtmLib;
using PServerProxy.Interfaces;
using SOCResources.Resources;
using SOCUtility;
using SOCUtility.Statistics;
using UnityProServer;

namespace PServerProxy
{
    internal class PServerIoScanningProxy : IPServerIoScanningProxy
    {
        /// <summary>
        /// Progress value reported in every I/O scanning progress event; it starts at 0, only
        /// grows, and stays within 0 to 100 through SetIoScanningPercentage.
        /// </summary>
        private double _ioScanningProgressPercent;

        private const string BmxNoc0401_2 = "BMX NOC 0401.2";
        private const string BmxNoc0401 = "BMX NOC 0401";

        private IPServerProxyData PServerProxyData { get; }

        /// <summary>
        /// Fixed arguments passed to AddSlaveDtm when a generic Modbus device DTM is created under
        /// a parent.
        /// </summary>
        private string fatherProtocolID = "Modbus";
        private string ModbusdeviceName = "Modbus Device";
        private string deviceProgID = "GenericModbusDTM.DTMCore";
        private string deviceTargetVersion = "1.1.12.0";
        /// <summary>
        /// Text pieces used by AdaptAndInvokeSetControlParameter to turn read control-parameter XML
        /// into the form written back.
        /// </summary>
        private string xmlStartNode = "<?xml version=\"1.0\"?>";
        private string cetControlInputNode = "CetControlParameterInput";
        private string cetControlOutputNode = "CetControlParameterOutput";
        private string modbusDtmVersion = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PServerIoScanningProxy" /> class.
        /// </summary>
        /// <param name="pServerProxyData">server proxy data</param>
        public PServerIoScanningProxy(IPServerProxyData pServerProxyData)
        {
            this.PServerProxyData = pServerProxyData;
        }

        /// <summary>
        ///  Add a BMENOC module in main rack area
        /// </summary>
        /// <param name="slotNumber">slot number</param>
        /// <param name="nocPartNumber">noc part number</param>
        /// <param name="version">noc version</param>
        /// <returns>physical port in Eg:  1.0.2</returns>
        public string AddBMENOCModuleInMainRack(int slotNumber, string nocPartNumber, string version)
        {
            PSRConfigurationLib.IConfiguration2 unity = null;
            IBuses buses = null;
            IBus mainRack = null;
            IConfNode mainRackConfNode = null;
            IConfNodes refConfNodes = null;
            IDrops drop = null;
            IDrop mainDrop = null;
            IRacks racksContainer = null;
            IRack mainBus = null;
            IModules modulesContainer = null;
            string physicalPort = "-1";
            try
            {
                // Walks the configuration tree down to the main rack's module list: internal bus
                // at index 0, its child list taken as drops, drop 0, rack (0, 0), then that rack's
                // modules.
                using (COMDisposer dispose = new COMDisposer())
                {
                    unity = dispose.Handle((PSRConfigurationLib.IConfiguration2)this.PServerProxyData.Project.Configuration);
                    buses = dispose.Handle(unity.InternalBuses);
                    mainRack = dispose.Handle(buses.Item(PServerConstants.ConstantZero, PServerConstants.ConstantNegativeOne, PServerConstants.ConstantNegativeOne, null));
                    mainRackConfNode = dispose.Handle((IConfNode)mainRack);

                    refConfNodes = dispose.Handle(mainRackConfNode.ChildrenList());
                    drop = dispose.Handle((IDrops)refConfNodes);

                    mainDrop = dispose.Handle(drop.Item(PServerConstants.ConstantZero, PServerConstants.ConstantNegativeOne, PServerConstants.ConstantNegativeOne, null));
                    racksContainer = dispose.Handle(mainDrop.Racks);
                    mainBus = dispose.Handle(racksContainer.Item(PServerConstants.ConstantZero, PServerConstants.ConstantZero, PServerConstants.ConstantNegativeOne, null));

                    modulesContainer = dispose.Handle(mainBus.Modules);
                    // The test asks whether nocPartNumber is a substring of either constant, so
                    // "BMX NOC 0401" and "NOC 0401" both pass, and "BMX NOC 0401.2" passes through
                    // the first constant. The confirmation event is raised before the module is
                    // added.
                    if (BmxNoc0401_2.Contains(nocPartNumber) || (BmxNoc0401.Contains(nocPartNumber)))
                    {
                        ProgressUpdateHandler.RaiseProgressEventWrapper(GetIoScanningPercentage(), "IoScanning", "IoScanningBmenocAdditionConfirmation");
                    }

                    // The module is added at the given slot and its topological address is
                    // returned as the physical port, for example a value such as 1.0.2.
                    physicalPort = ((Module)dispose.Handle(modulesContainer.AddChild(slotNumber, PServerConstants.ConstantZero, nocPartNumber, version))).TopoAddress;
                    ProgressUpdateHandler.RaiseProgressEventWrapper(GetIoScanningPercentage(), "IoScanning", "IoScanningBmenocAddition");
                    // The percentage is advanced after reporting, so this event shows the value
                    // from before this addition.
                    SetIoScanningPercentage();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the tree walk or the addition is logged with the original
                // exception, and the caller receives only a SOCConveterException with a fixed
                // message.
                LogManager.WriteErrorLog(nameof(PServerIoScanningProxy), nameof(AddBMENOCModuleInMainRack), ex);
                throw new SOCConveterException("AddBMENOCModuleInMainRack Failed");
            }

            return physicalPort;
        }

        /// <summary>
        ///  Add a Modbus device
        /// </summary>
        /// <param name="parentDtmGuid">parent dtm guid</param>
        /// <param name="devicename">device name</param>
        /// <returns> Device Guid</returns>
        public string AddGenericModbusDevice(string parentDtmGuid, string devicename)
        {
            IProject3 project = null;
            string deviceGuid = string.Empty;
            try
            {
                using (COMDisposer dispose = new COMDisposer())
                {
                    // AddSlaveDtm creates the device under parentDtmGuid with the fixed Modbus
                    // protocol, device type and ProgID fields, and returns the new device's GUID
                    // through deviceGuid.
                    project = (IProject3)this.PServerProxyData.Project;
                    ((DTMRoot)dispose.Handle(project.DTMRoot)).AddSlaveDtm(parentDtmGuid, fatherProtocolID, ModbusdeviceName, deviceProgID, "", devicename, false, out deviceGuid);
                    // The resource text is formatted with the device name as its argument; when
                    // the resource is absent no event is raised, but the percentage still
                    // advances.
                    string? messageText = ResourceLoader.GetResource("IoScanningModbusAddition") as string;
                    if (messageText != null)
                    {
                        messageText = string.Format(messageText, devicename);
                        ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                        {
                            ProgressPerc = GetIoScanningPercentage(),
                            ProgressTextHeader = ResourceLoader.GetResource("IoScanning") as string,
                            ProgressTextDetail = messageText
                        });
                    }
                    SetIoScanningPercentage();
                }
            }
            catch (Exception ex)
            {
                // Only for this one HResult value is a 100% failure progress event raised and the
                // failure text added to the recommendation data; every failure is then logged and
                // rethrown with its HResult appended to the message.
                if (ex.HResult == -1465440466)
                {
                    ProgressUpdateHandler.RaiseProgressEventWrapper(100, "IoScanningFailed", "IoScanningFailedDetails");
                    BenefitEstimation.UpdateRecommendationData((ResourceLoader.GetResource("IoScanningFailed") as string) + " " + (ResourceLoader.GetResource("IoScanningFailedDetails") as string));
                }

                LogManager.WriteErrorLog(nameof(PServerIoScanningProxy), nameof(AddGenericModbusDevice), ex);
                throw new SOCConveterException("AddGenericModbusDevice Failed with exception " + ex.HResult);
            }

            return deviceGuid;
        }

        /// <summary>
        /// Get the alias name of a dtm
        /// </summary>
        /// <param name="dtmId">dtm id</param>
        /// <returns>Alias name</returns>
        public string GetAliasName(string dtmId)
        {
            IProject3 project = null;
            string alias = string.Empty;
            PServerDtm pserverDtm = null;
            try
            {
                using (COMDisposer dispose = new COMDisposer())
                {
                    project = (IProject3)this.PServerProxyData.Project;
                    ((DTMRoot)dispose.Handle(project.DTMRoot)).GetDtmFromDtmId(dtmId, out pserverDtm);
                    dispose.Handle(pserverDtm);
                    alias = pserverDtm?.AliasName;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(PServerIoScanningProxy), nameof(GetAliasName), ex);
                throw new SOCConveterException("GetAliasName Failed");
            }

            return alias;
        }

        /// <summary>
        /// Get the child guid
        /// </summary>
        /// <param name="dtmIdlist">dtm id list</param>
        /// <returns>child guid</returns>
        public string GetNewlyAddedModuleGuid(Dictionary<string, string> dtmIdlist)
        {
            IProject3 project = null;
            object dtms = null;
            // The disposer is created before the using statement but still disposed when the block
            // exits, including on the early return inside the loop.
            COMDisposer dispose = new COMDisposer();
            using (dispose)
            {
                project = (IProject3)this.PServerProxyData.Project;
                ((DTMRoot)dispose.Handle(project.DTMRoot)).Dtms(ref dtms);
                dispose.Handle(dtms);
                // Returns the id of the first DTM in project order whose id is not among the
                // dictionary's values, so the caller passes the ids it knew before an addition.
                // Keys are ignored. If every id is known, the loop ends and an empty string is
                // returned.
                foreach (IPServerDtm ipserverDtm in (IPServerDtms)dispose.Handle((IPServerDtms)dtms))
                {
                    if (!dtmIdlist.ContainsValue(ipserverDtm.DtmId))
                    {
                        string newAddedServer = ipserverDtm.DtmId;
                        // Each enumerated DTM is handed to the disposer on both branches, so none
                        // is skipped whether or not it matches.
                        dispose.Handle(ipserverDtm);
                        return newAddedServer;
                    }
                    else
                    {
                        dispose.Handle(ipserverDtm);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Add Scanline to generic modbus device
        /// </summary>
        /// <param name="parentGuid">parentGuid</param>
        /// <param name="childGuid">childGuid</param>
        /// <param name="scanlineData">modbus device scanline data</param>
        /// <param name="ipAddress">Ip Address</param>
        /// <param name="bIsParentIsCpu">flag to bIsparentIsCpu</param>
        public bool AddScanlineToGenericModbusDevice(string parentGuid, string childGuid, string scanlineData, string ipAddress, bool bIsParentIsCpu, ref string strGetCtrlParameter)
        {
            bool result = false;
            using (new COMDisposer())
            {
                // Both strings must be well-formed XML; LoadXml throws on bad input, and nothing
                // here catches that exception.
                XmlDocument modbusDoc = new XmlDocument();
                // load scanline xml
                modbusDoc.LoadXml(scanlineData);

                XmlNode? modScanline = modbusDoc.DocumentElement;

                XmlDocument varCtrlParamDoc = new XmlDocument();
                varCtrlParamDoc.LoadXml(strGetCtrlParameter);
                XmlNode? varCtrlParam = varCtrlParamDoc.DocumentElement;

                // Prepare the Scanline name "ModbusDevice[@deviceID=""]"
                string strDevice = "//ModbusDevice[@deviceID=\"" + childGuid + "\"]";

                // The method returns true only when that device element is found. That holds even
                // if the scanline document has no root, in which case strGetCtrlParameter is left
                // unchanged.
                if (varCtrlParam != null)
                {
                    // Set the Scanline node to the node ptr, available from CtrlParameter
                    XmlNode? devChild = varCtrlParam.SelectSingleNode(strDevice);
                    if (devChild != null)
                    {
                        if (modScanline != null)
                        {
                            // migrate the Scanline to new parent
                            modScanline = varCtrlParamDoc.ImportNode(modScanline, true);
                            // Append the new modscanline to above ptr, at devChild
                            devChild.AppendChild(modScanline);
                            // The caller's string is replaced with the updated document so that
                            // later calls append further scanlines to the same XML.
                            strGetCtrlParameter = varCtrlParamDoc.InnerXml;
                        }

                        // The progress message is formatted with the IP address; the event is
                        // skipped if the resource is missing, but the percentage still advances.
                        string? messageText = ResourceLoader.GetResource("IoScanningScanlineInjection") as string;
                        if (messageText != null)
                        {
                            messageText = string.Format(messageText, ipAddress);
                            ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                            {
                                ProgressPerc = GetIoScanningPercentage(),
                                ProgressTextHeader = ResourceLoader.GetResource("IoScanning") as string,
                                ProgressTextDetail = messageText
                            });
                        }

                        SetIoScanningPercentage();
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get control parameters from master Dtm
        /// </summary>
        /// <param name="parentGuid"> Parent Guid</param>
        /// <returns>Control parameters</returns>
        public string GetControlParametersFromMasterDtm(string parentGuid)
        {
            string strGetCtrlParameter = string.Empty;
            bool bIsOffline = false;
            IProject3 ipProj = null;
            PServerDtm parentDevice = null;
            using (COMDisposer comDispose = new COMDisposer())
            {
                ipProj = (IProject3)this.PServerProxyData.Project;
                ((DTMRoot)comDispose.Handle(ipProj.DTMRoot)).GetDtmFromDtmId(parentGuid, out parentDevice);
                comDispose.Handle(parentDevice);
                // Returns the parent DTM's current control-parameter XML; the offline flag it
                // reports is discarded.
                parentDevice.GetControlParameter(out strGetCtrlParameter, out bIsOffline);
            }

            return strGetCtrlParameter;
        }

        /// <summary>
        /// Adapt and set controlparameter
        /// </summary>
        /// <param name="parentGuid"> Parent GUID</param>
        /// <param name="getControlParameter"> Data read as control parameter</param>
        public void AdaptAndInvokeSetControlParameter(string parentGuid, string getControlParameter)
        {
            string retControlParameter = string.Empty;
            IProject3 ipProj = null;
            PServerDtm pserverDevice = null;
            using (COMDisposer comDispose = new COMDisposer())
            {
                ipProj = (IProject3)this.PServerProxyData.Project;
                ((DTMRoot)comDispose.Handle(ipProj.DTMRoot)).GetDtmFromDtmId(parentGuid, out pserverDevice);
                comDispose.Handle(pserverDevice);
                // Only the exact declaration text held in xmlStartNode is removed. Every
                // occurrence of the output node name is then renamed to the input node name, so
                // both the start and end tags of that element become CetControlParameterInput
                // before the text is set on the parent DTM.
                string replacement = getControlParameter.Replace(this.xmlStartNode, string.Empty);
                replacement = replacement.Replace(this.cetControlOutputNode, this.cetControlInputNode);
                pserverDevice.SetControlParameter(replacement, out bool offline);
            }
        }

        /// <summary>
        /// Reset health timeout field from scanlines xml
        /// </summary>
        /// <param name="docElement">Xml document</param>
        [ExcludeFromCodeCoverage]
        public void ResetHealthTimeOutField(XmlNode docElement)
        {
            // Because the path starts with //, it searches the whole document that owns
            // docElement, not only the nodes beneath it; if docElement is null, nothing is
            // changed.
            XmlNodeList? devList = docElement?.SelectNodes("//ModbusDevice");
            if (devList != null)
            {
                foreach (XmlNode device in devList)
                {
                    // Only ModbusScanLine elements that are direct children of each device are
                    // visited.
                    XmlNodeList? modScanlines = device?.SelectNodes("./ModbusScanLine");
                    if (modScanlines != null)
                    {
                        foreach (XmlNode modScanline in modScanlines)
                        {
                            string? health = modScanline?.Attributes?.GetNamedItem("healthTimeOut")?.Value;
                            if (health?.Length > 0)
                            {
                                // Extend the HealthTimeout, to compensate the scanner active delay time
                                // which is caused as a result of reuse of hidden file
                                // Multiply current timeout by 5
                                int healthTimeOut = 0;
                                // Values that are not integers, and values that are zero or
                                // negative, parse to a non-positive number and are left unchanged.
                                // For example, "200" becomes "1000" and "abc" stays "abc".
                                int.TryParse(health, out healthTimeOut);
                                if (healthTimeOut > 0)
                                {
                                    healthTimeOut *= 5;
                                    modScanline.Attributes!["healthTimeOut"]!.Value = healthTimeOut.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SetIoScanningPercentage()
        {
            // Adds one percentage point and caps the value at 100. For example, 42 becomes 43, and
            // 99.5 would give 100.5, so it is set to 100 instead.
            if ((this._ioScanningProgressPercent + 1.0) > 100)
            {
                this._ioScanningProgressPercent = 100;
            }
            else
            {
                this._ioScanningProgressPercent += 1;
            }
        }

        /// <summary>
        /// Returns the current value without changing it; callers read it first and then call
        /// SetIoScanningPercentage.
        /// </summary>
        private double GetIoScanningPercentage()
        {
            return this._ioScanningProgressPercent;
        }
    }
}

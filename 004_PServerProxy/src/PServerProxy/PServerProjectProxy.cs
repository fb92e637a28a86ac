/*
 * Creates or imports a controller project through a shared proxy data object, edits its rack and
 * bus configuration, and exports it. CreateProject stores the project in PServerProxyData.Project,
 * and ReplaceMainRack, AddRack and ExportProject all read it from there, so CreateProject has to
 * run first. Each configuration edit walks the same chain: configuration, internal buses, a bus by
 * index, its children as drops, a drop, and then its racks. Every COM object along the way is
 * handed to a COMDisposer inside a using block. Failures are logged and rethrown as
 * SOCConveterException, except in ReplaceMainRack, which only logs them.
 */
using SOCUtility;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using UnityProServer;
using PSRConfigurationLib;
using PServerProxy.Interfaces;
namespace PServerProxy
{
    internal class PServerProjectProxy : IPServerProjectProxy
    {
        /// <summary>
        /// Passed as the second and third arguments of the bus and drop Item lookups. Its value of
        /// -1 matches the ConstantNegativeOne value that AddRack passes in the same positions.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private int ExtendedNumber
        {
            get;
            set;
        } = -1;

        /// <summary>
        /// Passed unchanged as the second argument of IProject2.Export.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private int ExportOption
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// Set only in the constructor. It gives access to the Application and holds the current
        /// Project, which is shared between the public methods and the caller.
        /// </summary>
        private IPServerProxyData PServerProxyData
        {
            get;
        }

        #region PServerProjectProxy Accesible Methods

        /// <summary>
        /// Constructor to initialize the PServerProxyData
        /// </summary>
        /// <param name="pServerProxyData"></param>
        public PServerProjectProxy(IPServerProxyData pServerProxyData)
        {
            // There is no null check here, so a null argument only fails later, when a method
            // first dereferences it.
            PServerProxyData = pServerProxyData;
        }

        /// <summary>
        /// create project
        /// </summary>
        /// <param name="projectDetails"></param>
        /// <param name="sourceZefFile"></param>
        /// <param name="isM580ApplicationAsInput"></param>
        /// <param name="erioBusNumber"></param>
        /// <param name="existingErioDropNumbersList"></param>
        /// <param name="isM580ApplicationAsInputOnlyPremium"></param>
        /// <param name="existingLocalRacksWithAuxiliaryRackDictionary"></param>
        /// <returns>
        /// CreateProject status
        /// </returns>
        public bool CreateProject(ProjectProperties projectDetails, string sourceZefFile, bool isM580ApplicationAsInput, int erioBusNumber, List<int> existingErioDropNumbersList, bool isM580ApplicationAsInputOnlyPremium, Dictionary<int, int> existingLocalRacksWithAuxiliaryRackDictionary, string mainX80RackToBeAdded)
        {
            // Set only after a branch finishes. Because every failure path throws, including a
            // null Application that leaves Project null and makes ReplaceRack or
            // RemoveEioRioBusData throw, the method in practice returns true or throws.
            bool createProjectStatus = false;
            try
            {
                /// Set project settings template if project settings file path is not null
                if (projectDetails.ProjectSettingsFilePath != null)
                {
                    PServerProxyData.Application?.SetProjectSettingsTemplate(projectDetails.ProjectSettingsFilePath);
                }

                /// New Project Case
                if (!isM580ApplicationAsInput)
                {
                    PServerProxyData.Application?.NewProject(projectDetails.ProjectName, projectDetails.CpuType, projectDetails.CpuVersion);
                    // The cast result replaces any previous Project, and every later call in this
                    // class works on it.
                    PServerProxyData.Project = (Project)PServerProxyData.Application?.ProjectForMultiWriter;
                    // An empty old rack name is passed here. The new rack name is mapped from the
                    // part number, so a null or unknown part number yields the BMX 12-slot
                    // constant.
                    ReplaceRack(PServerProxyData.Project, "", GetRackNumberWithSpace(mainX80RackToBeAdded));
                    createProjectStatus = true;
                }
                else
                {
                    /// Import M580 Project Case
                    PServerProxyData.Application?.ImportProject(sourceZefFile);
                    // The imported project becomes the shared Project before any cleanup runs on
                    // it.
                    PServerProxyData.Project = (Project)PServerProxyData.Application?.ProjectForMultiWriter;
                    
                    /// Remove Erio/Rio bus data
                    RemoveEioRioBusData(PServerProxyData.Project, erioBusNumber, existingErioDropNumbersList);
                    
                    // The premium local-bus cleanup runs only after the bus drops have been
                    // deleted, and only when this flag is set.
                    if (isM580ApplicationAsInputOnlyPremium)
                    {
                        /// Remove LocalBus Premium data
                        RemoveLocalBusPremiumData(PServerProxyData.Project, existingLocalRacksWithAuxiliaryRackDictionary);
                    }

                    createProjectStatus = true;
                }
            }
            catch (Exception e)
            {
                // The original exception is only logged. The thrown exception carries a fixed
                // message, so a SOCConveterException from a helper is replaced by this one.
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(CreateProject),e);
                throw new SOCConveterException("New Unity Project creation Failed");
            }

            return createProjectStatus;
        }

        /// <summary>
        /// Replaces the main rack with the x80 rack
        /// </summary>
        /// <param name="x80RackPartNumber"></param>
        public void ReplaceMainRack(string x80RackPartNumber)
        {
            try
            {
                // This assumes the current main rack is the BME 12-slot rack, since that name is
                // passed as the old name.
                ReplaceRack(PServerProxyData.Project, PServerConstants.M580Bme12SlotRack, GetRackNumberWithSpace(x80RackPartNumber));
            }
            catch (Exception e)
            {
                // The error is only logged, so the caller gets no sign that the replacement
                // failed.
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(ReplaceMainRack),e);
            }
        }
        /// <summary>
        /// export project
        /// </summary>
        /// <param name="exportFilePath"></param>
        public void ExportProject(string exportFilePath)
        {
            try
            {
                ((IProject2)PServerProxyData.Project)?.Export(exportFilePath, ExportOption);
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(ExportProject), e);
                throw new SOCConveterException("ExportProject Failed");
            }
            finally
            {
                // This runs after both a successful and a failed export, so the shared project is
                // closed and released after every export attempt.
                CloseAndReleaseProject();
            }
        }


        [ExcludeFromCodeCoverage]
        private string GetRackNumberWithSpace(string rackNumber)
        {
            // This is the fallback for any part number not listed below, including null, which a
            // string switch sends to the default case.
            string rackNumberWithSpace = PServerConstants.M580Bmx12SlotRack;
            // Maps a catalogue part number to its rack constant. For example, "BMEXBP0800" yields
            // M580Bme8SlotRack and "BMXXBP1600" yields M580Bmx16SlotRack.
            switch (rackNumber)
            {
                case "BMEXBP0400":
                    rackNumberWithSpace = PServerConstants.M580Bme4SlotRack;
                    break;
                case "BMEXBP0602":
                    rackNumberWithSpace = PServerConstants.M580Bme6SlotRack;
                    break;
                case "BMEXBP0800":
                    rackNumberWithSpace = PServerConstants.M580Bme8SlotRack;
                    break;
                case "BMEXBP1002":
                    rackNumberWithSpace = PServerConstants.M580Bme10SlotRack;
                    break;
                case "BMEXBP1200":
                    rackNumberWithSpace = PServerConstants.M580Bme12SlotRack;
                    break;
                case "BMXXBP0400":
                    rackNumberWithSpace = PServerConstants.M580Bmx4SlotRack;
                    break;
                case "BMXXBP0600":
                    rackNumberWithSpace = PServerConstants.M580Bmx6SlotRack;
                    break;
                case "BMXXBP0800":
                    rackNumberWithSpace = PServerConstants.M580Bmx8SlotRack;
                    break;
                case "BMXXBP1200":
                    rackNumberWithSpace = PServerConstants.M580Bmx12SlotRack;
                    break;
                case "BMXXBP1600":
                    rackNumberWithSpace = PServerConstants.M580Bmx16SlotRack;
                    break;
                default:
                    rackNumberWithSpace = PServerConstants.M580Bmx12SlotRack;
                    break;
            }
            return rackNumberWithSpace;
        }

        /// <summary>
        /// Removes existing Erio buses/droups by using erioBusNumber and existingErioDropNumbersList passed as input
        /// Note : Expected Inputs are collected during UMC to UMAS conversion and passed as input
        /// Erio Drop numbers are collected +1 to the original drop numbers
        /// This method ensures that the known erio buses/droups added by default in M580 Project are removed
        /// for project to either continue or to import M580 on top of UnityProject of X80
        /// </summary>
        /// <param name="project"></param>
        /// <param name="erioBusNumber"></param>
        /// <param name="existingErioDropNumbersList"></param>
        private bool RemoveEioRioBusData(Project project, int erioBusNumber, List<int> existingErioDropNumbersList)
        {
            // Stays false only when the project has no configuration. An empty drop list deletes
            // nothing but still returns true, and a null list makes the foreach throw, which is
            // rethrown as SOCConveterException.
            bool removeEioRioBusStatus = false;
            IConfiguration2 projectConfiguration = null;
            IBuses buses = null;
            IBus busToBeRemoved = null;
            IConfNode topoAddress = null;
            IConfNodes confNodes = null;
            IDrops droupList = null;

            try
            {
                using (var comDisposer = new COMDisposer())
                {
                    projectConfiguration = comDisposer.Handle(project.Configuration);
                    if (projectConfiguration != null)
                    {
                        buses = comDisposer.Handle(projectConfiguration.InternalBuses);
                        // Unlike the local-bus and rack methods, which use bus 0, this looks the
                        // bus up by the caller's bus number.
                        busToBeRemoved = comDisposer.Handle(buses.Item(erioBusNumber, ExtendedNumber, ExtendedNumber));
                        // The bus object is handled again as a configuration node so that its
                        // children can be listed.
                        topoAddress = comDisposer.Handle(busToBeRemoved);
                        confNodes = comDisposer.Handle(topoAddress?.ChildrenList());
                        // The children list is used as the drop collection that DeleteChild works
                        // on.
                        droupList = comDisposer.Handle(confNodes);

                        foreach (var index in existingErioDropNumbersList)
                        {
                            // Deletes happen in list order, one call per entry. A duplicate entry
                            // leads to a second DeleteChild call for the same number.
                            droupList?.DeleteChild(index);
                        }

                        removeEioRioBusStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(RemoveEioRioBusData), ex);
                throw new SOCConveterException("RemoveEioRioBusData Failed");
            }

            return removeEioRioBusStatus;
        }

        /// <summary>
        /// Removes existing LocalBus Premium data as below by using existingLocalRacksWithAuxiliaryRackDictionary passed as input
        /// Actual Data of Local Bus Backplanes
        ///
        ///        Address | Type         | Label         | Current Version | Expected Version | Reference
        ///        ~0.0     | M580 CPU     | BMEP584040    | 01.00           |                  | TM573458_UM
        ///        ~0.1     | Local I/O    | 131074        |                 |                  |
        ///        ~0.2     | Local I/O ES |               |                 |                  |
        ///        ~0.2.1   | Local I/O    | BMEAHI0812    | 01.00           |                  | TM573458_UM
        ///        ~0.2.2   | Local I/O    | BMEAHO0412    | 01.00           |                  | TM573458_UM
        ///
        /// After the remove we need to retain  | Address           | Type         | Label         | Current Version | Expected Version | Reference
        ///                                     | 0.1               | Local I/O    | 131074        |                 |                  |
        ///                                     | 0.2               | Local I/O ES |               |                 |                  |
        ///
        /// </summary>
        /// <param name="project"></param>
        /// <param name="existingLocalRacksWithAuxiliaryRackDictionary"></param>
        private bool RemoveLocalBusPremiumData(Project project, Dictionary<int,int> existingLocalRacksWithAuxiliaryRackDictionary)
        {
            bool removeLocalBusPremiumStatus = false;
            IConfiguration2 projectConfiguration = null;
            IBuses buses = null;
            IBus localBusToBeRemoved = null;
            IConfNode topoAddress = null;
            IConfNodes confNodes = null;
            IDrops droupList = null;
            IDrop drop = null;
            IRacks racks = null;

            try
            {
                using (var comDisposer = new COMDisposer())
                {
                    projectConfiguration = comDisposer.Handle(project.Configuration);
                    if (projectConfiguration != null)
                    {
                        buses = comDisposer.Handle(projectConfiguration.InternalBuses);
                        // Bus 0, and then drop 0 on it, hold the local racks that are removed
                        // below.
                        localBusToBeRemoved = comDisposer.Handle(buses.Item(0, ExtendedNumber, ExtendedNumber));
                        topoAddress = comDisposer.Handle(localBusToBeRemoved);
                        confNodes = comDisposer.Handle(topoAddress?.ChildrenList());
                        droupList = comDisposer.Handle(confNodes);
                        drop = comDisposer.Handle(droupList.Item(0, -1, -1));
                        racks = comDisposer.Handle(drop.Racks);
                        _ = racks.Count;

                        // Each key is a main rack number. A value of 1 also deletes the rack at
                        // extended address 1 under the same number, while any other value deletes
                        // only the main rack. A null dictionary throws and is rethrown.
                        foreach (var index in existingLocalRacksWithAuxiliaryRackDictionary)
                        {
                            racks?.DeleteChild(index.Key); //main rack
                            //Delete Auxiliary rack also if Premium
                            if (index.Value == 1)
                            {
                                racks?.DeleteChild(index.Key, 1);
                            }
                        }

                        removeLocalBusPremiumStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(RemoveLocalBusPremiumData), ex);
                throw new SOCConveterException("RemoveLocalBusPremiumData Failed");
            }

            return removeLocalBusPremiumStatus;
        }

        /// <summary>
        /// Adds X80 rack Version 1.0 to the project with the topo number passed as input
        /// </summary>
        /// <param name="topoNumber"></param>
        /// <returns>newly added routerTopoAddress</returns>
        public string AddRack(int topoNumber, string rackPartNumber)
        {
            // Unlike ReplaceRack, this has no null checks along the chain, so a missing
            // configuration, bus or drop throws and is rethrown as SOCConveterException.
            IConfiguration2 projectConfiguration = default;
            IBuses buses = default;
            IBus bus = default;
            IConfNode topoAddress = default;
            IConfNodes confNodes = default;
            IDrops droupList = default;
            IDrop drop = default;
            IRacks rackList = default;
            string newRouterTopoAddress = string.Empty;
            try
            {
                COMDisposer comDisposer = new COMDisposer();
                using (comDisposer)
                {
                    projectConfiguration = comDisposer.Handle(PServerProxyData.Project.Configuration);
                    buses = comDisposer.Handle(projectConfiguration.InternalBuses);
                    // Always goes to bus 0 and then drop 0, the same local drop that ReplaceRack
                    // edits.
                    bus = comDisposer.Handle(buses.Item(PServerConstants.ConstantZero, PServerConstants.ConstantNegativeOne, PServerConstants.ConstantNegativeOne));
                    topoAddress = comDisposer.Handle(bus);
                    confNodes = comDisposer.Handle(topoAddress.ChildrenList());
                    droupList = comDisposer.Handle(confNodes);
                    drop = comDisposer.Handle(droupList.Item(PServerConstants.ConstantZero, PServerConstants.ConstantNegativeOne, PServerConstants.ConstantNegativeOne));
                    rackList = comDisposer.Handle(drop.Racks);
                    // Adds the rack at the given topo number, extended address 0 and version
                    // "01.00", then returns the new rack's TopoAddress. For example, AddRack(2,
                    // "BMXXBP0800") adds M580Bmx8SlotRack at position 2.
                    newRouterTopoAddress = ((IRack)comDisposer.Handle(rackList.AddChild(topoNumber, 0, GetRackNumberWithSpace(rackPartNumber), "01.00"))).TopoAddress;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(AddRack), ex);
                throw new SOCConveterException("AddRack Failed");
            }
            return newRouterTopoAddress;
        }

        /// <summary>
        /// Replaces the main Rack to be used from topo address 0.0 of the project
        /// </summary>
        /// <param name="project"></param>
        /// <param name="oldRackName"></param>
        /// <param name="newRackName"></param>
        public bool ReplaceRack(Project project, string oldRackName, string newRackName)
        {
            // Becomes true whenever a configuration exists. Because of the null-conditionals
            // below, a missing bus, drop or rack list skips ReplaceChild and still reports true.
            bool replaceRackStatus = false;
            IConfiguration2 projectConfiguration = null;
            IBuses buses = null;
            IBus bus = null;
            IConfNode topoAddress = null;
            IConfNodes confNodes = null;
            IDrops droupList = null;
            IDrop drop = null;
            IRacks rackList = null;

            try
            {
                COMDisposer comDisposer = new COMDisposer();
                using (comDisposer)
                {
                    projectConfiguration = comDisposer.Handle(project.Configuration);
                    if (projectConfiguration != null)
                    {
                        buses = comDisposer.Handle(projectConfiguration.InternalBuses);
                        /// Always Ethernet bus is at index 0
                        bus = comDisposer.Handle(buses.Item(0, ExtendedNumber, ExtendedNumber));
                        topoAddress = comDisposer.Handle(bus);
                        confNodes = comDisposer.Handle(topoAddress?.ChildrenList());
                        droupList = comDisposer.Handle(confNodes);
                        /// Always first Drop on the Ethernet bus is at index 0
                        drop = comDisposer.Handle(droupList?.Item(0, ExtendedNumber, ExtendedNumber));
                        rackList = comDisposer.Handle(drop?.Racks);
                        /// Always the main rack is at index 0
                        comDisposer.Handle(rackList?.ReplaceChild(PServerConstants.M580MainRackTopoAddress, PServerConstants.M580MainRackExtAddress, oldRackName, PServerConstants.M580MainRackVersion, newRackName, PServerConstants.M580MainRackVersion));
                        replaceRackStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(PServerProjectProxy), nameof(ReplaceRack), ex);
                throw new SOCConveterException("ReplaceRack Failed");
            }
            return replaceRackStatus;
        }

        #endregion

        #region Private Methods

        private void CloseAndReleaseProject()
        {
            // Closing and releasing are left to the shared data object, which owns the project's
            // lifetime.
            PServerProxyData.CloseAndReleaseProject();
        }

        #endregion
    }
}

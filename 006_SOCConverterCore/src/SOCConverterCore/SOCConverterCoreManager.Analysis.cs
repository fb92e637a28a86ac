/*
 * Runs the analysis pass of a legacy PLC project before conversion. It validates that the chosen
 * conversion type fits the project's family and target hardware, and stops with a resource-text
 * exception when a rule is broken. It then analyses programs, configuration and rack I/O, and
 * writes the benefit-estimation workbook and evaluation report. Analyze drives the whole sequence
 * and pushes progress through ProgressUpdateHandler, whose range it narrows before each phase. The
 * helpers share the manager's fields (_unityModel, selectedProjectType, selectedBMENOC and the
 * _isXxxAsInput flags), so they depend on Analyze having set those fields first.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Xml;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCConverter;
using SOCConverter.DummyDFB;
using SOCConverter.IoScanning;
using SOCConverterInterfaces;
using SOCInterfaces;
using Resources = SOCResources.Resources;
using SOCUtility;
using SOCUtility.Constants;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.Statistics;
using UnityDataModel;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using Analyzer = SOCUtility.Statistics.Analyzer;

#endregion

namespace SOCConverterCore
{
	public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
	{
		#region Public methods

		public void Analyze(EnumConstants.SupportedLegacyProjectTypes projectType)
		{
			// Clears the results of any earlier run before the BenefitEstimation collections and
			// the shared Analyzer are reset below, so data from a previous project cannot leak
			// into this report.
			ResetDataForFreshAnalyze();

			BenefitEstimation.InformationAvailable = false;
			BenefitEstimation.UnsupportedModuleListTuples.Clear();
			BenefitEstimation.SectionDescListTuples.Clear();
			BenefitEstimation.IoScannerDictionary.Clear();

			// Reset conversion mode to default
			_SOCUtilityMgr.GetConverterSettingsManager().ResetConversionMode();

			// The path is kept in a local because the report and estimation calls in every family
			// branch need it.
			var filePath = UnityfilePath;

			originalUnityFilePath = UnityfilePath;
			currentPerc = 0;

			// Every run starts from this default target CPU. For M340 targets, SetCpuType then
			// records its own CPU choice in BenefitEstimation and the settings manager.
			_targetCPUSettings = TargetCPU.BMEP586040;

			Analyzer.GetInstance().ResetAnalyzer();

			// Progress during setup is confined to the 0–20 band. Each later family phase narrows
			// the band again, to 20–50, 50–70 and 70–100.
			ProgressUpdateHandler.CustomizeRange(0, 20);

			RaiseProgressUpdateWithInformation(currentPerc, "AnalyzeHeaderTxt", "AnalyzeProgress");
			RaiseProgressUpdateWithInformation(currentPerc, "AnalyzeProject_Progress");
			RaiseProgressUpdateWithInformation(20, "AnalyzeProject_Progress");

			//Set the conversion option in SOCUtilityManager
			selectedProjectType = projectType;
			SOCUtilityManager.GetSOCUtility().SetSelectedConversionOption(selectedProjectType);
			// Runs before Initialize and before the family-specific checks, so the M340 CPU choice
			// is already recorded when they run.
			SetCpuType(projectType);

			Initialize();

			// The family string read here picks the branch below, and it is checked against
			// projectType first. An unsupported pair throws before any validation or analysis
			// starts.
			var projectFamily = _unityModel.GetProjectFamily();

			CheckForPlatformCompatibility(projectType, projectFamily);



			// Premium to M340 checks: at most four racks (auxiliary racks included), an allowed
			// source CPU, and a free neighbouring slot for each two-slot replacement module.
			if (projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
			{
				selectedBMENOC = "BMXNOE0100_2";
				PerformRackValidation();
				ValidateCpusForM340Conversion();
				ValidateSlotEmptyForPremiumIoReplacingWith2X80();
			}

			// Quantum to M340 rejects CPUs outside the allowed list, a present RIO head, and any
			// DIO bus that holds racks.
			if (projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
			{
				selectedBMENOC = "BMXNOE0100_2";
				PerformQuantumToM340Validation();
			}

			if (projectType == EnumConstants.SupportedLegacyProjectTypes.M340UnityToM580Unity)
			{
				PerformM340ToM580Validation();
				NoeSlotPositionsValidation();

			}

			// Every M580 target takes the NOC selection from the project version. A version at or
			// above the 13.1 constant gets BMENOC0301_4, and anything lower gets BMENOC0301_3. For
			// M340UnityToM580Unity this runs after the slot-1 and NOE checks above, so it only
			// runs once those checks pass.
			if (projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity ||
				projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumPL7ToM580Unity ||
				projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity ||
				projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity ||
				projectType == EnumConstants.SupportedLegacyProjectTypes.M340UnityToM580Unity)
			{
				if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_13_1)
				{
					selectedBMENOC = "BMENOC0301_4";
				}

				else
				{
					selectedBMENOC = "BMENOC0301_3";
				}
			}


			// These family-independent steps run before any family branch. The initial-value count
			// and the I/O scanning checks therefore belong to every report.
			UpdateInitialValueAnalysisData();
			VerifyMaxIoScanlinesSupported();
			VerifyIoScanlinesMaxConfigurationCheck();
			BenefitEstimation.IoScannerDictionary = IoScanningAnalyzeHelper.GetIoScanningConfiguredSlots(_unityModel.UnityXmlDoc, _unityModel.GetProjectFamily());

			RaiseProgressUpdateWithInformation(100, "AnalyzeBlocks_Progress");
			// The handler is built from the fully initialised model. Its analysis of unsupported
			// blocks only logs failures, so a problem there does not stop the run.
			dummyDfbHandler = new LegacyToM580DummyDfbHandler(_unityModel);
			AnalyzeEmptyDfbsCreationRequiredForUnSupportedBlocks();
			// The compatibility check has already limited the family to Premium, Quantum, M580 or
			// Micro Basic. Each branch analyses what that family needs and then writes the same
			// three workbook updates and a report tagged with a family label.
			if (projectFamily.Equals("Premium"))
			{
				LogManager.WriteMessage("Premium Input Project is selected.");

				ProgressUpdateHandler.CustomizeRange(20, 50);
				SendAnalysingProgramsProgress();
				//Analyzing Programs
				_SOCConverterMgr.GetProgramConverter()
					.Analyze(_unityModel, new AnalyzeConvertDependencyData(new List<DfbData>(), new List<string>(), new TopologicalAddrHandler(_unityModel)));

				ProgressUpdateHandler.CustomizeRange(50, 70);
				SendReadingConfigurationProgress();
				var excelPath = GetEstimationFilePath(filePath);

				var rackNodesList = _unityModel.UnityXmlDoc.GetElementsByTagName("rackATS");
                // Gets its count from the rackATS elements found anywhere in the project XML,
                // minus one.
                QuantumHardwareConfiguration.PremiumLocalIoRacks = rackNodesList.Count - 1;
				VerifyIOModulesInPremiumBaseRack(rackNodesList);
				ValidatePremiumLocalX80Replacement();
				// The main-rack Ethernet adapter check applies only to the Premium to M340
				// conversion. The extension-rack checks that follow run for every Premium
				// conversion.
				if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
				{
					VerifyEthernetAdapterPresentMainRackForM340(rackNodesList);
				}
				SendAnalysingRackIoProgress();

				RemoveUnsupportedPremiumModules(rackNodesList, "Analyze");
				VerifyEthernetAdapterPresentExtRack();
				ValidatePremiumCommunicationModuleMainAuxillaryRack();
				VerifyAsiAdapterPresentExtRack();
				UnsupportedPremiumModuleListDetail();
				// Must come after UnsupportedPremiumModuleListDetail, which fills the list that is
				// handed over here.
				BenefitEstimation.UnsupportedModuleListTuples = _unsupportedPremiumModuleTuples;
				ProgressUpdateHandler.CustomizeRange(70, 100);
				SendAnalysingReportsProgress();
				var analysisData = Analyzer.GetInstance().AnalysisData;
				var unsupportedVariablesList = _unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
				BenefitEstimation.UpdateBenefitEstimationExcel(excelPath, analysisData, unsupportedVariablesList);
				BenefitEstimation.UpdateBenefitEstimationExcelforSystemBit(excelPath, analysisData, _unityModel);
				BenefitEstimation.UpdateBenefitEstimationExcelforIntialValue(excelPath, _unityModel);
				BenefitEstimation.CreateEvaluationReport(_unityModel, analysisData, filePath, "Premium");
				RaiseProgressUpdateWithInformation(50);
			}
			else if (projectFamily.Equals("Quantum"))
			{
				LogManager.WriteMessage("Quantum Input Project is selected.");
				ProgressUpdateHandler.CustomizeRange(20, 50);
				SendAnalysingProgramsProgress();
				_SOCConverterMgr.GetProgramConverter().Analyze(_unityModel, new AnalyzeConvertDependencyData(new List<DfbData>(), new List<string>(), new TopologicalAddrHandler(_unityModel)));
				ProgressUpdateHandler.CustomizeRange(50, 70);
				SendReadingConfigurationProgress();
				// The HSBY and EIO-rack checks and PreparationForQuantumApplication fill
				// QuantumHardwareConfiguration. The two mapping-manager calls below read the drop
				// list and HSBY flag from it.
				VerifyHsbyQuatumCpuPresence();
				VerifyHsbyQuatumCpuWithSpecialTasks();
				VerifyMaxEioRacksInConfiguration();
				PreparationForQuantumApplication();

				//The below function is called just to update the available Eio Drops in EIO Manger for further traversing logic which is 
				//representation of the Module LogicalAddressByte to the new HW get the new LogicalAddressByte 
				HwIoModulesMappingManager.SetAvailableEioDrops(QuantumHardwareConfiguration.AvailableErioDropNumbersList);
				HwIoModulesMappingManager.SetHsbyInfoOfCpu(QuantumHardwareConfiguration.IsHsbyQuatumCpu);


				SendAnalysingRackIoProgress();

				UnsupportedQuantumModuleListDetail();
				BenefitEstimation.UnsupportedModuleListTuples = _unsupportedQuantumModuleTuples;
				// Gives the report the MAST sections that carry remote-drop I/O bindings.
				BenefitEstimation.SectionDescListTuples = UpdateSectionNameWithRemoteDropIo();
				ProgressUpdateHandler.CustomizeRange(70, 100);
				SendAnalysingReportsProgress();
				var excelPath = GetEstimationFilePath(filePath);
				var analysisData = Analyzer.GetInstance().AnalysisData;
				var unsupportedVariablesList = _unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
				BenefitEstimation.UpdateBenefitEstimationExcel(excelPath, analysisData, unsupportedVariablesList);
				BenefitEstimation.UpdateBenefitEstimationExcelforSystemBit(excelPath, analysisData, _unityModel);
				BenefitEstimation.UpdateBenefitEstimationExcelforIntialValue(excelPath, _unityModel);
				BenefitEstimation.CreateEvaluationReport(_unityModel, analysisData, filePath, "Quantum");
				RaiseProgressUpdateWithInformation(50);

				// The flag is set only after the whole Quantum analysis has finished without
				// throwing.
				if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
				{
					_isQuantumToM340 = true;
				}
			}
			else if (projectFamily.Equals("M580"))
			{
				// The input-family flags are set on both the model and this manager, so later
				// conversion code can read either one.
				_unityModel.IsM580ApplicationAsInput = true;
				_isM580AsInput = true;
				LogManager.WriteMessage("M580 Input Project is selected.");
				ProgressUpdateHandler.CustomizeRange(20, 50);
				SendAnalysingProgramsProgress();
				_SOCConverterMgr.GetProgramConverter().Analyze(_unityModel, new AnalyzeConvertDependencyData(new List<DfbData>(), new List<string>(), new TopologicalAddrHandler(_unityModel)));
				ProgressUpdateHandler.CustomizeRange(50, 70);
				SendReadingConfigurationProgress();
				PreparationForM580Application();
				// Marks the input as Premium-only when PreparationForM580Application found local
				// racks but no Quantum ERIO drops. For example, two local racks and zero drops
				// sets both flags, while any drop leaves them unset.
				if (PremiumHardwareConfiguration.ExistingLocalRacksNumbersList.Count > 0 && QuantumHardwareConfiguration.ExistingQuantumErioDropNumbersList.Count <= 0)
				{
					_unityModel.IsM580ApplicationAsInputOnlyPremium = true;
					_isM580AsInputWithOnlyPremium = true;
				}
				//The below function is called just to update the available Eio Drops in EIO Manger for further traversing logic which is 
				//representation of the Module LogicalAddressByte to the new HW get the new LogicalAddressByte 
				HwIoModulesMappingManager.SetAvailableEioDrops(QuantumHardwareConfiguration.AvailableErioDropNumbersList);
				HwIoModulesMappingManager.SetHsbyInfoOfCpu(QuantumHardwareConfiguration.IsHsbyQuatumCpu);
				SendAnalysingRackIoProgress();
				ProgressUpdateHandler.CustomizeRange(70, 100);
				SendAnalysingReportsProgress();
				var excelPath = GetEstimationFilePath(filePath);
				var analysisData = Analyzer.GetInstance().AnalysisData;
				// Only the M580 and Micro Basic branches tolerate a null variable-instances result
				// here. Premium and Quantum dereference it directly.
				var unsupportedVariablesList = _unityModel.GetVariableInstancesData()?.UnityElmentaryVariablesNeedAlignmentCorrection;
				BenefitEstimation.UpdateBenefitEstimationExcel(excelPath, analysisData, unsupportedVariablesList);
				BenefitEstimation.UpdateBenefitEstimationExcelforSystemBit(excelPath, analysisData, _unityModel);
				BenefitEstimation.UpdateBenefitEstimationExcelforIntialValue(excelPath, _unityModel);
				BenefitEstimation.CreateEvaluationReport(_unityModel, analysisData, filePath, "M580/M340");
				RaiseProgressUpdateWithInformation(50);
			}
			else if (projectFamily.Equals("Micro Basic"))
			{
				// Micro Basic input skips program analysis, configuration reading and rack checks,
				// and goes straight to the 70–100 reporting band.
				_unityModel.IsM340ApplicationAsInput = true;
				_isM340AsInput = true;
				ProgressUpdateHandler.CustomizeRange(20, 100);
				ProgressUpdateHandler.CustomizeRange(70, 100);
				SendAnalysingReportsProgress();
				var excelPath = GetEstimationFilePath(filePath);
				var analysisData = Analyzer.GetInstance().AnalysisData;
				var unsupportedVariablesList = _unityModel.GetVariableInstancesData()?.UnityElmentaryVariablesNeedAlignmentCorrection;
				BenefitEstimation.UpdateBenefitEstimationExcel(excelPath, analysisData, unsupportedVariablesList);
				BenefitEstimation.UpdateBenefitEstimationExcelforSystemBit(excelPath, analysisData, _unityModel);
				BenefitEstimation.UpdateBenefitEstimationExcelforIntialValue(excelPath, _unityModel);
				BenefitEstimation.CreateEvaluationReport(_unityModel, analysisData, filePath, "M340");
			}
			else
			{
				throw new Exception("Unknown Family");
			}

			// Runs only after the selected family branch has finished without an exception, and
			// then reports completion at 100%.
			UpdateCpuSelectionData();
			currentPerc = 100;
			RaiseProgressUpdateWithInformation(currentPerc, "AnalyzeHeaderTxt", "AnalyzeCompleted");
		}

		[ExcludeFromCodeCoverage]
		private void NoeSlotPositionsValidation()
		{
			// Fails the M340 to M580 analysis when the model has already flagged an NOE in a slot
			// that is invalid on the target.
			if (_unityModel.NoeSlotNumberInvalidInTarget)
			{
				throw new SOCConveterException(Resources.ResourceLoader.GetResource("NoePositionInvalid") as string);
			}
		}

		private void ValidateSlotEmptyForPremiumIoReplacingWith2X80()
		{
			// PremiumToM340Unity only: each of these modules has its replacement occupying two X80
			// slots, so the slot to its right must be free and it may not sit in the rack's last
			// slot.
			var replacementModules = new List<string> { "TSXAEY1600", "TSXDEY16A5", "TSXAEY1614" };
			// The XPath lookups run on a deep copy of the project XML. Racks come from the first
			// drop of the model's first XBus, and each rack is matched to its rackATS node by
			// position.
			var unityXmlDoc = (XmlDocument)_unityModel.UnityXmlDoc.CloneNode(true);
			foreach (var rack in _unityModel.Plc.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBus][0].DropsInBus[0].RacksInDrop)
			{
				var rackNode = unityXmlDoc.SelectSingleNode(string.Format("//rackATS[equipInfo/@position='{0}']", rack.Position));
				if (rackNode != null)
				{
					var modulesInRack = rackNode.SelectNodes("./moduleATS");
					foreach (XmlNode module in modulesInRack)
					{
						var partNumber = module.SelectSingleNode("./partItem/@partNumber")?.Value;
						if (!string.IsNullOrEmpty(partNumber) && replacementModules.Contains(partNumber))
						{
							// A module with no position attribute converts to 0, because
							// Convert.ToInt32 of a null string returns 0.
							var modulePosition = System.Convert.ToInt32(module.SelectSingleNode("./equipInfo/@position")?.Value);
							var rackPartNumber = rackNode.SelectSingleNode("./partItem/@partNumber")?.Value;
							// Positions past the primary rack's last slot belong to the auxiliary
							// rack, so that rack's part number sets the limit. Example: position 9
							// in a TSXRKY8 rack exceeds 6, so the auxiliary part number is used
							// and TSXRKY8EX gives 14.
							var rackIsAux = CheckDoesModuleBelongsToAuxRack(modulePosition, rackPartNumber);
							if (rackIsAux)
							{
								rackPartNumber = rackNode.SelectSingleNode("./auxiliaryRackATS/partItem/@partNumber")?.Value;
							}
							var lastSlotPosition = GetRackLastSlotPosition(rackPartNumber, rackIsAux);
							// A listed module in the last slot has no neighbour to spill into. For
							// example, position 6 in a TSXRKY8 rack throws.
							if (modulePosition == lastSlotPosition)
							{
								throw new SOCConveterException(Resources.ResourceLoader.GetResource("PremiumToM340EmptySlotCheckError") as string);
							}
							// A module at position 3 requires that no moduleATS sits at position 4
							// in the same rackATS node. Otherwise the same error is thrown.
							var nextslotPosition = modulePosition + 1;
							var nextSlotModule = rackNode.SelectSingleNode(string.Format("./moduleATS[equipInfo/@position = '{0}']", nextslotPosition));
							if (nextSlotModule != null)
							{
								throw new SOCConveterException(Resources.ResourceLoader.GetResource("PremiumToM340EmptySlotCheckError") as string);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares against the primary rack's last slot with no auxiliary offset. An unknown part
		/// number gives a last slot of 0, so any position above 0 counts as auxiliary.
		/// </summary>
		private bool CheckDoesModuleBelongsToAuxRack(int modulePosition, string primaryRackPartNumber)
		{
			var primaryRackLastSlotPosition = GetRackLastSlotPosition(primaryRackPartNumber, false);
			if (modulePosition > primaryRackLastSlotPosition)
			{
				return true;
			}
			return false;
		}

		[ExcludeFromCodeCoverage]
		private int GetRackLastSlotPosition(string rackPartNumber, bool rackIsAux)
		{
			// Auxiliary-rack slots are numbered after an offset of 8. Each size maps to its last
			// slot, so a TSXRKY12 gives 10 on the primary rack and 18 as an auxiliary rack.
			var auxSlotOffset = 8;
			var slotOffset = 0;
			var rackTSXRKY4 = 2;
			var rackTSXRKY6 = 4;
			var rackTSXRKY8 = 6;
			var rackTSXRKY12 = 10;

			var posibleSlotOffset = slotOffset;
			if (rackIsAux)
			{
				posibleSlotOffset = auxSlotOffset;
			}

			switch (rackPartNumber)
			{
				case "TSXRKY4EX":
					return posibleSlotOffset + rackTSXRKY4;
				case "TSXRKY6EX":
				case "TSXRKY6":
				case "TSXRKY6E":
					return posibleSlotOffset + rackTSXRKY6;
				case "TSXRKY8EX":
				case "TSXRKY8":
				case "TSXRKY8E":
					return posibleSlotOffset + rackTSXRKY8;
				case "TSXRKY12E":
				case "TSXRKY12":
				case "TSXRKY12EX":
					return posibleSlotOffset + rackTSXRKY12;
			}
			// Any part number not in the switch gives 0.
			return 0;
		}

		private void PerformM340ToM580Validation()
		{
			// The M340 to M580 conversion is refused when the model reports a module at slot 1.
			if (_unityModel.M340HasModuleAtSlot_1)
			{
				throw new SOCConveterException(Resources.ResourceLoader.GetResource("M340HasModuleAtSlot1") as string);
			}
		}

		private void PerformQuantumToM340Validation()
		{
			ValidateCpusForM340Conversion();
			ValidateRioBusForM340Conversion();
			ValidateDioBusForM340Conversion();

		}

		[ExcludeFromCodeCoverage]
		private void ValidateDioBusForM340Conversion()
		{
			// Absence of a DIO bus category leaves dioBuses null, and the == true comparison then
			// yields false. A bus counts as present only if some drop in it holds at least one
			// rack.
			_unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.DIObus, out List<IBus> dioBuses);
			bool isDioBusPresent = dioBuses?.Any(db => db.DropsInBus?.Count > 0 && db.DropsInBus.Any(d => d.Value?.RacksInDrop?.Count > 0)) == true;

			if (isDioBusPresent)
			{
				throw new SOCConveterException(Resources.ResourceLoader.GetResource("QuantumToM340DioError") as string);
			}
		}

		[ExcludeFromCodeCoverage]
		private void ValidateRioBusForM340Conversion()
		{
			// Any RIO head in the Quantum project blocks conversion to M340.
			if (_unityModel.RioHeadPresent)
			{
				throw new SOCConveterException(Resources.ResourceLoader.GetResource("QuantumToM340RioError") as string);
			}
		}

		private void ValidateCpusForM340Conversion()
		{
			var plcPartNumber = _unityModel.Plc.PartNumber;

			// Only the two M340 conversion types restrict the source CPU. Quantum allows two part
			// numbers and Premium allows four, compared exactly and case-sensitively. Every other
			// project type returns without checks.
			if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
			{
				if (!plcPartNumber.Equals("140CPU31110") && !plcPartNumber.Equals("140CPU43412A/U"))
				{
					throw new SOCConveterException(Resources.ResourceLoader.GetResource("M340ProcessorError") as string);
				}
			}
			else if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
			{
				if (!plcPartNumber.Equals("TSXP57104M") && !plcPartNumber.Equals("TSXP57154M") && !plcPartNumber.Equals("TSXP570244M") && !plcPartNumber.Equals("TSXP572634M"))
				{
					throw new SOCConveterException(Resources.ResourceLoader.GetResource("M340ProcessorError") as string);
				}
			}
			else
			{
				return;
			}
		}


		/// <summary>
		/// Method to Set Cpu Type depending on the OutputFamily
		/// </summary>
		/// <param name="projectType">The project type</param>
		private void SetCpuType(EnumConstants.SupportedLegacyProjectTypes projectType)
		{
			// The conversion type is always recorded in BenefitEstimation. The CPU is fixed only
			// for the two M340 targets, and the same value is written to the estimation and to the
			// converter settings.
			BenefitEstimation.SetConversionType(projectType);

			if (projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity || projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
			{
				BenefitEstimation.SelectedCpuType = selectedCpuType = "BMX P34 20302";
				SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().SetCpu(selectedCpuType);
			}
		}

		private void PerformRackValidation()
		{
			// Reads only the first drop of the first XBus. Each rack counts once and once more if
			// it has an auxiliary rack, so three racks with two auxiliaries total 5 and fail the
			// limit of 4.
			IBus localBus = _unityModel.Plc.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBus][0];
			if (localBus != null)
			{
				IList<IRack> rackList = localBus.DropsInBus[0].RacksInDrop;
				int totalRackCount = 0;
				foreach (var rack in rackList)
				{
					totalRackCount++;
					if (rack.AuxillaryRack != null)
					{
						totalRackCount++;
					}
				}

				if (totalRackCount > 4)
				{
					throw new SOCConveterException(Resources.ResourceLoader.GetResource("AnalyzeFailedForPremiumRacksCount") as string);
				}
			}
		}

		#endregion


		#region Private methods

		/// <summary>
		/// An empty string for either key means that text is left unset on the event. Non-empty
		/// keys are resolved through the resource loader, so the header and detail arguments are
		/// resource names, not display text.
		/// </summary>
		private void RaiseProgressUpdateWithInformation(double progressPercent, string headerText = "", string detailText = "")
		{
			if (headerText == string.Empty && detailText == string.Empty)
			{
				ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressPerc = progressPercent });
			}
			else if (headerText != string.Empty && detailText == string.Empty)
			{
				ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
				{
					ProgressPerc = progressPercent,
					ProgressTextHeader = Resources.ResourceLoader.GetResource(headerText) as string
				});
			}
			else if (headerText == string.Empty && detailText != string.Empty)
			{
				ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
				{
					ProgressPerc = progressPercent,
					ProgressTextDetail = Resources.ResourceLoader.GetResource(detailText) as string
				});
			}
			else
			{
				ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
				{
					ProgressPerc = progressPercent,
					ProgressTextHeader = Resources.ResourceLoader.GetResource(headerText) as string,
					ProgressTextDetail = Resources.ResourceLoader.GetResource(detailText) as string
				});
			}
		}

		/// <summary>
		/// Each Send…Progress method raises a header-only update and then a progress event with the
		/// same header text. The percentage is fixed (20, or 50 for rack I/O) rather than derived.
		/// </summary>
		private void SendAnalysingProgramsProgress()
		{
			ProgressUpdateHandler.RaiseHeaderUpdateEvent(new ProgressUpdateparameters
			{
				ProgressTextHeader = Resources.ResourceLoader.GetResource("AnalyzePrograms_Progress") as string
			});
			ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
			{
				ProgressPerc = 20,
				ProgressTextHeader = Resources.ResourceLoader.GetResource("AnalyzePrograms_Progress") as string
			});

		}

		private void SendReadingConfigurationProgress()
		{
			ProgressUpdateHandler.RaiseHeaderUpdateEvent(new ProgressUpdateparameters
			{
				ProgressTextHeader = Resources.ResourceLoader.GetResource("ReadConfiguration_Progress") as string
			});
			ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
			{
				ProgressPerc = 20,
				ProgressTextHeader = Resources.ResourceLoader.GetResource("ReadConfiguration_Progress") as string
			});

		}

		private void SendAnalysingRackIoProgress()
		{
			ProgressUpdateHandler.RaiseHeaderUpdateEvent(new ProgressUpdateparameters
			{
				ProgressTextHeader = Resources.ResourceLoader.GetResource("AnalyzeRackIo_Progress") as string
			});
			ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
			{
				ProgressPerc = 50,
				ProgressTextHeader = Resources.ResourceLoader.GetResource("AnalyzeRackIo_Progress") as string
			});
		}

		private void SendAnalysingReportsProgress()
		{
			ProgressUpdateHandler.RaiseHeaderUpdateEvent(new ProgressUpdateparameters
			{
				ProgressTextHeader = Resources.ResourceLoader.GetResource("AnalyzeReports_Progress") as string
			});
			ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
			{
				ProgressPerc = 20,
				ProgressTextHeader = Resources.ResourceLoader.GetResource("AnalyzeReports_Progress") as string
			});
		}

		private void CheckForPlatformCompatibility(EnumConstants.SupportedLegacyProjectTypes projectType, string projectFamily)
		{
			// Accepts only matching pairs: Premium types need the "Premium" family, Quantum types
			// need "Quantum", M580UnityToM580Unity needs "M580", and M340UnityToM580Unity needs
			// "Micro Basic". Any other combination falls through to the exception.
			if (projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity
               || projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumPL7ToM580Unity
               || projectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
			{
				if (projectFamily.Equals("Premium"))
				{
					return;
				}
			}

			if (projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity
               || projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity
               || projectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
			{
				if (projectFamily.Equals("Quantum"))
				{
					return;
				}
			}

			if (projectType == EnumConstants.SupportedLegacyProjectTypes.M580UnityToM580Unity && projectFamily.Equals("M580"))
			{
				return;
			}

			if (projectType == EnumConstants.SupportedLegacyProjectTypes.M340UnityToM580Unity && projectFamily.Equals("Micro Basic"))
			{
				return;
			}

			throw new SOCConveterException(Resources.ResourceLoader.GetResource("AnalyzeFailedForUnSupportedPlatform") as string);

		}

		private void AnalyzeEmptyDfbsCreationRequiredForUnSupportedBlocks()
		{
			try
			{
				// Any exception from the dummy-DFB analysis is logged with this method's class and
				// name and is not rethrown, so Analyze carries on.
				dummyDfbHandler.AnalyzeEmptyDfbsCreationRequiredForUnSupportedBlocks();
			}
			catch (Exception ex)
			{
				LogManager.WriteErrorLog(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex);
			}
		}

		private void VerifyIoScanlinesMaxConfigurationCheck()
		{
			// Checks the I/O scanning nodes of the project XML against the limits for the family.
			IoScanningAnalyzeHelper.PerformMaxConfigurationCheckOnIoScanningNodes(this._unityModel.UnityXmlDoc, _unityModel.GetProjectFamily());
		}

		private List<Tuple<string, string, string>> UpdateSectionNameWithRemoteDropIo()
		{
			var sectionDesclistTuples = new List<Tuple<string, string, string>>();
			// Looks only at sections under the MAST task. A missing task or no sections gives an
			// empty list.
			var taskNode = _unityModel.UnityXmlDoc.SelectSingleNode("//logicConf/resource/taskDesc[@task=\"MAST\"]");
			var sectionDescNodes = taskNode?.SelectNodes("sectionDesc");
			if (sectionDescNodes != null)
			{
				foreach (XmlNode sectDesc in sectionDescNodes)
				{
					if (sectDesc.HasChildNodes)
					{
						// Only the first remoteDropIO child of each section is used. A missing
						// name, RIOIn or RIOOut attribute becomes null in its tuple slot rather
						// than skipping the section.
						var childNode = sectDesc.SelectSingleNode("remoteDropIO");
						if (childNode != null && sectDesc.Attributes != null && childNode.Attributes != null)
						{
							sectionDesclistTuples.Add(new Tuple<string, string, string>(sectDesc.Attributes["name"]?.Value, childNode.Attributes["RIOIn"]?.Value, childNode.Attributes["RIOOut"]?.Value));
						}
					}
				}
			}

			return sectionDesclistTuples;
		}

		private void UpdateInitialValueAnalysisData()
		{
			try
			{
				InitialValueHandler initialValueHandler = new InitialValueHandler(_unityModel);
				// Analysis-only mode is set before Initialize so the handler only counts initial
				// values. If it throws, the error is logged and _initialValueCount keeps the value
				// it had before.
				initialValueHandler.PerformOnlyAnalysis = true;
				initialValueHandler.Initialize();
				_initialValueCount = initialValueHandler.InitialValueCount;
			}
			catch (Exception ex)
			{
				LogManager.WriteErrorLog("", MethodBase.GetCurrentMethod().Name, ex);
			}
		}

		#endregion
	}
}

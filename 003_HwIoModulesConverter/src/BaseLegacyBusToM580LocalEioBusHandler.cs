/*
 * Serves as a shared base for handlers that convert legacy bus racks to M580 local or EIO racks.
 * It holds the model and validator and writes conversion messages into the model's
 * HwMigrationReportRepository. Messages come from resource templates whose placeholders are filled
 * with source module names and topological addresses. Each message is recorded as conversion data,
 * unsupported-module data and/or a conversion error. It also decides, for a source module with
 * several possible replacements, whether a chosen X80 module matches the choice stored on the drop
 * or on the rack.
 */
using System;
using System.Text;
using SOCResources.Resources;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace HwIoModulesConverter
{
    public class BaseLegacyBusToM580LocalEioBusHandler
    {
        protected IUnityModel UnityModel;
        protected ValidateChecker ValidateChecker;
        /// <summary>
        /// Starts true and changes only through SetFlagReplaceAllRacksWithBME, which derived
        /// handlers call.
        /// </summary>
        public bool addAllBmeRacks { get; private set; } = true;

        // to track whether we need to go with allBME or without BME
        public BaseLegacyBusToM580LocalEioBusHandler(IUnityModel unityModel, ValidateChecker validateChecker)
        {
            UnityModel = unityModel;
            ValidateChecker = validateChecker;
            addAllBmeRacks = true;
        }

        protected void SetFlagReplaceAllRacksWithBME(bool bChecked)
        {
            addAllBmeRacks = bChecked;
        }

        /// <summary>
        /// Method to add BCD Alert msg to the output report
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void AddBCDConfigurationOfModuleToReport(IModule module)
        {
            // Applies only to Quantum projects and to modules whose register type is BCD; the same
            // message goes to both the conversion data and the error list.
            if (module != null && UnityModel.GetProjectFamily() == "Quantum" && module.RegisterType == HardwareReplacementConstants.RegisterType.Bcd)
            {
                var data = ResourceLoader.GetResource("ReportInfoOnBcdConfiguration").ToString();
                // The resource text is used as a composite format string, with the source
                // topological address as its only argument.
                data = string.Format(data, module.SrcTopoAddress);
                UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(data);
                UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(data);
            }
        }

        /// <summary>
        /// A null template records nothing. Unsupported messages that also need an error go to the
        /// unsupported list and the error list. Every other message goes to conversion data, and
        /// also to the error list when bAddConvError is set. An unsupported message without
        /// bAddConvError is therefore recorded as conversion data only.
        /// </summary>
        public void UpdateModuleReplacementReportData(string template, string srcModuleName, string srcTopoAddress, string targetData, bool bUnSupported, bool bAddConvError)
        {
            // UnSupported Module
            if ((template != null) && template.Contains("{X80ModuleData}") && (targetData == string.Empty))
            {
                // A template that expects X80 module data, given an empty target, records nothing.
                return;
            }
            // Rewrites this module name to its spaced form before it is put into report text.
            if(srcModuleName == "TSXCSY164Advanced")
            {
				srcModuleName = "TSXCSY164 Advanced";
			}

            if (template != null)
            {
                var data = template.Replace("{SrcModuleName}", srcModuleName);
                data = data.Replace("{SrcTopoAddress}", srcTopoAddress);

                if (template.Contains("{X80ModuleData}"))
                {
                    data = data.Replace("{X80ModuleData}", targetData);
                }

                if (bUnSupported && bAddConvError)
                {
                    UnityModel.HwMigrationReportRepository.AddHwMigrationUnSupportedModuleData(data);
                    UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(data);
                }
                else
                {
                    UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(data);

                    if (bAddConvError)
                    {
                        UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(data);
                    }
                }
            }
        }

        public bool CheckDoesModuleMatchWithMultiChoiceSelection(IDrop drop, IRack rack, string srcModuleName, string srcTopoAddress, string x80ModuleName)
        {
            var bModuleMatchMultiChoice = false;
            string c584ModuleName = string.Empty;
            string m580xModuleName = string.Empty;

            if (drop != null)
            {
                // TryGetValue leaves the out value null when the name is missing, which the
                // IsNullOrEmpty checks below handle.
                drop.ModuleWithMultipleReplacementChoices.TryGetValue(srcModuleName, out c584ModuleName);
            }

            if (rack != null)
            {
                rack.ModuleWithMultipleReplacementChoices.TryGetValue(srcModuleName, out m580xModuleName);
            }

            // Returns true when the chosen X80 name equals a non-empty choice stored on either the
            // drop or the rack.
            if ((!string.IsNullOrEmpty(c584ModuleName) && (x80ModuleName == c584ModuleName)) || (!string.IsNullOrEmpty(m580xModuleName) && (x80ModuleName == m580xModuleName)))
            {
                bModuleMatchMultiChoice = true;
            }
            // A "No Replacement" choice adds a ModuleUnSupported message, as conversion data plus
            // error, whatever the match result is.
            if(c584ModuleName == "No Replacement" || m580xModuleName == "No Replacement")
            {
				var reportdata = ResourceLoader.GetResource("ModuleUnSupported") as string;
				if (reportdata != null)
				{
					UpdateModuleReplacementReportData(reportdata, srcModuleName, srcTopoAddress, "", false, true);
				}
			}
            return bModuleMatchMultiChoice;
        }

        protected bool CheckIsItModuleWithMultipleSelection(string srcModuleName, IDrop drop, IRack rack)
        {
            // Premium projects, and M580 applications flagged as input-only Premium, keep the
            // choices on the rack; all others use the drop. A null holder gives false.
            if ((UnityModel.GetProjectFamily() == "Premium")
                || UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                return rack != null && rack.CheckIsItModuleWithMultipleReplacementChoices(srcModuleName);
            }

            return drop != null && drop.CheckIsItModuleWithMultipleReplacementChoices(srcModuleName);
        }

        protected void AddConvErrorForAnalogModule(IModule srcModule, string targetTopoAddr)
        {
            var moduleAnalogAlertData = ResourceLoader.GetResource("AnalogModulesGenericAlertMsg");

            var response = moduleAnalogAlertData.ToString();
            // The X80 address placeholder is always filled. The source placeholder stays in the
            // text when srcModule is null.
            response = response.Replace("{x80 topo address}", targetTopoAddr);

            if(srcModule != null)
            {
                response = response.Replace("{quantum topo address}", srcModule.SrcTopoAddress);
            }
            UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(response);
            UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(response);
        }

        protected void AddGenericConfigurationCheckAlertMessage(IModule module)
        {
            if (module != null)
            {
                // Only Premium-family input and analog modules get this alert.
                if ((UnityModel.GetProjectFamily() == "Premium") || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    if (module.Family == HardwareReplacementConstants.ModuleFamily.Analog)
                    {
                        var targetData = module.TargetModuleInfolist;
                        var x80TopoAddr = new StringBuilder();
                        // Joins the target addresses with commas; targets "0.1.2" and "0.1.3" give
                        // "0.1.2,0.1.3". Empty addresses are skipped, so no leading comma appears.
                        foreach (var data in targetData)
                        {
                            if (x80TopoAddr.ToString() != string.Empty)
                            {
                                x80TopoAddr.Append(",");
                            }

                            x80TopoAddr.Append(data.TargetTopoAddress);
                        }

                        // No alert is written when the module has no target addresses.
                        if (x80TopoAddr.ToString() != string.Empty)
                        {
                            AddConvErrorForAnalogModule(module, x80TopoAddr.ToString());
                        }
                    }
                }
            }
        }
    }
}

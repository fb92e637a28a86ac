using System;
using System.Collections.Generic;
using System.Reflection;
using SOCConverterInterfaces;
using SOCResources.Resources;
using SOCUtility;
using UnityDataModelInterfaces;

namespace SOCConverter
{
    /// <summary>
    /// Analyses or converts every program section of the Unity model. Each section is handed to
    /// the converter whose class name the section gives in ProgramConverter (STConverter,
    /// IlConverter, LDConverter, FBDConverter, SFCConverter, DFBConverter).
    /// </summary>
    public class ProgramConverter : IProgramConverter
    {
        #region Public methods
        /// <summary>
        /// Analyses all program sections of the model; the output code is left unchanged.
        /// </summary>
        /// <param name="unityModel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">analysis results shared between the converters</param>
        public void Analyze(IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            HandleProjectItems(unityModel, dependencyData, true);
        }

        /// <summary>
        /// Converts all program sections of the model to M580.
        /// </summary>
        /// <param name="unityModel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">analysis results shared between the converters</param>
        public void Convert(IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            HandleProjectItems(unityModel, dependencyData, false);
        }

        /// <summary>
        /// Creates a new converter for the given converter class name. A new instance is made per
        /// section, because the converters keep their analysis flag and statistics per instance.
        /// </summary>
        /// <param name="programConverterName">simple class name of the converter</param>
        /// <returns>the converter, or null when no class of this assembly has that name</returns>
        internal static IConverter CreateConverter(string programConverterName)
        {
            if (string.IsNullOrEmpty(programConverterName))
            {
                return null;
            }

            foreach (Type localType in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (localType.IsClass && !localType.IsAbstract && localType.Name == programConverterName)
                {
                    return localType.Assembly.CreateInstance(localType.FullName) as IConverter;
                }
            }

            LogManager.WriteMessage("No converter found for " + programConverterName);
            return null;
        }
        #endregion

        #region Private methods
        private static void HandleProjectItems(IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData, bool performOnlyAnalysis)
        {
            List<IUnityProProjectItem> projectItems = unityModel?.UnityProProjectItems;
            if (projectItems == null || projectItems.Count == 0)
            {
                return;
            }

            int itemCount = 0;
            foreach (IUnityProProjectItem projectItem in projectItems)
            {
                string headerString = ResourceLoader.GetResource("ProgramHeader") as string;
                if (headerString != null)
                {
                    headerString = string.Format(headerString, projectItem.SectionName);
                }

                // Raising the event also stops the run when the user has cancelled.
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                {
                    ProgressPerc = (double)(itemCount * 100 / projectItems.Count),
                    ProgressTextHeader = ResourceLoader.GetResource("StProgram") as string,
                    ProgressTextDetail = headerString
                });

                IConverter converter = CreateConverter(projectItem.ProgramConverter);
                if (converter != null)
                {
                    if (performOnlyAnalysis)
                    {
                        converter.Analyze(projectItem, unityModel, dependencyData);
                    }
                    else
                    {
                        converter.Convert(projectItem, unityModel, dependencyData);
                    }
                }

                itemCount++;
            }
        }
        #endregion
    }
}

/*
 * Abstract base for a program section that holds the source XML node, the input and output code
 * text, and section metadata. Subclasses supply the converter name and their list of sub-programs.
 */
using System.Xml;
using UnityDataModelInterfaces;
using System.Collections.Generic;
using UnityDataModelInterfaces.Constants;
using System.Diagnostics.CodeAnalysis;

namespace UnityDataModel
{
    public abstract class UnitySectionBase : IUnityProProjectItem
    {
        /// <summary>
        /// Protected so derived sections can reach the section's source XML node directly.
        /// </summary>
        protected XmlNode _SourceXML;

        public string InputCodeSection { get; set; }

        public string OutputCodeSection { get; set; }

        public string SectionName { get; set; }

        public string SectionType { get; set; }

        [ExcludeFromCodeCoverage]
        public string DfbName { get; set; }

        public ProgramSectionType ProgramType { get; set; }

        public abstract string ProgramConverter { get; }

        public abstract List<IUnityProProjectItem> subPrograms { get; set; }
    }
}

/*
 * Builds HTML table fragments for the benefit-estimation report. One fragment lists system bits
 * and words per task. Another lists detected unsupported modules, taking their details from a
 * fixed catalog. Others cover section-to-drop associations, a table of I/O scanners, and per-task
 * counts of ADDR blocks as additional deviations. Most methods append their table to the shared
 * EvaluationReportString builder; the section-association table goes to ConversionReportString
 * instead. UnsupportedModulesDetailDictionary is cleared and refilled on each unsupported-module
 * pass, and _totalAdditionalDeviationsData accumulates per-task counts until the deviations table
 * prints the total and resets it. Each Update method catches exceptions, logs them through
 * LogManager and does not rethrow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using SOCResources.Resources;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using SOCUtility.SystembitsHandling;

namespace SOCUtility.Statistics
{
    public partial class BenefitEstimation
    {
        /// <summary>
        /// Running sum of the ADDR counts returned by GetAdditionalDeviationsData. It is static, so
        /// it is shared by every call. UpdateAdditionalDeviationsDataInReport reads it for the
        /// Total row and then sets it back to zero, so the next report starts from an empty count.
        /// </summary>
        private static int _totalAdditionalDeviationsData = 0;

        /// <summary>
        /// Returns a builder holding the header row and the data rows of the system bits and words
        /// table, without the enclosing table tag. Each inner list must hold at least seven strings
        /// in this order: task, section detail, bit or word, tag name, occurrences, function name
        /// and target function name. Rows are grouped by task in the declaration order of the Task
        /// enum. If matchList is empty, the builder comes back empty. If matchList is null, the
        /// Count access throws, the error is logged and the empty builder is returned.
        /// </summary>
        private static StringBuilder SystemBitAndWordInformationNew(List<List<string>> matchList)
        {
            StringBuilder stringBuilderSysBitAndWord = new StringBuilder();
            SystemBitsHandler.GetInstanceOfSystemBitHandler();
            const string columnTagName = "TagName";

            try
            {
                // Number of data rows written so far across all tasks. The value minus one is used
                // as an index into matchList to find the entry treated as the previous row.
                int count = 0;
                if (matchList.Count > 0)
                {
                    // The seven header cells follow the same order as the seven cells written for
                    // each data row below. A change to one must be matched in the other.
                    stringBuilderSysBitAndWord.Append("<tr><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource("LogicTask") +
                                                      "</th><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource("LogicSectionDetail") +
                                                      "</th><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource("SystemBit") +
                                                      "</th><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource(columnTagName) +
                                                      "</th><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource("Occurances") +
                                                      "</th><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource("SystemBitsAndWordsFunctionName") +
                                                      "</th><th style=\"background-color:#B2FFFF\">" +
                                                      ResourceLoader.GetResource("SystemBitsAndWordsTargetFunctionName") +
                                                      "</th></tr>");
                    // Enum.GetValues yields the tasks in the order they are declared. The order of
                    // rows in the output therefore follows the enum, not the order of matchList.
                    foreach (Task task in Enum.GetValues(typeof(Task)))
                    {
                        bool matchFlag = false;
                        // First pass over matchList only decides whether this task has any entry.
                        // List.Contains checks every element, not just the task column, so an
                        // entry whose other columns equal the task name also sets the flag.
                        foreach (List<string> stList in matchList)
                        {
                            if (stList.Contains(task.ToString()))
                            {
                                matchFlag = true;
                                break;
                            }
                        }
                        if (matchFlag)
                        {
                            // Second pass writes the rows. Here only element 0, the task column,
                            // must equal the task name exactly. Entries of other tasks are skipped
                            // and are picked up on their own task's iteration.
                            foreach (List<string> sysBitList in matchList)
                            {
                                string taskName = sysBitList[0];
                                if (task.ToString() == taskName)
                                {
                                    // Blanks the task cell when the entry at index count − 1
                                    // already contains this name. Example: with matchList [[MAST,
                                    // S1, b1, …], [MAST, S1, b2, …]], the first row prints MAST
                                    // and S1 and count becomes 1. For the second row, matchList[0]
                                    // contains both values, so both cells print empty. This
                                    // pairing lines up only when matchList is already ordered as
                                    // the enum is.
                                    if ((count > 0) && matchList[count - 1].Contains(taskName))
                                    {
                                        taskName = string.Empty;
                                    }
                                    string sectionDetailName = sysBitList[1];
                                    // Same test for the section detail cell. Contains looks at
                                    // every column of that earlier entry, so a matching value in
                                    // any column blanks this cell.
                                    if ((count > 0) && matchList[count - 1].Contains(sectionDetailName))
                                    {
                                        sectionDetailName = string.Empty;
                                    }
                                    string sysBitName = sysBitList[2];
                                    string sysBitTagName = sysBitList[3];
                                    string sysBitOccCount = sysBitList[4];
                                    string sysBitSwfName = sysBitList[5];
                                    // An exact match on this marker string (compared in the
                                    // current culture) replaces the function name with the
                                    // localized NotSupportedString resource. Any other value is
                                    // shown as given.
                                    if (sysBitSwfName.Equals("• : •", StringComparison.CurrentCulture))
                                    {
                                        sysBitSwfName = ResourceLoader.GetResource("NotSupportedString").ToString();
                                    }

                                    string sysBitTargetSwfName = sysBitList[6];

                                    // Incremented only when a row is actually written, so the
                                    // index count − 1 used by the blanking checks above always
                                    // refers to the number of rows already emitted.
                                    count++;
                                    // The bit or word name is upper-cased with the current culture
                                    // before output. The other cells are inserted exactly as they
                                    // appear in the list.
                                    stringBuilderSysBitAndWord.Append("<tr><td>" + taskName + "</td><td>" +
                                                                      sectionDetailName + "</td><td>" + sysBitName.ToUpper() +
                                                                      "</td><td>" + sysBitTagName + "</td><td>" +
                                                                      sysBitOccCount + "</td><td>" + sysBitSwfName +
                                                                      "</td><td>" + sysBitTargetSwfName + "</td></tr>");
                                }
                            }
                            // A row of seven non-breaking-space cells closes each task group. It
                            // is written only for tasks whose first-pass flag was set, so tasks
                            // with no entries add nothing.
                            stringBuilderSysBitAndWord.Append("<tr><td>" + "&nbsp;" + "</td><td>" + "&nbsp;" +
                                                              "</td><td>" + "&nbsp;" + "</td><td>" + "&nbsp;" + "</td><td>" +
                                                              "&nbsp;" + "</td><td>" + "&nbsp;" + "</td><td>" + "&nbsp;" +
                                                              "</td></tr>");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged under a fixed literal method name. Rows appended before the exception
                // remain in the builder that is returned.
                LogManager.WriteErrorLog(nameof(BenefitEstimation), "SystemBitandWordInformationnew", e);
            }

            return stringBuilderSysBitAndWord;
        }

        /// <summary>
        /// Appends the unsupported-modules section to EvaluationReportString, but only when
        /// UnsupportedModuleListTuples has at least one entry. With an empty list, nothing is
        /// appended, not even the spacing breaks.
        /// </summary>
        private static void UpdateUnsupportedModuleDataInReport()
        {
            try
            {
                if (UnsupportedModuleListTuples.Count > 0)
                {
                    // Must run before UnsupportedModuleListString. That method refills the
                    // dictionary with Dictionary.Add, which throws on a key that already exists,
                    // so a second report pass would otherwise fail on the first catalog entry.
                    UnsupportedModulesDetailDictionary.Clear();
                    // The table string is fully built, including the call that refills the
                    // dictionary, before Append runs. An exception while building it therefore
                    // leaves EvaluationReportString unchanged.
                    EvaluationReportString.Append("<table style=\"width:100%\"> <tr>" +
                                                  "<th style=\"background-color:#FFFACD\">" +
                                                  ResourceLoader.GetResource("UnsupportedModulesDetail") + "</th></tr>" +
                                                  " </table><table style=\"width:100%\"><tr></tr>" +
                                                  UnsupportedModuleListString() + "</table>");
                    EvaluationReportString.Append("<br />" + "<br />");
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateUnsupportedModuleDataInReport), e);
            }
        }

        /// <summary>
        /// Refills the module catalog and returns a header row plus one row per unsupported module
        /// that has a catalog entry. Every tuple is looked up by its Item1 reference. Tuples with
        /// no catalog entry produce no row, and a catalog entry matched by two tuples produces two
        /// rows.
        /// </summary>
        private static string UnsupportedModuleListString()
        {
            FillUnsupportedModulesDetailDictionary();
            StringBuilder stringBuilderUnsupportedModList = new StringBuilder();
            // Six columns. The first four come from the catalog list and the last two come from
            // the tuple.
            stringBuilderUnsupportedModList.Append("<tr><th style=\"background-color:#B2FFFF\">" +
                                                   ResourceLoader.GetResource("ModuleReference") +
                                                   "</th><th style=\"background-color:#B2FFFF\">" +
                                                   ResourceLoader.GetResource("TypeOfModule") +
                                                   "</th><th style=\"background-color:#B2FFFF\">" +
                                                   ResourceLoader.GetResource("ModuleDescription") +
                                                   "</th><th style=\"background-color:#B2FFFF\">" +
                                                   ResourceLoader.GetResource("FormFactor") +
                                                   "</th><th style=\"background-color:#B2FFFF\">" +
                                                   ResourceLoader.GetResource("RackPosition") +
                                                   "</th><th style=\"background-color:#B2FFFF\">" +
                                                   ResourceLoader.GetResource("SlotPosition") + "</th>" +
                                                   "</tr>");
            // For each detected module, the code scans the whole dictionary rather than using an
            // indexer. An unknown reference is silently skipped instead of throwing
            // KeyNotFoundException.
            foreach (Tuple<string, string, string> moduleRefTuple in UnsupportedModuleListTuples)
            {
                foreach (KeyValuePair<string, List<string>> pair in UnsupportedModulesDetailDictionary)
                {
                    // Ordinal, case-sensitive equality. Item1 must match the catalog key exactly,
                    // including spacing and suffixes such as ".2" or " Advanced".
                    if (pair.Key == moduleRefTuple.Item1)
                    {
                        List<string> moduleDetailList = pair.Value;
                        // Catalog elements 0 to 3 fill the reference, type, description and form
                        // factor cells. The fifth catalog element is not shown in this table.
                        // Item2 and Item3 fill the rack and slot cells.
                        stringBuilderUnsupportedModList.Append("<tr><td>" + moduleDetailList[0] + "</td> <td>" +
                                                               moduleDetailList[1] + "</td><td>" + moduleDetailList[2] +
                                                               "</td> <td>" + moduleDetailList[3] + "</td><td>" +
                                                               moduleRefTuple.Item2 + "</td> <td>" + moduleRefTuple.Item3 +
                                                               "</td></tr>");
                    }
                }
            }

            return stringBuilderUnsupportedModList.ToString();
        }

        /// <summary>
        /// Appends the section drop association section to ConversionReportString, not to the
        /// evaluation report, and only when SectionDescListTuples is non-empty. The opening breaks
        /// are appended before the table string is built, so an exception while building it still
        /// leaves those breaks in place.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static void UpdateSectionDescListDataInReport()
        {
            try
            {
                if (SectionDescListTuples.Count > 0)
                {
                    ConversionReportString.Append("<br />" + "<br />");
                    ConversionReportString.Append("<table style=\"width:100%\"> <tr>" +
                                                  "<th style=\"background-color:#FFFACD\">" +
                                                  ResourceLoader.GetResource("SectionDropAssociation") +
                                                  "</th></tr> </table>" +
                                                  "<table style=\"width:100%\"><tr></tr>" + UpdateSectionDescListString() +
                                                  "</table>");
                    // This explanatory row mixes hard-coded English text with the localized
                    // SectionDropAssociation1 resource, so only part of it follows the UI
                    // language.
                    ConversionReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#B2FFFF\">" +
                                                  "Section Scheduler feature is not available anymore in "+
                                                  " M580. " + ResourceLoader.GetResource("SectionDropAssociation1") +
                                                  "</th></tr></table>");
                    ConversionReportString.Append("<br />" + "<br />");
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateSectionDescListDataInReport), e);
            }
        }

        /// <summary>
        /// Returns a three-column header row plus one row per tuple, without the enclosing table
        /// tag. Item1, Item2 and Item3 fill the section name, read drop number and write drop
        /// number cells.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static string UpdateSectionDescListString()
        {
            StringBuilder stringBuilderSectionDescList = new StringBuilder();
            stringBuilderSectionDescList.Append("<tr><th style=\"background-color:#B2FFFF\">" +
                                                ResourceLoader.GetResource("SectionNameRio") +
                                                "</th><th style=\"background-color:#B2FFFF\">" +
                                                ResourceLoader.GetResource("RioDropReadNumber") +
                                                "</th><th style=\"background-color:#B2FFFF\">" +
                                                ResourceLoader.GetResource("RioDropWriteNumber") + "</th></tr>");
            // Rows keep the order of SectionDescListTuples. No deduplication or sorting is done
            // here.
            foreach (Tuple<string, string, string> sectionDescTuple in SectionDescListTuples)
            {
                stringBuilderSectionDescList.Append("<tr><td>" + sectionDescTuple.Item1 + "</td>" + "<td>" +
                                                    sectionDescTuple.Item2 + "</td>" + "<td>" + sectionDescTuple.Item3 +
                                                    "</td></tr>");
            }

            return stringBuilderSectionDescList.ToString();
        }

        /// <summary>
        /// Loads the fixed catalog of module references that the report lists as unsupported. It
        /// uses Add, so it must only be called on an empty dictionary.
        /// UpdateUnsupportedModuleDataInReport ensures this by clearing the dictionary first. Every
        /// value is a five-element list: display reference, module type, description, form factor
        /// and a final numeric string.
        /// </summary>
        private static void FillUnsupportedModulesDetailDictionary()
        {
            // Keys are the references with spaces removed. The first list element keeps the spaced
            // form used for display.
            UnsupportedModulesDetailDictionary.Add("TSXDMY28RFK", new List<string>
            {
                "TSX DMY 28RFK", "Discrete I/O",
                "Reflex I/O Module - 16 isolated 24 Vdc Discrete Inputs +  12 isolated 24 Vdc 0.5A Discrete Outputs",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCTY2C",
                new List<string>
                {
                    "TSX CTY 2C", "Hi-Speed Counter", "Fast Counter and Measurement Module - 2 Channels", "Premium", "1"
                });
            UnsupportedModulesDetailDictionary.Add("TSXCCY1128",
                new List<string>
                {
                    "TSX CCY 1128", "CAM Module", "Electronic Cam Module - 128 cams", "Premium", "1"
                });
            UnsupportedModulesDetailDictionary.Add("TSXCAY21", new List<string>
            {
                "TSX CAY 21", "Motion Control", "Motion Control Module for Servomotor - 2 Channels", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCAY22", new List<string>
            {
                "TSX CAY 22", "Motion Control", "Motion Control Module for Servomotor - 2 Channels", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCAY33", new List<string>
            {
                "TSX CAY 33", "Motion Control", "Motion Control Module for Servomotor - 3 Channels", "Premium", "2"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCAY41", new List<string>
            {
                "TSX CAY 41", "Motion Control", "Motion Control Module for Servomotor - 4 Channels", "Premium", "2"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCAY42", new List<string>
            {
                "TSX CAY 42", "Motion Control", "Motion Control Module for Servomotor - 4 Channels", "Premium", "2"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCFY11", new List<string>
            {
                "TSX CFY 11", "Motion Control", "Motion Control Module for stepper motor - 1 Channel", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCFY21", new List<string>
            {
                "TSX CFY 21", "Motion Control", "Motion Control Module for stepper motor - 2 Channel", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCSY84", new List<string>
            {
                "TSX CSY 84", "Motion Control", "SERCOS Motion Control Module for Servomotor - 8 Channels", "Premium",
                "2"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCSY85", new List<string>
            {
                "TSX CSY 85", "Motion Control", "SERCOS Motion Control Module for Servomotor - 8 Channels", "Premium",
                "2"
            });
            UnsupportedModulesDetailDictionary.Add("TSXCSY164", new List<string>
            {
                "TSX CSY 164", "Motion Control", "SERCOS Motion Control Module for Servomotor - 16 Channels", "Premium",
                "2"
            });
            // A key containing a space is a distinct entry from TSXCSY164. It matches only when
            // the detected reference carries this exact suffix.
            UnsupportedModulesDetailDictionary.Add("TSXCSY164 Advanced", new List<string>
            {
                "TSX CSY 164 Advanced", "Motion Control", "SERCOS Motion Control Module for Servomotor - 16 Channels",
                "Premium", "2"
            });
            UnsupportedModulesDetailDictionary.Add("TSXREY200",
                new List<string>
                {
                    "TSX REY 200", "Remote I/O  Adapter", "Remote Bus-X Adapter - 2 Channels", "Premium", "1"
                });
            UnsupportedModulesDetailDictionary.Add("TSXESY007",
                new List<string>
                {
                    "TSX ESY 007", "Remote I/O  Adapter", "LES20 Communication Interface for TSX7 I/O Racks", "Premium",
                    "2"
                });
            UnsupportedModulesDetailDictionary.Add("TSXETC100",
                new List<string>
                {
                    "TSX ETC 100", "Ethernet Adapter",
                    "Ethernet TCP/IP and EtherNet/IP Communication Adapter - 10/100BASE T (RJ45)", "Premium", "1"
                });
            UnsupportedModulesDetailDictionary.Add("TSXETC101", new List<string>
            {
                "TSX ETC 101", "Ethernet Adapter",
                "Ethernet TCP/IP and EtherNet/IP Communication Adapter w/ Predefined Web Server - 10/100BASE T (RJ45)",
                "Premium", "1"
            });
            // The ".2" suffix makes a separate key. A detected TSXETC101.2 does not fall back to
            // the TSXETC101 entry.
            UnsupportedModulesDetailDictionary.Add("TSXETC101.2", new List<string>
            {
                "TSX ETC 101.2", "Ethernet Adapter",
                "Ethernet TCP/IP and EtherNet/IP Communication Adapter w/ Predefined Web Server - 10/100BASE T (RJ45)",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXETY110", new List<string>
            {
                "TSX ETY 110", "Ethernet Adapter",
                "Ethernet TCP/IP (X-Way/Uni-TE or Modbus) + Ethway (Uni-TE) Communication Adapter - 10BASE T (RJ45)",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXETY120", new List<string>
            {
                "TSX ETY 120", "Ethernet Adapter",
                "Ethernet TCP/IP (X-Way/Uni-TE or Modbus) + Ethway (Uni-TE) Communication Adapter - 10BASE T (RJ45)",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXETY4103", new List<string>
            {
                "TSX ETY 4103", "Ethernet Adapter", "Ethernet TCP/IP Communication Adapter w/ Predefined Web Server",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXETY5103", new List<string>
            {
                "TSX ETY 5103", "Ethernet Adapter", "Ethernet TCP/IP Communication Adapter w/ Predefined Web Server",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXWMY100", new List<string>
            {
                "TSX WMY 100", "Ethernet Adapter",
                "Ethernet TCP/IP Communication Adapter w/ Integrated Active Web Server Module (Factorycast HMI)",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXIBY100", new List<string>
            {
                "TSX IBY 100", "Communication Adapter", "InterBus-S Communication Adapter", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXPBY100", new List<string>
            {
                "TSX PBY 100", "Communication Adapter", "Profibus DP Communication Adapter", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXSAY100", new List<string>
            {
                "TSX SAY 100", "Communication Adapter", "AS Interface Communication Adapter (AS-i V1)", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXSAY1000", new List<string>
            {
                "TSX SAY 1000", "Communication Adapter", "AS Interface Communication Adapter (AS-i V2)", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXSCY11601", new List<string>
            {
                "TSX SCY 11601", "Communication Adapter", "Modus Master Communication Module", "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("TSXSCY21601", new List<string>
            {
                "TSX SCY 21601", "Communication Adapter",
                "Communication Module - Modus/Uni-TE Master/Slave or Char port + Serial/FIPway PCMCIA docking slot",
                "Premium", "1"
            });
            // These keys keep a hyphen, and their display form also adds spaces around it. Lookups
            // must therefore use the hyphenated key.
            UnsupportedModulesDetailDictionary.Add("XPS-MC16",
                new List<string>
                {
                    "XPS - MC16", "Safety Controller",
                    "Safety Controller - 30 SIS - 16 Inputs - 6 solid state + 2x2 relays outputs --- CANopen / Profibus DP / Modbus",
                    "Premium", "1"
                });
            UnsupportedModulesDetailDictionary.Add("XPS-MC32", new List<string>
            {
                "XPS - MC32", "Safety Controller",
                "Safety Controller - 30 SIS - 32 Inputs - 6 solid state + 2x2 relays outputs --- CANopen / Profibus DP / Modbus",
                "Premium", "1"
            });
            UnsupportedModulesDetailDictionary.Add("XPS-MF40", new List<string>
            {
                "XPS - MF40", "Safety PLC",
                "Safety PLC - 24 configurable I/O - 8 pulsed outputs --- Ethernet / Profibus DP / Modbus", "Premium", "1"
            });
            // From here on, the entries carry "Quantum" as the form factor value instead of
            // "Premium".
            UnsupportedModulesDetailDictionary.Add("140HLI34000", new List<string>
            {
                "140 HLI 340 00", "Expert", "Hi-Speed Latch / Interrupt Module - 16 Discrete Inputs 24 Vdc", "Quantum",
                "1"
            });
            UnsupportedModulesDetailDictionary.Add("140DCF07700", new List<string>
            {
                "140 DCF 077 00", "Expert", "Time synchronisation module - accepts DCF77 Real Time Clock signal",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140XCP90000", new List<string>
            {
                "140 XCP 900 00", "Expert", "Quantum Battery Backup Module", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140MSB10100", new List<string>
            {
                "140 MSB 101 00", "Expert",
                "Motion Module for DC Brushless motors, 0- 6000 rpm incremental encoder", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140MSC10100", new List<string>
            {
                "140 MSC 101 00", "Expert",
                "Motion Module for DC Brushless motors, 0- 6000 rpm incremental encoder or resolver", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("141MMS42501", new List<string>
            {
                "141 MMS 42 501", "Expert", "Quantum SERCOS multi-axis motion controller", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("141MMS53502", new List<string>
            {
                "141 MMS 53 502", "Expert", "Quantum SERCOS multi-axis motion controller", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140CRP31200",
                new List<string>
                {
                    "140 CRP 312 00", "Communication", "EIO Head Processor (Ethernet IO)", "Quantum", "1"
                });
            UnsupportedModulesDetailDictionary.Add("140EIA92100", new List<string>
            {
                "140 EIA 921 00", "Communication", "AS-i Head Processor -  1 Channel", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NRP95400", new List<string>
            {
                "140 NRP 954 00", "Communication", "S908 Fiber Converter MM/ST - 2 Channels", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NRP95401C", new List<string>
            {
                "140 NRP 954 01C", "Communication", "S908 Fiber Converter MM/ST - 2 Channels", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOC77100", new List<string>
            {
                "140 NOC 771 00", "Communication", "Quantum EtherNet/IP module - 10/100Base-T  - RJ-45 port",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOC77101",
                new List<string>
                {
                    "140 NOC 771 01", "Communication",
                    "Quantum EtherNet/IP and Modbus/TCP module with MBTCP I/O Scanner - one 10/100Base-T - RJ-45 port",
                    "Quantum", "1"
                });
            UnsupportedModulesDetailDictionary.Add("140NOC78000", new List<string>
            {
                "140 NOC 780 00", "Communication",
                "Quantum EtherNet/IP and Modbus/TCP module with MBTCP I/O Scanner   - 4 x 10/100Base-T - RJ-45 ports",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOC78000.2", new List<string>
            {
                "140 NOC 780 00.2", "Communication",
                "Quantum EtherNet/IP and Modbus/TCP module with MBTCP I/O Scanner   - 4 x 10/100Base-T - RJ-45 ports",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOC78100", new List<string>
            {
                "140 NOC 781 00", "Communication",
                "Quantum EtherNet/IP and Modbus/TCP module with MBTCP I/O Scanner + Router - 4 x 10/100BaseT - RJ-45 ports",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOC78100.2", new List<string>
            {
                "140 NOC 781 00.2", "Communication",
                "Quantum EtherNet/IP and Modbus/TCP module with MBTCP I/O Scanner + Router - 4 x 10/100BaseT - RJ-45 ports",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE21100", new List<string>
            {
                "140 NOE 211 00", "Communication", "Quantum Modbus/TCP module - one 10Base-T - RJ-45 port", "Quantum",
                "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE25100", new List<string>
            {
                "140 NOE 251 00", "Communication", "Quantum Modbus/TCP module - one 10Base-FL - ST port", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE31100", new List<string>
            {
                "140 NOE 311 00", "Communication", "Quantum Ethernet SY/MAX module - one 10Base-T - RJ-45 port",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE35100", new List<string>
            {
                "140 NOE 351 00", "Communication", "Quantum Ethernet SY/MAX module - one 10Base-FL - ST port",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE51100", new List<string>
            {
                "140 NOE 511 00", "Communication", "Quantum Ethernet MMS module - one 10Base-T - RJ-45 port", "Quantum",
                "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE55100", new List<string>
            {
                "140 NOE 551 00", "Communication", "Quantum Ethernet MMS module - one 10Base-FL - ST port", "Quantum",
                "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE77100", new List<string>
            {
                "140 NOE 771 00", "Communication",
                "Quantum Modbus/TCP module - one 10/100Base-T - RJ-45 & 100Base-FX MT-RJ port", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE77101", new List<string>
            {
                "140 NOE 771 01", "Communication",
                "Quantum Modbus/TCP module - one 10/100Base-T - RJ-45 & 100Base-FX MT-RJ port -  I/O Scan", "Quantum",
                "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE77110", new List<string>
            {
                "140 NOE 771 10", "Communication",
                "Quantum Modbus/TCP module - one 10/100Base-T - RJ-45 & 100Base-FX MT-RJ port - User Defined Web Pages",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOE77111", new List<string>
            {
                "140 NOE 771 11", "Communication",
                "Quantum Modbus/TCP module - one 10/100Base-T - RJ-45 & 100Base-FX MT-RJ port -  I/O Scan & User  Web Pages",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NWM10000", new List<string>
            {
                "140 NWM 100 00", "Communication", "Quantum Factorycast HMI Web Server", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOG11100", new List<string>
            {
                "140 NOG 111 00", "Communication", "Quantum A Line ModNet 1/SFB master communication module", "Quantum",
                "1"
            });
            // The "XX" is part of the literal key, not a wildcard. The lookup in
            // UnsupportedModuleListString uses plain string equality, so only that exact text
            // matches.
            UnsupportedModulesDetailDictionary.Add("140NOM2XX00", new List<string>
            {
                "140 NOM 2XX 00", "Communication", "Modbus Plus Adapter, 1 MB port, 1 MB+ Port", "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("140NOM25200", new List<string>
            {
                "140 NOM 252 00", "Communication", "Quantum Modbus Plus communication module - 1 MB Port + 1 MB+ Optic Fiber Port (MM)",
                "Quantum", "1"
            });
            // The description text contains commas and parentheses. It is inserted into the HTML
            // cell as written.
            UnsupportedModulesDetailDictionary.Add("GENNOM", new List<string>
            {
                "GEN NOM", "Communication",
                "Quantum NOM type generic module. To be used only with partner modules (Spectrum Control , Niobrara, etc.).",
                "Quantum", "1"
            });
            UnsupportedModulesDetailDictionary.Add("PTQPDPMV1", new List<string>
            {"PTQ PDPM V1", "Communication", "Quantum Profibus DP V1 Master Communication Module (ProSoft)", "Quantum", "1"});
            // Unlike the other entries, the display reference here is identical to the unspaced
            // key.
            UnsupportedModulesDetailDictionary.Add("140XBE10000", new List<string>
            {"140XBE10000", "Communication", "Quantum Backplane Expander", "Quantum", "1"});
        }

        /// <summary>
        /// Appends an I/O Scanner(s) Translation table to EvaluationReportString. It has seven
        /// rows, I/O Scanner 0 to 6, followed by a Total row. Every slot and row-count cell is the
        /// literal text "0". Apart from the Total label from ResourceLoader, all captions are
        /// hard-coded English.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static void UpdateIoScannerTranslationDataInReport(Dictionary<Task, UnityTask> reportData,
            string plcType)
        {
            try
            {
                EvaluationReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                              "I/O Scanner(s) Translation" + "</th></tr> </table>" +
                              "<table style=\"width:100%\">" +
                              "<tr>" +
                              "<th style=\"background-color:#B2FFFF\">" + "Scanner line" + "</th>" +
                              "<th style=\"background-color:#B2FFFF\">" + "Slot" + "</th>" +
                              "<th style=\"background-color:#B2FFFF\">" + "# Rows" + "</th>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 0" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "<td>" + "0"  + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 1" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 2" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 3" + "</td>" +
                              "<td>" + "0"  + "</td>" +
                              "<td>" + "0"  + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 4" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "<td>" + "0"  + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 5" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<td>" + "I/O Scanner 6" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "<td>" + "0" + "</td>" +
                              "</tr>" +
                              "<tr>" +
                              "<th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Total") + "</th>" +
                              "<th style=\"background-color:#B2FFFF\">" + "0" + "</th>" +
                              "<th style=\"background-color:#B2FFFF\">" + "0" + "</th>" +
                              "</tr>" +
                              "</table>");
            }
            catch (Exception e)
            {
                // Any exception, which can only come from the resource lookup or the append, is
                // logged and the report continues.
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateIoScannerTranslationDataInReport), e);
            }

        }
        /// <summary>
        /// Sums ADDR usage per task across all program-section languages and, if any task has a
        /// count above zero, appends a table with one row per such task plus a Total row. The
        /// running total is then reset to zero whether or not a table was written.
        /// </summary>
        private static void UpdateAdditionalDeviationsDataInReport(Dictionary<Task, UnityTask> reportData)
        {
            try
            {
                // The string concatenation calls GetAdditionalDeviationsData left to right, so all
                // eight calls finish, and each adds to _totalAdditionalDeviationsData, before the
                // Total row below reads it. A task missing from reportData is logged inside that
                // method and adds an empty string.
                string addrData = GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.MAST, "MAST") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.FAST, "FAST") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.AUX0, "AUX0") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.AUX1, "AUX1") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.AUX2, "AUX2") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.AUX3, "AUX3") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.Timer, "TIME EVENT") +
                                  GetAdditionalDeviationsData(reportData, "ADDR", (int)Task.Evt, "IO EVENT");
                // An empty result means no task reported a positive ADDR count. In that case the
                // whole section, including its header and trailing breaks, is left out.
                if (addrData != string.Empty)
                {
                    // The Total cell prints the running field accumulated by the eight calls
                    // above. Example: MAST with 2 and FAST with 3 produce rows 2 and 3 and a Total
                    // of 5.
                    EvaluationReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                                  ResourceLoader.GetResource("AdditionalDeviations") + "</th></tr> </table>" +
                                  "<table style=\"width:100%\">" + "<tr>" +
                                  "<th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Logic") +
                                  "</th>" + "<th style=\"background-color:#B2FFFF\">" + "ADDR" + "</th>" +
                                  "</tr>" + addrData +
                                  "<tr>" + "<th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Total") +
                                  "</th>" + "<th style=\"background-color:#B2FFFF\"> " + _totalAdditionalDeviationsData +
                                  "</th>" + "</tr>" + "</table>" + "<br />" + "<br />");
                }

                // Resets the shared counter so the next report does not start from this report's
                // total. This step must stay after the table is appended.
                _totalAdditionalDeviationsData = 0;
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateAdditionalDeviationsDataInReport), e);
            }
        }

        /// <summary>
        /// Adds up the FfbAnalysisData counts stored under the key dfbName for one task. It checks
        /// structured text, ladder, FBD, IL and SFC sections in turn and adds the sum to
        /// _totalAdditionalDeviationsData. It returns a two-cell table row only when the sum is
        /// positive, otherwise an empty string.
        /// </summary>
        private static string GetAdditionalDeviationsData(Dictionary<Task, UnityTask> reportData, string dfbName,
            int indexNum, string taskName)
        {
            // Declared outside the try block so the row decision after the catch can still read
            // it.
            int value = 0;
            try
            {
                Dictionary<string, int> ffbAnalysisData;
                ffbAnalysisData = reportData[(Task) indexNum].MissingFfBsStatistics[ProgramSectionType.StructuredText]
                    .FfbAnalysisData;
                // A null or empty dictionary for a language contributes zero and is skipped
                // without error.
                if (ffbAnalysisData != null && ffbAnalysisData.Count != 0)
                {
                    foreach (KeyValuePair<string, int> pair in ffbAnalysisData)
                    {
                        // Keys are unique within a dictionary, so at most one entry per language
                        // can match. Each language therefore adds its single stored count,
                        // compared with case-sensitive equality.
                        if (pair.Key == dfbName)
                        {
                            value = value + pair.Value;
                        }
                    }
                }

                // Ladder diagram sections are checked in the same way. Their count adds to the
                // structured-text count already held in value.
                ffbAnalysisData = reportData[(Task) indexNum].MissingFfBsStatistics[ProgramSectionType.LadderDiagram]
                    .FfbAnalysisData;
                if (ffbAnalysisData != null && ffbAnalysisData.Count != 0)
                {
                    foreach (KeyValuePair<string, int> pair in ffbAnalysisData)
                    {
                        if (pair.Key == dfbName)
                        {
                            value = value + pair.Value;
                        }
                    }
                }

                ffbAnalysisData = reportData[(Task) indexNum].MissingFfBsStatistics[ProgramSectionType.FunctionBlockDiagram]
                    .FfbAnalysisData;
                if (ffbAnalysisData != null && ffbAnalysisData.Count != 0)
                {
                    foreach (KeyValuePair<string, int> pair in ffbAnalysisData)
                    {
                        if (pair.Key == dfbName)
                        {
                            value = value + pair.Value;
                        }
                    }
                }

                ffbAnalysisData = reportData[(Task) indexNum].MissingFfBsStatistics[ProgramSectionType.InstructionList]
                    .FfbAnalysisData;
                if (ffbAnalysisData != null && ffbAnalysisData.Count != 0)
                {
                    foreach (KeyValuePair<string, int> pair in ffbAnalysisData)
                    {
                        if (pair.Key == dfbName)
                        {
                            value = value + pair.Value;
                        }
                    }
                }

                // The sequential function chart is the last of the five languages checked. After
                // it, value holds the task's combined count for dfbName.
                ffbAnalysisData =
                    reportData[(Task) indexNum].MissingFfBsStatistics[ProgramSectionType.SequentialFunctionChart].FfbAnalysisData;
                if (ffbAnalysisData != null && ffbAnalysisData.Count != 0)
                {
                    foreach (KeyValuePair<string, int> pair in ffbAnalysisData)
                    {
                        if (pair.Key == dfbName)
                        {
                            value = value + pair.Value;
                        }
                    }
                }

                // Reached only when all five lookups succeed. The combined count for this task is
                // then added to the total shared across calls.
                _totalAdditionalDeviationsData = _totalAdditionalDeviationsData + value;
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(GetAdditionalDeviationsData), e);
            }

            // A zero count yields no row. The value is formatted with the invariant culture, so
            // the number does not pick up culture-specific formatting.
            if (value > 0)
            {
                return "<tr>" + "<td>" + taskName + "</td>" + "<td>" +
                       value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</td>"
                                                                                           + "</tr>";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}

/*
 * Lets the user pick one replacement code for each of a set of B-prefixed modules using fixed
 * radio buttons, and writes the picks into the converter core manager's
 * ModuleWithMultipleX80ReplacementChoices collection. The constructor first checks the radio
 * matching each module's value in the incoming data and enables that module's panel. It then
 * enables or disables individual radios according to a per-module list of allowed codes. A private
 * bool per radio mirrors the last loaded or committed choice. OkButton_Click commits the current
 * radios and closes, while Window_Closed restores the radios from the mirror flags before
 * committing again.
 */
using SOCConverterCore;
using System.Collections.Generic;
using System.Windows;

namespace SOCUserInterface.View.UserControl.Quantum
{
    public partial class QuantumB800ModuleToX80Option
    {
        /// <summary>
        /// Holds the same module-to-code map the constructor receives.
        /// </summary>
        private Dictionary<string, string> _data;

        /// <summary>
        /// One flag per radio button, mirroring the last choice either loaded from the incoming
        /// data or committed by UpdateInformationAfterUserInput. Every place that assigns them sets
        /// all flags of one module together, so after a module is loaded or committed exactly one
        /// of its flags is true, and before that all are false. UpdateUiAfterCancleOrClose reads
        /// them back.
        /// </summary>
        private bool _b804BMXDAO1615RadioB { get; set; }

        private bool _b804BMXDAO1605RadioB { get; set; }

        private bool _b804BMXDRA1605RadioB { get; set; }

        private bool _b806BMXDAO1605RadioB { get; set; }

        private bool _b806BMXDRA1605RadioB { get; set; }

        private bool _b808BMXDAO1605RadioB { get; set; }

        private bool _b808BMXDRA1605RadioB { get; set; }

        private bool _b827BMXDDI1602RadioB { get; set; }

        private bool _b827BMXDDI3232RadioB { get; set; }

        private bool _b837BMXDDI1602RadioB { get; set; }

        private bool _b837BMXDAI1602RadioB { get; set; }

        private bool _b849BMXDDI1603RadioB { get; set; }

        private bool _b849BMXDAI1603RadioB { get; set; }

        private bool _b840BMXDRA0805RadioB { get; set; }

        private bool _b840BMXDRC0805RadioB { get; set; }

        private bool _b840BMXDRA0815RadioB { get; set; }

        private bool _b809BMXDAI0805RadioB { get; set; }

        private bool _b809BMXDAI1614RadioB { get; set; }

        private bool _b810BMXDRA0805RadioB { get; set; }

        private bool _b810BMXDAO1615RadioB { get; set; }

        private bool _b810BMXDRA0815RadioB { get; set; }

        private bool _b814BMXDRA0805RadioB { get; set; }

        private bool _b814BMXDRC0805RadioB { get; set; }

        private bool _b814BMXDRA0815RadioB { get; set; }

        private bool _b817BMXDAI0814RadioB { get; set; }

        private bool _b817BMXDAI1614RadioB { get; set; }

        /// <summary>
        /// B833 is the only module whose options include the literal value "No Replacement", which
        /// is stored and compared as a plain string like the module codes.
        /// </summary>
        private bool _b833NoReplacementRadioB { get; set; }

        private bool _b833BMXDAI1602RadioB { get; set; }

        private bool _b833BMXDDI3232RadioB { get; set; }

        /// <summary>
        /// Manager obtained once from the static SOCConverterServiceProvider when the window is
        /// created; its ModuleWithMultipleX80ReplacementChoices collection is the output of this
        /// window.
        /// </summary>
        private ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;
        
        /// <summary>
        /// data maps a module key such as "B804" to its currently chosen code;
        /// moduleWithMultipleReplacementChoicesWrtUnityVersion maps a module key to the codes
        /// allowed for it. Either may be null, in which case the matching update step does nothing.
        /// </summary>
        public QuantumB800ModuleToX80Option(Dictionary<string, string> data,
                                            Dictionary<string, List<string>> moduleWithMultipleReplacementChoicesWrtUnityVersion)
        {
            // InitializeComponent must run first so that the named panels and radio buttons exist
            // before the update methods touch them.
            InitializeComponent();
            _data = data;
            // Checks are applied before enablement, and setting IsEnabled on a radio afterwards
            // does not change its IsChecked, so a preselected radio stays checked even if it is
            // then disabled.
            UpdateUiFromDropInformation(data);
            // Runs after the checks so enablement is decided only by the allowed-code map,
            // independent of which radio was preselected.
            UpdateRadioButtonInformation(moduleWithMultipleReplacementChoicesWrtUnityVersion);
        }

        /// <summary>
        /// For each module key present in the map, enables each of that module's radios exactly
        /// when its code appears in the list, by exact string match. For example, B806 with the
        /// list ["BMXDRA1605"] enables B806BMXDRA1605RadioB and disables B806BMXDAO1605RadioB.
        /// Modules absent from the map, and the panels themselves, are left as they are.
        /// </summary>
        private void UpdateRadioButtonInformation(Dictionary<string, List<string>> moduleWithMultipleReplacementChoicesWrtUnityVersion)
        {
            // A null map skips all enablement, so every radio keeps its current IsEnabled state.
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion == null)
            {
                return;
            }

            // ContainsKey guards the indexer, which would otherwise throw KeyNotFoundException for
            // a module with no list.
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B804"))
            {
                B804BMXDAO1615RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B804"].Contains("BMXDAO1615");
                B804BMXDAO1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B804"].Contains("BMXDAO1605");
                B804BMXDRA1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B804"].Contains("BMXDRA1605");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B806"))
            {
                B806BMXDAO1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B806"].Contains("BMXDAO1605");
                B806BMXDRA1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B806"].Contains("BMXDRA1605");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B808"))
            {
                B808BMXDAO1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B808"].Contains("BMXDAO1605");
                B808BMXDRA1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B808"].Contains("BMXDRA1605");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B827"))
            {
                B827BMXDDI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B827"].Contains("BMXDDI1602");
                B827BMXDDI3232RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B827"].Contains("BMXDDI3232");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B837"))
            {
                B837BMXDDI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B837"].Contains("BMXDDI1602");
                B837BMXDAI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B837"].Contains("BMXDAI1602");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B849"))
            {
                B849BMXDDI1603RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B849"].Contains("BMXDDI1603");
                B849BMXDAI1603RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B849"].Contains("BMXDAI1603");
            }

            // B840, B810 and B814 each have three radios; if a module's list names none of its
            // codes, all three end up disabled.
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B840"))
            {
                B840BMXDRA0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B840"].Contains("BMXDRA0805");
                B840BMXDRC0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B840"].Contains("BMXDRC0805");
                B840BMXDRA0815RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B840"].Contains("BMXDRA0815");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B809"))
            {
                B809BMXDAI0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B809"].Contains("BMXDAI0805");
                B809BMXDAI1614RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B809"].Contains("BMXDAI1614");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B810"))
            {
                B810BMXDRA0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B810"].Contains("BMXDRA0805");
                B810BMXDAO1615RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B810"].Contains("BMXDAO1615");
                B810BMXDRA0815RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B810"].Contains("BMXDRA0815");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B814"))
            {
                B814BMXDRA0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B814"].Contains("BMXDRA0805");
                B814BMXDRC0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B814"].Contains("BMXDRC0805");
                B814BMXDRA0815RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B814"].Contains("BMXDRA0815");
            }
           
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B817"))
            {
                B817BMXDAI0814RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B817"].Contains("BMXDAI0814");
                B817BMXDAI1614RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B817"].Contains("BMXDAI1614");
            }

            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("B833"))
            {
                // The B833 list must contain the exact text "No Replacement" for the first option
                // to stay enabled.
                B833NoReplacementRadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B833"].Contains("No Replacement");
                B833BMXDAI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B833"].Contains("BMXDAI1602");
                B833BMXDDI3232RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["B833"].Contains("BMXDDI3232");
            }
        }

        /// <summary>
        /// Turns on the panel of every module key present in data and checks the radio matching its
        /// value, recording the same choice in the mirror flags. Matching is exact and ordered: the
        /// first branches test specific codes and the final else takes everything else, so an
        /// unknown value selects the module's last option. For example, data["B840"] = "XYZ" checks
        /// B840BMXDRA0815RadioB and sets only _b840BMXDRA0815RadioB.
        /// </summary>
        private void UpdateUiFromDropInformation(Dictionary<string, string> data)
        {
            // Null data leaves all panels and radios as they are and all mirror flags false.
            if (data == null)
            {
                return;
            }
            
            // Each module is handled independently, so any subset of keys may appear; keys other
            // than the listed modules are ignored.
            if (data.ContainsKey("B804"))
            {
                // This method only ever enables panels; a panel whose key is absent keeps its
                // current state. UpdateInformationAfterUserInput later uses IsEnabled to decide
                // which modules to write out.
                B804Panel.IsEnabled = true;

                if (data["B804"] == "BMXDAO1615")
                {
                    // IsChecked drives the visible radio; the flag assignments that follow keep
                    // the mirror in step so a later close can restore this choice.
                    B804BMXDAO1615RadioB.IsChecked = true;
                    _b804BMXDAO1615RadioB = true;
                    _b804BMXDAO1605RadioB = false;
                    _b804BMXDRA1605RadioB = false;
                }
                else if (data["B804"] == "BMXDAO1605")
                {
                    B804BMXDAO1605RadioB.IsChecked = true;
                    _b804BMXDAO1615RadioB = false;
                    _b804BMXDAO1605RadioB = true;
                    _b804BMXDRA1605RadioB = false;
                }
                else
                {
                    B804BMXDRA1605RadioB.IsChecked = true;
                    _b804BMXDAO1615RadioB = false;
                    _b804BMXDAO1605RadioB = false;
                    _b804BMXDRA1605RadioB = true;
                }
            }

            if (data.ContainsKey("B806"))
            {
                B806Panel.IsEnabled = true;

                // Two-option modules use a single test: anything other than BMXDAO1605, including
                // a null value, selects BMXDRA1605.
                if (data["B806"] == "BMXDAO1605")
                {
                    B806BMXDAO1605RadioB.IsChecked = true;
                    _b806BMXDAO1605RadioB = true;
                    _b806BMXDRA1605RadioB = false;
                }
                else 
                {
                    B806BMXDRA1605RadioB.IsChecked = true;
                    _b806BMXDAO1605RadioB = false;
                    _b806BMXDRA1605RadioB = true;
                }
            }

            if (data.ContainsKey("B808"))
            {
                B808Panel.IsEnabled = true;

                if (data["B808"] == "BMXDAO1605")
                {
                    B808BMXDAO1605RadioB.IsChecked = true;
                    _b808BMXDAO1605RadioB = true;
                    _b808BMXDRA1605RadioB = false;
                }
                else
                {
                    B808BMXDRA1605RadioB.IsChecked = true;
                    _b808BMXDAO1605RadioB = false;
                    _b808BMXDRA1605RadioB = true;
                }
            }

            if (data.ContainsKey("B827"))
            {
                B827Panel.IsEnabled = true;

                if (data["B827"] == "BMXDDI1602")
                {
                    B827BMXDDI1602RadioB.IsChecked = true;
                    _b827BMXDDI1602RadioB = true;
                    _b827BMXDDI3232RadioB = false;
                }
                else
                {
                    B827BMXDDI3232RadioB.IsChecked = true;
                    _b827BMXDDI1602RadioB = false;
                    _b827BMXDDI3232RadioB = true;
                }
            }

            if (data.ContainsKey("B837"))
            {
                B837Panel.IsEnabled = true;

                if (data["B837"] == "BMXDDI1602")
                {
                    B837BMXDDI1602RadioB.IsChecked = true;
                    _b837BMXDDI1602RadioB = true;
                    _b837BMXDAI1602RadioB = false;
                }
                else
                {
                    B837BMXDAI1602RadioB.IsChecked = true;
                    _b837BMXDDI1602RadioB = false;
                    _b837BMXDAI1602RadioB = true;
                }
            }

            if (data.ContainsKey("B849"))
            {
                B849Panel.IsEnabled = true;

                if (data["B849"] == "BMXDDI1603")
                {
                    B849BMXDDI1603RadioB.IsChecked = true;
                    _b849BMXDDI1603RadioB = true;
                    _b849BMXDAI1603RadioB = false;
                }
                else
                {
                    B849BMXDAI1603RadioB.IsChecked = true;
                    _b849BMXDDI1603RadioB = false;
                    _b849BMXDAI1603RadioB = true;
                }
            }

            if (data.ContainsKey("B809"))
            {
                B809Panel.IsEnabled = true;

                if (data["B809"] == "BMXDAI0805")
                {
                    B809BMXDAI0805RadioB.IsChecked = true;
                    _b809BMXDAI0805RadioB = true;
                    _b809BMXDAI1614RadioB = false;
                }
                else
                {
                    B809BMXDAI1614RadioB.IsChecked = true;
                    _b809BMXDAI0805RadioB = false;
                    _b809BMXDAI1614RadioB = true;
                }
            }

            if (data.ContainsKey("B817"))
            {
                B817Panel.IsEnabled = true;

                if (data["B817"] == "BMXDAI0814")
                {
                    B817BMXDAI0814RadioB.IsChecked = true;
                    _b817BMXDAI0814RadioB = true;
                    _b817BMXDAI1614RadioB = false;
                }
                else
                {
                    B817BMXDAI1614RadioB.IsChecked = true;
                    _b817BMXDAI0814RadioB = false;
                    _b817BMXDAI1614RadioB = true;
                }
            }

            // Three-option modules test two codes explicitly and let the else take the third.
            if (data.ContainsKey("B840"))
            {
                B840Panel.IsEnabled = true;

                if (data["B840"] == "BMXDRA0805")
                {
                    B840BMXDRA0805RadioB.IsChecked = true;
                    _b840BMXDRA0805RadioB = true;
                    _b840BMXDRC0805RadioB = false;
                    _b840BMXDRA0815RadioB = false;
                }
                else if (data["B840"] == "BMXDRC0805")
                {
                    B840BMXDRC0805RadioB.IsChecked = true;
                    _b840BMXDRA0805RadioB = false;
                    _b840BMXDRC0805RadioB = true;
                    _b840BMXDRA0815RadioB = false;
                }
                else
                {
                    B840BMXDRA0815RadioB.IsChecked = true;
                    _b840BMXDRA0805RadioB = false;
                    _b840BMXDRC0805RadioB = false;
                    _b840BMXDRA0815RadioB = true;
                }
            }

            if (data.ContainsKey("B810"))
            {
                B810Panel.IsEnabled = true;

                if (data["B810"] == "BMXDRA0805")
                {
                    B810BMXDRA0805RadioB.IsChecked = true;
                    _b810BMXDRA0805RadioB = true;
                    _b810BMXDAO1615RadioB = false;
                    _b810BMXDRA0815RadioB = false;
                }
                else if (data["B810"] == "BMXDAO1615")
                {
                    B810BMXDAO1615RadioB.IsChecked = true;
                    _b810BMXDRA0805RadioB = false;
                    _b810BMXDAO1615RadioB = true;
                    _b810BMXDRA0815RadioB = false;
                }
                else
                {
                    B810BMXDRA0815RadioB.IsChecked = true;
                    _b810BMXDRA0805RadioB = false;
                    _b810BMXDAO1615RadioB = false;
                    _b810BMXDRA0815RadioB = true;
                }
            }

            if (data.ContainsKey("B814"))
            {
                B814Panel.IsEnabled = true;

                if (data["B814"] == "BMXDRA0805")
                {
                    B814BMXDRA0805RadioB.IsChecked = true;
                    _b814BMXDRA0805RadioB = true;
                    _b814BMXDRC0805RadioB = false;
                    _b814BMXDRA0815RadioB = false;
                }
                else if (data["B814"] == "BMXDRC0805")
                {
                    B814BMXDRC0805RadioB.IsChecked = true;
                    _b814BMXDRA0805RadioB = false;
                    _b814BMXDRC0805RadioB = true;
                    _b814BMXDRA0815RadioB = false;
                }
                else
                {
                    B814BMXDRA0815RadioB.IsChecked = true;
                    _b814BMXDRA0805RadioB = false;
                    _b814BMXDRC0805RadioB = false;
                    _b814BMXDRA0815RadioB = true;
                }
            }

            if (data.ContainsKey("B833"))
            {
                B833Panel.IsEnabled = true;

                // No Replacement is tested first, then BMXDAI1602; any other value falls through
                // to BMXDDI3232.
                if (data["B833"] == "No Replacement")
                {
                    B833NoReplacementRadioB.IsChecked = true;
                    _b833NoReplacementRadioB = true;
                    _b833BMXDAI1602RadioB = false;
                    _b833BMXDDI3232RadioB = false;
                }
                else if(data["B833"] == "BMXDAI1602")
                {
                    B833BMXDAI1602RadioB.IsChecked = true;
                    _b833NoReplacementRadioB = false;
                    _b833BMXDAI1602RadioB = true;
                    _b833BMXDDI3232RadioB = false;
                }
                else
                {
                    B833BMXDDI3232RadioB.IsChecked = true;
                    _b833NoReplacementRadioB = false;
                    _b833BMXDAI1602RadioB = false;
                    _b833BMXDDI3232RadioB = true;
                }
            }
        }
        
        /// <summary>
        /// Commits the current radio selection to the manager and then closes the window.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Committing before Close means the mirror flags already hold the new choice by the
            // time Window_Closed, if it runs, re-checks radios from them, so that restore
            // re-applies this choice.
            UpdateInformationAfterUserInput();
            // By this point the manager already holds the new choices.
            Close();
        }

        /// <summary>
        /// Rebuilds the manager's ModuleWithMultipleX80ReplacementChoices from the radios. For each
        /// module whose panel is enabled, it picks the code of the first checked radio in a fixed
        /// order, adds the module key and code, and sets that module's mirror flags to match. If
        /// none of a module's radios is checked, the last option is used; for example, a B804 panel
        /// with nothing checked adds ("B804", "BMXDRA1605"). Modules with disabled panels add
        /// nothing.
        /// </summary>
        private void UpdateInformationAfterUserInput()
        {
            // Clearing first makes the collection describe only this pass, so a module whose panel
            // is now disabled leaves no stale entry, and each key is added at most once per call.
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Clear();

            // Only the panel's IsEnabled is consulted, not that of the individual radio, so a
            // radio that is checked but disabled is still committed.
            if (B804Panel.IsEnabled)
            {
                // bmxddi1602 holds the chosen B804 code, which may be any of the three options.
                string bmxddi1602;

                // IsChecked is a nullable bool; GetValueOrDefault treats null as unchecked, so
                // only an explicit true selects this branch.
                if (B804BMXDAO1615RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1602 = "BMXDAO1615";
                    _b804BMXDAO1615RadioB = true;
                    _b804BMXDAO1605RadioB = false;
                    _b804BMXDRA1605RadioB = false;
                }
                else if (B804BMXDAO1605RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1602 = "BMXDAO1605";
                    _b804BMXDAO1615RadioB = false;
                    _b804BMXDAO1605RadioB = true;
                    _b804BMXDRA1605RadioB = false;
                }
                else
                {
                    // Reached when neither earlier radio is checked, so BMXDRA1605 is also the
                    // default when no B804 radio is checked.
                    bmxddi1602 = "BMXDRA1605";
                    _b804BMXDAO1615RadioB = false;
                    _b804BMXDAO1605RadioB = false;
                    _b804BMXDRA1605RadioB = true;
                }

                // Key and value are the same strings UpdateUiFromDropInformation compares against,
                // so a committed map fed back in as data reselects the same radios.
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B804", bmxddi1602);
            }
                 
            if (B806Panel.IsEnabled)
            {
                string bmxddi1602;

                if (B806BMXDAO1605RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1602 = "BMXDAO1605";
                    _b806BMXDAO1605RadioB = true;
                    _b806BMXDRA1605RadioB = false;
                }
                else
                {
                    bmxddi1602 = "BMXDRA1605";
                    _b806BMXDAO1605RadioB = false;
                    _b806BMXDRA1605RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B806", bmxddi1602);
            }

            if (B808Panel.IsEnabled)
            {
                string bmxddi1602;

                if (B808BMXDAO1605RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1602 = "BMXDAO1605";
                    _b808BMXDAO1605RadioB = true;
                    _b808BMXDRA1605RadioB = false;
                }
                else
                {
                    bmxddi1602 = "BMXDRA1605";
                    _b808BMXDAO1605RadioB = false;
                    _b808BMXDRA1605RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B808", bmxddi1602);
            }

            if (B827Panel.IsEnabled)
            {
                string bmxddi1602;

                if (B827BMXDDI1602RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1602 = "BMXDDI1602";
                    _b827BMXDDI1602RadioB = true;
                    _b827BMXDDI3232RadioB = false;
                }
                else
                {
                    bmxddi1602 = "BMXDDI3232";
                    _b827BMXDDI1602RadioB = false;
                    _b827BMXDDI3232RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B827", bmxddi1602);
            }

            if (B837Panel.IsEnabled)
            {
                string bmxddi1602;

                if (B837BMXDDI1602RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1602 = "BMXDDI1602";
                    _b837BMXDDI1602RadioB = true;
                    _b837BMXDAI1602RadioB = false;
                }
                else
                {
                    bmxddi1602 = "BMXDAI1602";
                    _b837BMXDDI1602RadioB = false;
                    _b837BMXDAI1602RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B837", bmxddi1602);
            }

            // Same two-way pattern as the modules above: BMXDDI1603 if its radio is checked,
            // otherwise BMXDAI1603.
            if (B849Panel.IsEnabled)
            {
                string bmxddi1603;

                if (B849BMXDDI1603RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi1603 = "BMXDDI1603";
                    _b849BMXDDI1603RadioB = true;
                    _b849BMXDAI1603RadioB = false;
                }
                else
                {
                    bmxddi1603 = "BMXDAI1603";
                    _b849BMXDDI1603RadioB = false;
                    _b849BMXDAI1603RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B849", bmxddi1603);
            }

            if (B809Panel.IsEnabled)
            {
                string bmxddi;

                if (B809BMXDAI0805RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDAI0805";
                    _b809BMXDAI0805RadioB = true;
                    _b809BMXDAI1614RadioB = false;
                }
                else
                {
                    bmxddi = "BMXDAI1614";
                    _b809BMXDAI0805RadioB = false;
                    _b809BMXDAI1614RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B809", bmxddi);
            }

            if (B817Panel.IsEnabled)
            {
                string bmxddi;

                if (B817BMXDAI0814RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDAI0814";
                    _b817BMXDAI0814RadioB = true;
                    _b817BMXDAI1614RadioB = false;
                }
                else
                {
                    bmxddi = "BMXDAI1614";
                    _b817BMXDAI0814RadioB = false;
                    _b817BMXDAI1614RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B817", bmxddi);
            }

            // The priority order here is BMXDRA0805, then BMXDRC0805, with BMXDRA0815 as the
            // fallback, matching the order used when loading.
            if (B840Panel.IsEnabled)
            {
                string bmxddi;

                if (B840BMXDRA0805RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDRA0805";
                    _b840BMXDRA0805RadioB = true;
                    _b840BMXDRC0805RadioB = false;
                    _b840BMXDRA0815RadioB = false;
                }
                else if (B840BMXDRC0805RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDRC0805";
                    _b840BMXDRA0805RadioB = false;
                    _b840BMXDRC0805RadioB = true;
                    _b840BMXDRA0815RadioB = false;
                }
                else
                {
                    bmxddi = "BMXDRA0815";
                    _b840BMXDRA0805RadioB = false;
                    _b840BMXDRC0805RadioB = false;
                    _b840BMXDRA0815RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B840", bmxddi);
            }

            if (B810Panel.IsEnabled)
            {
                string bmxddi;

                if (B810BMXDRA0805RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDRA0805";
                    _b810BMXDRA0805RadioB = true;
                    _b810BMXDAO1615RadioB = false;
                    _b810BMXDRA0815RadioB = false;
                }
                else if (B810BMXDAO1615RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDAO1615";
                    _b810BMXDRA0805RadioB = false;
                    _b810BMXDAO1615RadioB = true;
                    _b810BMXDRA0815RadioB = false;
                }
                else
                {
                    bmxddi = "BMXDRA0815";
                    _b810BMXDRA0805RadioB = false;
                    _b810BMXDAO1615RadioB = false;
                    _b810BMXDRA0815RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B810", bmxddi);
            }

            if (B814Panel.IsEnabled)
            {
                string bmxddi;

                if (B814BMXDRA0805RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDRA0805";
                    _b814BMXDRA0805RadioB = true;
                    _b814BMXDRC0805RadioB = false;
                    _b814BMXDRA0815RadioB = false;
                }
                else if (B814BMXDRC0805RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDRC0805";
                    _b814BMXDRA0805RadioB = false;
                    _b814BMXDRC0805RadioB = true;
                    _b814BMXDRA0815RadioB = false;
                }
                else
                {
                    bmxddi = "BMXDRA0815";
                    _b814BMXDRA0805RadioB = false;
                    _b814BMXDRC0805RadioB = false;
                    _b814BMXDRA0815RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B814", bmxddi);
            }

            if (B833Panel.IsEnabled)
            {
                string bmxddi;

                // When more than one B833 radio reports checked, No Replacement wins, then
                // BMXDAI1602, then BMXDDI3232.
                if (B833NoReplacementRadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "No Replacement";
                    _b833NoReplacementRadioB = true;
                    _b833BMXDAI1602RadioB = false;
                    _b833BMXDDI3232RadioB = false;
                }
                else if (B833BMXDAI1602RadioB.IsChecked.GetValueOrDefault())
                {
                    bmxddi = "BMXDAI1602";
                    _b833NoReplacementRadioB = false;
                    _b833BMXDAI1602RadioB = true;
                    _b833BMXDDI3232RadioB = false;
                }
                else
                {
                    bmxddi = "BMXDDI3232";
                    _b833NoReplacementRadioB = false;
                    _b833BMXDAI1602RadioB = false;
                    _b833BMXDDI3232RadioB = true;
                }

            	// For B833 the stored value may be the literal "No Replacement" rather than a
            	// module code.
            	_socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("B833", bmxddi);
			}
        }

        /// <summary>
        /// Restores and recommits the last saved selection each time this handler runs.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            UpdateUiAfterCancleOrClose();
        }

        /// <summary>
        /// Re-checks every radio whose mirror flag is true, then commits through
        /// UpdateInformationAfterUserInput. Take B806 loaded as BMXDAO1605, with the user clicking
        /// BMXDRA1605 before closing: _b806BMXDAO1605RadioB is still true, so that radio is
        /// re-checked. Because its test comes first, the committed value is "BMXDAO1605".
        /// </summary>
        private void UpdateUiAfterCancleOrClose()
        {
            // Radios are only ever set to true here, never cleared. If a module was never loaded
            // or committed, all its flags are false and its radios are left untouched.
            if (_b804BMXDAO1615RadioB)
            {
                B804BMXDAO1615RadioB.IsChecked = true;
            }
            if (_b804BMXDAO1605RadioB)
            {
                B804BMXDAO1605RadioB.IsChecked = true;
            }
            if (_b804BMXDRA1605RadioB)
            {
                B804BMXDRA1605RadioB.IsChecked = true;
            }
            if (_b806BMXDAO1605RadioB)
            {
                B806BMXDAO1605RadioB.IsChecked = true;
            }
            if (_b806BMXDRA1605RadioB)
            {
                B806BMXDRA1605RadioB.IsChecked = true;
            }
            if (_b808BMXDAO1605RadioB)
            {
                B808BMXDAO1605RadioB.IsChecked = true;
            }
            if (_b808BMXDRA1605RadioB)
            {
                B808BMXDRA1605RadioB.IsChecked = true;
            }
            if (_b827BMXDDI1602RadioB)
            {
                B827BMXDDI1602RadioB.IsChecked = true;
            }
            if (_b827BMXDDI3232RadioB)
            {
                B827BMXDDI3232RadioB.IsChecked = true;
            }
            if (_b837BMXDDI1602RadioB)
            {
                B837BMXDDI1602RadioB.IsChecked = true;
            }
            if (_b837BMXDAI1602RadioB)
            {
                B837BMXDAI1602RadioB.IsChecked = true;
            }
            if (_b849BMXDDI1603RadioB)
            {
                B849BMXDDI1603RadioB.IsChecked = true;
            }
            if (_b849BMXDAI1603RadioB)
            {
                B849BMXDAI1603RadioB.IsChecked = true;
            }
            if (_b840BMXDRA0805RadioB)
            {
                B840BMXDRA0805RadioB.IsChecked = true;
            }
            if (_b840BMXDRC0805RadioB)
            {
                B840BMXDRC0805RadioB.IsChecked = true;
            }
            if (_b840BMXDRA0815RadioB)
            {
                B840BMXDRA0815RadioB.IsChecked = true;
            }
            if (_b809BMXDAI0805RadioB)
            {
                B809BMXDAI0805RadioB.IsChecked = true;
            }
            if (_b809BMXDAI1614RadioB)
            {
                B809BMXDAI1614RadioB.IsChecked = true;
            }
            if (_b810BMXDRA0805RadioB)
            {
                B810BMXDRA0805RadioB.IsChecked = true;
            }
            if (_b810BMXDAO1615RadioB)
            {
                B810BMXDAO1615RadioB.IsChecked = true;
            }
            if (_b810BMXDRA0815RadioB)
            {
                B810BMXDRA0815RadioB.IsChecked = true;
            }
            if (_b814BMXDRA0805RadioB)
            {
                B814BMXDRA0805RadioB.IsChecked = true;
            }
            if (_b814BMXDRC0805RadioB)
            {
                B814BMXDRC0805RadioB.IsChecked = true;
            }
            if (_b814BMXDRA0815RadioB)
            {
                B814BMXDRA0815RadioB.IsChecked = true;
            }
            if (_b817BMXDAI0814RadioB)
            {
                B817BMXDAI0814RadioB.IsChecked = true;
            }
            if (_b817BMXDAI1614RadioB)
            {
                B817BMXDAI1614RadioB.IsChecked = true;
            }
            if (_b833NoReplacementRadioB)
            {
                B833NoReplacementRadioB.IsChecked = true;
            }
            if (_b833BMXDAI1602RadioB)
            {
                B833BMXDAI1602RadioB.IsChecked = true;
            }
            if (_b833BMXDDI3232RadioB)
            {
                B833BMXDDI3232RadioB.IsChecked = true;
            }

            // The commit also rewrites the mirror flags and clears and refills the manager's
            // collection, so it must follow the restores above in order to read the restored
            // radios.
            UpdateInformationAfterUserInput();
        }
    }
}

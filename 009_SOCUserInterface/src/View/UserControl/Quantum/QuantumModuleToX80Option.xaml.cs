/*
 * Lets the user pick, for each of nine source module keys such as 140ACI03000 or 140DDO84300, one
 * replacement module name from a group of radio buttons, and writes the picks into the converter
 * manager's ModuleWithMultipleX80ReplacementChoices. The constructor takes two dictionaries: the
 * current pick per key, which enables that key's panel and checks the matching radio, and the
 * allowed replacements per key, which enables or disables each radio. A set of private bool
 * properties mirrors the pick last loaded or confirmed for every radio. The OK button rebuilds the
 * manager's dictionary from the radios and closes the window. The close handler re-checks radios
 * from the mirrored flags and rebuilds the dictionary again, so closing without OK leaves the
 * manager holding the last loaded or confirmed picks.
 */
using SOCConverterCore;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Quantum
{
    /// <summary>
    /// Interaction logic for QuantumModuleToX80Option.xaml
    /// </summary>
    public partial class QuantumModuleToX80Option : Window
    {
        private Dictionary<string, string> _data;    
        /// <summary>
        /// Every write in this window goes to this manager, taken once from
        /// SOCConverterServiceProvider.SOCConverterService when the window object is constructed;
        /// the picks end up in its ModuleWithMultipleX80ReplacementChoices.
        /// </summary>
        private ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;

        /// <summary>
        /// data maps a source module key to the replacement currently chosen for it;
        /// moduleWithMultipleReplacementChoicesWrtUnityVersion maps a key to the replacement names
        /// that may be offered. Either may be null, and then its update step returns without
        /// changing anything.
        /// </summary>
        public QuantumModuleToX80Option(Dictionary<string, string> data, Dictionary<string, List<string>> moduleWithMultipleReplacementChoicesWrtUnityVersion)
        {
            // InitializeComponent creates the named panels and radio buttons from the XAML, so it
            // has to run before either update method touches them.
            InitializeComponent();

            _data = data;
            UpdateUiFromDropInformation(data);
            // Runs after the picks are applied, so enabling is decided after checking: with data
            // {140ACI03000: BMXAMI0810} and choices {140ACI03000: [BMXAMI0800]}, the BMXAMI0810
            // radio ends up checked but disabled, while the BMXAMI0800 radio is enabled.
            UpdateRadioButtonInformation(moduleWithMultipleReplacementChoicesWrtUnityVersion);
        }


        /// <summary>
        /// Sets IsEnabled on each radio to whether its replacement name appears in the list stored
        /// for that key. List.Contains uses ordinal, case-sensitive string equality, so a list
        /// entry of bmxami0810 would not enable the BMXAMI0810 radio. Keys missing from the
        /// dictionary leave their radios' IsEnabled untouched.
        /// </summary>
        private void UpdateRadioButtonInformation(Dictionary<string, List<string>> moduleWithMultipleReplacementChoicesWrtUnityVersion)
        {
            // With a null map no radio is touched, so every radio keeps the IsEnabled value it has
            // from the markup.
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion == null)
                return;

            // ContainsKey is checked first because the indexer throws KeyNotFoundException for an
            // absent key; a key present with an empty list disables both of its radios.
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140ACI03000"))
            {
                ACI03000BMXAMI0810RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140ACI03000"].Contains(@"BMXAMI0810");
                ACI03000BMXAMI0800RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140ACI03000"].Contains(@"BMXAMI0800");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140ACI04000"))
            {
                ACI04000BMXAMI0810RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140ACI04000"].Contains(@"BMXAMI0810");
                ACI04000BMXAMI0800RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140ACI04000"].Contains(@"BMXAMI0800");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDI35300"))
            {
                DDI35300BMXDDI3202KRadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI35300"].Contains(@"BMXDDI3202K");
                DDI35300BMXDDI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI35300"].Contains(@"BMXDDI1602");
                DDI35300BMXDDI3232RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI35300"].Contains(@"BMXDDI3232");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDI84100"))
            {
                DDI84100BMXDDI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI84100"].Contains(@"BMXDDI1602");
                DDI84100BMXDDI1603RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI84100"].Contains(@"BMXDDI1603");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDI85300"))
            {
                DDI85300BMXDDI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI85300"].Contains(@"BMXDDI1602");
                DDI85300BMXDDI1603RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI85300"].Contains(@"BMXDDI1603");
                DDI85300BMXDDI3232RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI85300"].Contains(@"BMXDDI3232");
                DDI85300BMXDDI3203RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI85300"].Contains(@"BMXDDI3203");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDO84300"))
            {
                DDO84300BMXDDO1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO84300"].Contains(@"BMXDDO1602");
                DDO84300BMXDRA0815RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO84300"].Contains(@"BMXDRA0815");
                DDO84300BMXDRA0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO84300"].Contains(@"BMXDRA0805");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDI35310"))
            {
                DDI35310BMXDAI1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI35310"].Contains(@"BMXDAI1602");
                DDI35310BMXDDI3232RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDI35310"].Contains(@"BMXDDI3232");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDO35300"))
            {
                DDO35300BMXDDO1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO35300"].Contains(@"BMXDDO1602");
                DDO35300BMXDDO3202RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO35300"].Contains(@"BMXDDO3202");
            }
            if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDO35301"))
            {
                DDO35301BMXDDO1602RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO35301"].Contains(@"BMXDDO1602");
                DDO35301BMXDDO3202RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["140DDO35301"].Contains(@"BMXDDO3202");
            }

        }

        /// <summary>
        /// For each key present in data, enables its panel, checks the radio whose replacement
        /// equals the stored value, and sets that radio's flag true and its siblings' flags false.
        /// The fallback differs by group: for 140ACI03000, 140ACI04000, 140DDI35300 and 140DDI84100
        /// any unmatched value selects the radio in the final else branch. For the other five keys
        /// an unmatched value checks nothing and leaves the flags at their previous values.
        /// </summary>
        private void UpdateUiFromDropInformation(Dictionary<string, string> data)
        {
            // A null data returns before any panel is enabled, so UpdateInformationAfterUserInput
            // later writes entries only for panels that the markup itself left enabled.
            if (data == null)
                return;

            // Enabling the panel is what makes UpdateInformationAfterUserInput write a 140ACI03000
            // entry back to the manager later.
            if (data.ContainsKey("140ACI03000"))
            {
                ACI03000Panel.IsEnabled = true;
                // Only an exact, case-sensitive match selects BMXAMI0810; any other value, for
                // example bmxami0810 in lower case, falls into the else branch and selects
                // BMXAMI0800.
                if (data["140ACI03000"] == "BMXAMI0810")
                {
                    ACI03000BMXAMI0810RadioB.IsChecked = true;

                    _aCI03000BMXAMI0810RadioB = true;
                    _aCI03000BMXAMI0800RadioB = false;
                }
                else
                {
                    ACI03000BMXAMI0800RadioB.IsChecked = true;

                    _aCI03000BMXAMI0810RadioB = false;
                    _aCI03000BMXAMI0800RadioB = true;

                }
            }

            if (data.ContainsKey("140ACI04000"))
            {
                ACI04000Panel.IsEnabled = true;
                if (data["140ACI04000"] == "BMXAMI0810")
                {
                    ACI04000BMXAMI0810RadioB.IsChecked = true;

                    _aCI04000BMXAMI0810RadioB = true;
                    _aCI04000BMXAMI0800RadioB = false;
                }
                else
                {
                    ACI04000BMXAMI0800RadioB.IsChecked = true;

                    _aCI04000BMXAMI0810RadioB = false;
                    _aCI04000BMXAMI0800RadioB = true;
                }
            }

            if (data.ContainsKey("140DDI35300"))
            {
                DDI35300Panel.IsEnabled = true;
                // Values are tested in the order BMXDDI3202K, then BMXDDI1602; anything else
                // selects BMXDDI3232.
                if (data["140DDI35300"] == "BMXDDI3202K")
                {
                    DDI35300BMXDDI3202KRadioB.IsChecked = true;

                    _dDI35300BMXDDI3202KRadioB = true;
                    _dDI35300BMXDDI1602RadioB = false;
                    _dDI35300BMXDDI3232RadioB = false;
                }
                else if (data["140DDI35300"] == "BMXDDI1602")
                {
                    DDI35300BMXDDI1602RadioB.IsChecked = true;

                    _dDI35300BMXDDI3202KRadioB = false;
                    _dDI35300BMXDDI1602RadioB = true;
                    _dDI35300BMXDDI3232RadioB = false;
                }
                else
                {
                    DDI35300BMXDDI3232RadioB.IsChecked = true;

                    _dDI35300BMXDDI3202KRadioB = false;
                    _dDI35300BMXDDI1602RadioB = false;
                    _dDI35300BMXDDI3232RadioB = true;
                }
            }

            if (data.ContainsKey("140DDI84100"))
            {
                DDI84100Panel.IsEnabled = true;
                if (data["140DDI84100"] == "BMXDDI1602")
                {
                    DDI84100BMXDDI1602RadioB.IsChecked = true;

                    _dDI84100BMXDDI1602RadioB = true;
                    _dDI84100BMXDDI1603RadioB = false;
                }
                else
                {
                    DDI84100BMXDDI1603RadioB.IsChecked = true;

                    _dDI84100BMXDDI1602RadioB = false;
                    _dDI84100BMXDDI1603RadioB = true;
                }
            }

            if (data.ContainsKey("140DDI85300"))
            {
                DDI85300Panel.IsEnabled = true;
                // Four exact matches with no final else: a value such as BMXDDI9999 enables the
                // panel but leaves all four radios and flags as they were. The later read-back
                // then falls to its default of BMXDDI1602 unless one of the radios is checked by
                // that time.
                if (data["140DDI85300"] == "BMXDDI1602")
                {
                    DDI85300BMXDDI1602RadioB.IsChecked = true;

                    _dDI85300BMXDDI1602RadioB = true;
                    _dDI85300BMXDDI1603RadioB = false;
                    _dDI85300BMXDDI3232RadioB = false;
                    _dDI85300BMXDDI3203RadioB = false;
                }
                else if (data["140DDI85300"] == "BMXDDI1603")
                {
                    DDI85300BMXDDI1603RadioB.IsChecked = true;

                    _dDI85300BMXDDI1602RadioB = false;
                    _dDI85300BMXDDI1603RadioB = true;
                    _dDI85300BMXDDI3232RadioB = false;
                    _dDI85300BMXDDI3203RadioB = false;
                }
                else if (data["140DDI85300"] == "BMXDDI3232")
                {
                    DDI85300BMXDDI3232RadioB.IsChecked = true;

                    _dDI85300BMXDDI1602RadioB = false;
                    _dDI85300BMXDDI1603RadioB = false;
                    _dDI85300BMXDDI3232RadioB = true;
                    _dDI85300BMXDDI3203RadioB = false;
                }
                else if (data["140DDI85300"] == "BMXDDI3203")
                {
                    DDI85300BMXDDI3203RadioB.IsChecked = true;

                    _dDI85300BMXDDI1602RadioB = false;
                    _dDI85300BMXDDI1603RadioB = false;
                    _dDI85300BMXDDI3232RadioB = false;
                    _dDI85300BMXDDI3203RadioB = true;
                }
            }

            if (data.ContainsKey("140DDO84300"))
            {
                DDO84300Panel.IsEnabled = true;
                if (data["140DDO84300"] == "BMXDDO1602")
                {
                    DDO84300BMXDDO1602RadioB.IsChecked = true;

                    _dDO84300BMXDDO1602RadioB = true;
                    _dDO84300BMXDRA0815RadioB = false;
                    _dDO84300BMXDRA0805RadioB = false;
                }
                else if (data["140DDO84300"] == "BMXDRA0815")
                {
                    DDO84300BMXDRA0815RadioB.IsChecked = true;

                    _dDO84300BMXDDO1602RadioB = false;
                    _dDO84300BMXDRA0815RadioB = true;
                    _dDO84300BMXDRA0805RadioB = false;
                }
                else if (data["140DDO84300"] == "BMXDRA0805")
                {
                    DDO84300BMXDRA0805RadioB.IsChecked = true;

                    _dDO84300BMXDDO1602RadioB = false;
                    _dDO84300BMXDRA0815RadioB = false;
                    _dDO84300BMXDRA0805RadioB = true;
                }
            }

            if (data.ContainsKey("140DDI35310"))
            {
                DDI35310Panel.IsEnabled = true;
                if (data["140DDI35310"] == "BMXDAI1602")
                {
                    DDI35310BMXDAI1602RadioB.IsChecked = true;

                    _dDI35310BMXDAI1602RadioB = true;
                    _dDI35310BMXDDI3232RadioB = false;
                }
                else if (data["140DDI35310"] == "BMXDDI3232")
                {
                    DDI35310BMXDDI3232RadioB.IsChecked = true;

                    _dDI35310BMXDAI1602RadioB = false;
                    _dDI35310BMXDDI3232RadioB = true;
                }
            }

            if (data.ContainsKey("140DDO35300"))
            {
                DDO35300Panel.IsEnabled = true;
                if (data["140DDO35300"] == "BMXDDO1602")
                {
                    DDO35300BMXDDO1602RadioB.IsChecked = true;

                    _dDO35300BMXDDO1602RadioB = true;
                    _dDO35300BMXDDO3202RadioB = false;
                }
                else if (data["140DDO35300"] == "BMXDDO3202")
                {
                    DDO35300BMXDDO3202RadioB.IsChecked = true;

                    _dDO35300BMXDDO1602RadioB = false;
                    _dDO35300BMXDDO3202RadioB = true;
                }
            }

            if (data.ContainsKey("140DDO35301"))
            {
                DDO35301Panel.IsEnabled = true;
                if (data["140DDO35301"] == "BMXDDO1602")
                {
                    DDO35301BMXDDO1602RadioB.IsChecked = true;

                    _dDO35301BMXDDO1602RadioB = true;
                    _dDO35301BMXDDO3202RadioB = false;
                }
                else if (data["140DDO35301"] == "BMXDDO3202")
                {
                    DDO35301BMXDDO3202RadioB.IsChecked = true;

                    _dDO35301BMXDDO1602RadioB = false;
                    _dDO35301BMXDDO3202RadioB = true;
                }
            }

        }

        /// <summary>
        /// Writes the current radio picks into the manager and then closes. If Window_Closed then
        /// runs, it writes the same entries again, because UpdateInformationAfterUserInput has just
        /// set the flags to match the radios.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            UpdateInformationAfterUserInput();
            Close();
        }

        /// <summary>
        /// Rebuilds the manager's ModuleWithMultipleX80ReplacementChoices from scratch. For every
        /// enabled panel it reads which radio is checked and adds one key-to-replacement entry.
        /// When a radio is matched, it sets that radio's flag true and clears the rest of the
        /// group. Disabled panels add nothing.
        /// </summary>
        private void UpdateInformationAfterUserInput()
        {
            // Clearing first means each call starts from an empty collection and adds each key at
            // most once, so running this from both OkButton_Click and the close path never meets a
            // key that is already present. It also removes entries for keys that this window does
            // not handle.
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Clear();

            if (ACI03000Panel.IsEnabled)
            {
                // The initial value only matters where no branch runs. Here the else branch always
                // runs when BMXAMI0810 is not checked, so if both radios are unchecked the result
                // is BMXAMI0800.
                string x = @"BMXAMI0810";
                // IsChecked is a nullable bool, so comparing with true treats both false and null
                // as not checked.
                if (ACI03000BMXAMI0810RadioB.IsChecked == true)
                {
                    x = @"BMXAMI0810";

                    _aCI03000BMXAMI0810RadioB = true;
                    _aCI03000BMXAMI0800RadioB = false;
                }
                else
                {
                    x = @"BMXAMI0800";

                    _aCI03000BMXAMI0810RadioB = false;
                    _aCI03000BMXAMI0800RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140ACI03000", x);

            }

            if (ACI04000Panel.IsEnabled)
            {
                string x = @"BMXAMI0810";
                if (ACI04000BMXAMI0810RadioB.IsChecked == true)
                {
                    x = @"BMXAMI0810";

                    _aCI04000BMXAMI0810RadioB = true;
                    _aCI04000BMXAMI0800RadioB = false;
                }
                else
                {
                    x = @"BMXAMI0800";

                    _aCI04000BMXAMI0810RadioB = false;
                    _aCI04000BMXAMI0800RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140ACI04000", x);

            }

            if (DDI35300Panel.IsEnabled)
            {
                string x = @"BMXDDI3202K";
                if (DDI35300BMXDDI3202KRadioB.IsChecked == true)
                {
                    x = @"BMXDDI3202K";

                    _dDI35300BMXDDI3202KRadioB = true;
                    _dDI35300BMXDDI1602RadioB = false;
                    _dDI35300BMXDDI3232RadioB = false;
                }
                else if (DDI35300BMXDDI1602RadioB.IsChecked == true)
                {
                    x = @"BMXDDI1602";

                    _dDI35300BMXDDI3202KRadioB = false;
                    _dDI35300BMXDDI1602RadioB = true;
                    _dDI35300BMXDDI3232RadioB = false;
                }
                else
                {
                    x = @"BMXDDI3232";

                    _dDI35300BMXDDI3202KRadioB = false;
                    _dDI35300BMXDDI1602RadioB = false;
                    _dDI35300BMXDDI3232RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDI35300", x);

            }

            if (DDI84100Panel.IsEnabled)
            {
                string x = @"BMXDDI1602";
                if (DDI84100BMXDDI1602RadioB.IsChecked == true)
                {
                    x = @"BMXDDI1602";

                    _dDI84100BMXDDI1602RadioB = true;
                    _dDI84100BMXDDI1603RadioB = false;
                }
                else
                {
                    x = @"BMXDDI1603";

                    _dDI84100BMXDDI1602RadioB = false;
                    _dDI84100BMXDDI1603RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDI84100", x);
            }

            if (DDI85300Panel.IsEnabled)
            {
                // Unlike the two-way groups, this chain has no else. If none of the four radios is
                // checked, x keeps BMXDDI1602 and the four flags keep their previous values.
                string x = @"BMXDDI1602";
                if (DDI85300BMXDDI1602RadioB.IsChecked == true)
                {
                    x = @"BMXDDI1602";

                    _dDI85300BMXDDI1602RadioB = true;
                    _dDI85300BMXDDI1603RadioB = false;
                    _dDI85300BMXDDI3232RadioB = false;
                    _dDI85300BMXDDI3203RadioB = false;
                }
                else if (DDI85300BMXDDI1603RadioB.IsChecked == true)
                {
                    x = @"BMXDDI1603";

                    _dDI85300BMXDDI1602RadioB = false;
                    _dDI85300BMXDDI1603RadioB = true;
                    _dDI85300BMXDDI3232RadioB = false;
                    _dDI85300BMXDDI3203RadioB = false;
                }
                else if (DDI85300BMXDDI3232RadioB.IsChecked == true)
                {
                    x = @"BMXDDI3232";

                    _dDI85300BMXDDI1602RadioB = false;
                    _dDI85300BMXDDI1603RadioB = false;
                    _dDI85300BMXDDI3232RadioB = true;
                    _dDI85300BMXDDI3203RadioB = false;
                }
                else if (DDI85300BMXDDI3203RadioB.IsChecked == true)
                {
                    x = @"BMXDDI3203";

                    _dDI85300BMXDDI1602RadioB = false;
                    _dDI85300BMXDDI1603RadioB = false;
                    _dDI85300BMXDDI3232RadioB = false;
                    _dDI85300BMXDDI3203RadioB = true;
                }

                // Add runs whether or not a branch matched, so an enabled panel always yields
                // exactly one entry.
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDI85300", x);

            }

            // Example: with BMXDRA0815 checked and BMXDDO1602 not checked, the second branch sets
            // x to BMXDRA0815 and marks only that flag true. The entry 140DDO84300 → BMXDRA0815 is
            // then added.
            if (DDO84300Panel.IsEnabled)
            {
                string x = @"BMXDDO1602";
                if (DDO84300BMXDDO1602RadioB.IsChecked == true)
                {
                    x = @"BMXDDO1602";

                    _dDO84300BMXDDO1602RadioB = true;
                    _dDO84300BMXDRA0815RadioB = false;
                    _dDO84300BMXDRA0805RadioB = false;
                }
                else if (DDO84300BMXDRA0815RadioB.IsChecked == true)
                {
                    x = @"BMXDRA0815";

                    _dDO84300BMXDDO1602RadioB = false;
                    _dDO84300BMXDRA0815RadioB = true;
                    _dDO84300BMXDRA0805RadioB = false;
                }
                else if (DDO84300BMXDRA0805RadioB.IsChecked == true)
                {
                    x = @"BMXDRA0805";

                    _dDO84300BMXDDO1602RadioB = false;
                    _dDO84300BMXDRA0815RadioB = false;
                    _dDO84300BMXDRA0805RadioB = true;
                }

                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDO84300", x);

            }

            // The two DDI35310 radios are tested in order BMXDAI1602, then BMXDDI3232; if neither
            // is checked the entry is BMXDAI1602 and both flags keep their previous values.
            if (DDI35310Panel.IsEnabled)
            {
                string x = @"BMXDAI1602";
                if (DDI35310BMXDAI1602RadioB.IsChecked == true)
                {
                    x = @"BMXDAI1602";

                    _dDI35310BMXDAI1602RadioB = true;
                    _dDI35310BMXDDI3232RadioB = false;
                }
                else if (DDI35310BMXDDI3232RadioB.IsChecked == true)
                {
                    x = @"BMXDDI3232";

                    _dDI35310BMXDAI1602RadioB = false;
                    _dDI35310BMXDDI3232RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDI35310", x);

            }

            if (DDO35300Panel.IsEnabled)
            {
                string x = @"BMXDDO1602";
                if (DDO35300BMXDDO1602RadioB.IsChecked == true)
                {
                    x = @"BMXDDO1602";

                    _dDO35300BMXDDO1602RadioB = true;
                    _dDO35300BMXDDO3202RadioB = false;
                }
                else if (DDO35300BMXDDO3202RadioB.IsChecked == true)
                {
                    x = @"BMXDDO3202";

                    _dDO35300BMXDDO1602RadioB = false;
                    _dDO35300BMXDDO3202RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDO35300", x);

            }

            if (DDO35301Panel.IsEnabled)
            {
                string x = @"BMXDDO1602";
                if (DDO35301BMXDDO1602RadioB.IsChecked == true)
                {
                    x = @"BMXDDO1602";

                    _dDO35301BMXDDO1602RadioB = true;
                    _dDO35301BMXDDO3202RadioB = false;
                }
                else if (DDO35301BMXDDO3202RadioB.IsChecked == true)
                {
                    x = @"BMXDDO3202";

                    _dDO35301BMXDDO1602RadioB = false;
                    _dDO35301BMXDDO3202RadioB = true;
                }
                _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("140DDO35301", x);

            }



        }

        #region RadioB button checked value restoration

        /// <summary>
        /// Holds one flag per radio, recording which pick was last loaded from data or last read
        /// back from the radios. Every block that assigns them sets exactly one flag of the group
        /// true and the others false. UpdateUiAfterCancleOrClose reads them to put the radios back.
        /// All flags start false, so a group that was never loaded or read back is not touched by
        /// that restore.
        /// </summary>
        bool _aCI03000BMXAMI0810RadioB { get; set; }
        bool _aCI03000BMXAMI0800RadioB { get; set; }

        bool _aCI04000BMXAMI0810RadioB { get; set; }
        bool _aCI04000BMXAMI0800RadioB { get; set; }

        bool _dDI35300BMXDDI3202KRadioB { get; set; }
        bool _dDI35300BMXDDI1602RadioB { get; set; }
        bool _dDI35300BMXDDI3232RadioB { get; set; }

        bool _dDI84100BMXDDI1602RadioB { get; set; }
        bool _dDI84100BMXDDI1603RadioB { get; set; }

        bool _dDI85300BMXDDI1602RadioB { get; set; }
        bool _dDI85300BMXDDI1603RadioB { get; set; }
        bool _dDI85300BMXDDI3232RadioB { get; set; }
        bool _dDI85300BMXDDI3203RadioB { get; set; }

        bool _dDO84300BMXDDO1602RadioB { get; set; }
        bool _dDO84300BMXDRA0815RadioB { get; set; }
        bool _dDO84300BMXDRA0805RadioB { get; set; }

        bool _dDI35310BMXDAI1602RadioB { get; set; }
        bool _dDI35310BMXDDI3232RadioB { get; set; }

        bool _dDO35300BMXDDO1602RadioB { get; set; }
        bool _dDO35300BMXDDO3202RadioB { get; set; }

        bool _dDO35301BMXDDO1602RadioB { get; set; }
        bool _dDO35301BMXDDO3202RadioB { get; set; }


        #endregion

        /// <summary>
        /// Hands off to UpdateUiAfterCancleOrClose. A close that did not go through OK therefore
        /// leaves the manager with the last loaded or confirmed picks rather than whatever the
        /// radios were changed to.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            UpdateUiAfterCancleOrClose();            
        }

        /// <summary>
        /// Checks, in each group, the radio whose flag is true, then rebuilds the manager's
        /// dictionary. The order matters because UpdateInformationAfterUserInput reads IsChecked
        /// and must see the restored state. Nothing here sets a radio to false; unchecking the
        /// others is left to WPF radio-button grouping. Example: data gave 140DDO35300 →
        /// BMXDDO3202, and the user checks BMXDDO1602 and closes without OK. The BMXDDO3202 flag is
        /// still true, so that radio is checked again, and once grouping has cleared BMXDDO1602,
        /// 140DDO35300 → BMXDDO3202 is written.
        /// </summary>
        private void UpdateUiAfterCancleOrClose()
        {
            // A false flag unchecks nothing, so in a group whose flags are all false the radios
            // stay exactly as the user left them.
            if (_aCI03000BMXAMI0810RadioB)
            {
                ACI03000BMXAMI0810RadioB.IsChecked = true;
            }
            if (_aCI03000BMXAMI0800RadioB)
            {
                ACI03000BMXAMI0800RadioB.IsChecked = true;
            }

            if (_aCI04000BMXAMI0810RadioB)
            {
                ACI04000BMXAMI0810RadioB.IsChecked = true;
            }
            if (_aCI04000BMXAMI0800RadioB)
            {
                ACI04000BMXAMI0800RadioB.IsChecked = true;
            }

            if (_dDI35300BMXDDI3202KRadioB)
            {
                DDI35300BMXDDI3202KRadioB.IsChecked = true;
            }
            if (_dDI35300BMXDDI1602RadioB)
            {
                DDI35300BMXDDI1602RadioB.IsChecked = true;
            }
            if (_dDI35300BMXDDI3232RadioB)
            {
                DDI35300BMXDDI3232RadioB.IsChecked = true;
            }

            if (_dDI84100BMXDDI1602RadioB)
            {
                DDI84100BMXDDI1602RadioB.IsChecked = true;
            }
            if (_dDI84100BMXDDI1603RadioB)
            {
                DDI84100BMXDDI1603RadioB.IsChecked = true;
            }

            if (_dDI85300BMXDDI1602RadioB)
            {
                DDI85300BMXDDI1602RadioB.IsChecked = true;
            }
            if (_dDI85300BMXDDI1603RadioB)
            {
                DDI85300BMXDDI1603RadioB.IsChecked = true;
            }
            if (_dDI85300BMXDDI3232RadioB)
            {
                DDI85300BMXDDI3232RadioB.IsChecked = true;
            }
            if (_dDI85300BMXDDI3203RadioB)
            {
                DDI85300BMXDDI3203RadioB.IsChecked = true;
            }

            if (_dDO84300BMXDDO1602RadioB)
            {
                DDO84300BMXDDO1602RadioB.IsChecked = true;
            }
            if (_dDO84300BMXDRA0815RadioB)
            {
                DDO84300BMXDRA0815RadioB.IsChecked = true;
            }
            if (_dDO84300BMXDRA0805RadioB)
            {
                DDO84300BMXDRA0805RadioB.IsChecked = true;
            }

            if (_dDI35310BMXDAI1602RadioB)
            {
                DDI35310BMXDAI1602RadioB.IsChecked = true;
            }
            if (_dDI35310BMXDDI3232RadioB)
            {
                DDI35310BMXDDI3232RadioB.IsChecked = true;
            }

            if (_dDO35300BMXDDO1602RadioB)
            {
                DDO35300BMXDDO1602RadioB.IsChecked = true;
            }
            if (_dDO35300BMXDDO3202RadioB)
            {
                DDO35300BMXDDO3202RadioB.IsChecked = true;
            }

            if (_dDO35301BMXDDO1602RadioB)
            {
                DDO35301BMXDDO1602RadioB.IsChecked = true;
            }
            if (_dDO35301BMXDDO3202RadioB)
            {
                DDO35301BMXDDO3202RadioB.IsChecked = true;
            }
            // Reads the restored radios back, so the manager's dictionary reflects the flagged
            // picks and the flags are assigned again to match what is now checked.
            UpdateInformationAfterUserInput();
        }            
        
    }
}

/*
 * Lets the user pick one of two replacement modules for each of seven source module names, and
 * passes the choices to the shared converter service. The constructor first enables a panel and
 * checks a radio button for each name in the drop information, saving each choice in a pair of
 * private bool properties. It then enables single radio buttons according to the lists of allowed
 * replacements. OK writes the checked options into ModuleWithMultipleX80ReplacementChoices and
 * closes the window. The Closed handler then restores the radio buttons from the saved pairs and
 * writes the choices again, so however the window closes, the service ends up with the last saved
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SOCConverterCore;

namespace SOCUserInterface.View.UserControl.Premium
{
   /// <summary>
   /// Interaction logic for PremiumModuleToX80Option.xaml
   /// </summary>
   public partial class PremiumModuleToX80Option : Window
   {
      #region Private Members
      /// <summary>
      /// Drop information given to the constructor, keyed by source module name, with the proposed
      /// replacement as the value.
      /// </summary>
      private Dictionary<string, string> data;
      /// <summary>
      /// Shared service instance; the dialog returns its result by filling this object's
      /// ModuleWithMultipleX80ReplacementChoices, not through a return value.
      /// </summary>
      private readonly ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;
      #endregion

      #region Public Constructor

      /// <summary>
      /// The checked state is set before enabling is decided, so a radio button checked from the
      /// drop information stays checked even if the second call disables it.
      /// </summary>
      public PremiumModuleToX80Option(Dictionary<string, string> data, Dictionary<string, List<string>> moduleWithMultipleReplacementChoicesWrtUnityVersion)
      {
         InitializeComponent();
         this.data = data;
         UpdateUiFromDropInformation(data);
         UpdateRadioButtonInformation(moduleWithMultipleReplacementChoicesWrtUnityVersion);
      }
      #endregion

      #region Private Methods

      /// <summary>
      /// For each source module name found in the dictionary, a radio button is enabled only when
      /// its replacement string is in that name's list; names not found leave their buttons as the
      /// XAML defines them.
      /// </summary>
      private void UpdateRadioButtonInformation(Dictionary<string, List<string>> moduleWithMultipleReplacementChoicesWrtUnityVersion)
      {
          // A null dictionary leaves every radio button's enabled state untouched.
          if (moduleWithMultipleReplacementChoicesWrtUnityVersion == null)
          {
              return;
          }

          // Example: if the list for "TSXDEY16A5" holds only "BMXDAI1615", the BMXDAI0805 button
          // is disabled and the BMXDAI1615 button is enabled.
          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXDEY16A5"))
          {
              TSXDEY16A5BMXDAI0805RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDEY16A5"].Contains("BMXDAI0805");
              TSXDEY16A5BMXDAI1615RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDEY16A5"].Contains("BMXDAI1615");
          }

          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXDSY08R5"))
          {
              TSXDSY08R5BMXDRA1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY08R5"].Contains("BMXDRA1605");
              TSXDSY08R5BMXDRA0815RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY08R5"].Contains("BMXDRA0815");

          }
          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXDSY16S4"))
          {
              TSXDSY16S4BMXDAO1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY16S4"].Contains("BMXDAO1605");
              TSXDSY16S4BMXDAO1615RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY16S4"].Contains("BMXDAO1615");
          }


          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXDSY16S5"))
          {
              TSXDSY16S5BMXDAO1605RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY16S5"].Contains("BMXDAO1605");
              TSXDSY16S5BMXDAO1615RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY16S5"].Contains("BMXDAO1615");
          }


          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXDEY32D2K"))
          {
              TSXDEY32D2KBMXDDI3202KRadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDEY32D2K"].Contains("BMXDDI3202K");
              TSXDEY32D2KBMXDDI3232RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDEY32D2K"].Contains("BMXDDI3232");
          }


          // The button named BMXART0414 is matched against the string "BMXART0414.2", suffix
          // included; a list holding "BMXART0414" alone would disable it.
          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXAEY414"))
          {
              TSXAEY414BMXART0414RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXAEY414"].Contains("BMXART0414.2");
              TSXAEY414BMXAMI0410RadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXAEY414"].Contains("BMXAMI0410");
          }

          if (moduleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("TSXDSY64T2K"))
          {
              TSXDSY64T2KBMXDDO3202KRadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY64T2K"].Contains("BMXDDO3202K");
              TSXDSY64T2KBMXDDO6402KRadioB.IsEnabled = moduleWithMultipleReplacementChoicesWrtUnityVersion["TSXDSY64T2K"].Contains("BMXDDO6402K");
          }
      }

      /// <summary>
      /// Enables one panel per source module name found in the data, checks the matching radio
      /// button and sets the pair of saved flags so that exactly one of them is true.
      /// </summary>
      private void UpdateUiFromDropInformation(Dictionary<string, string> _data)
      {
         // With null data no panel is enabled here, and later writes add an entry only for panels
         // the XAML itself enables.
         if (_data == null)
         {
            return;
         }

         // The panel's IsEnabled state later serves as the marker that this module takes part when
         // the choices are written out.
         if (_data.ContainsKey("TSXDEY16A5"))
         {
            TSXDEY16A5Panel.IsEnabled = true;
            // Only an exact match selects the first option; any other value, including an unknown
            // one, falls through to the second.
            if (_data["TSXDEY16A5"] == "BMXDAI0805")
            {
               TSXDEY16A5BMXDAI0805RadioB.IsChecked = true;
               _tSXDEY16A5BMXDAI0805RadioB = true;
               _tSXDEY16A5BMXDAI1615RadioB = false;
            }
            else
            {
               TSXDEY16A5BMXDAI1615RadioB.IsChecked = true;
               _tSXDEY16A5BMXDAI0805RadioB = false;
               _tSXDEY16A5BMXDAI1615RadioB = true;
            }
         }

         if (_data.ContainsKey("TSXDSY08R5"))
         {
            TSXDSY08R5Panel.IsEnabled = true;
            if (_data["TSXDSY08R5"] == "BMXDRA1605")
            {
               TSXDSY08R5BMXDRA1605RadioB.IsChecked = true;
               _tSXDSY08R5BMXDRA1605RadioB = true;
               _tSXDSY08R5BMXDRA0815RadioB = false;

            }
            else
            {
               TSXDSY08R5BMXDRA0815RadioB.IsChecked = true;
               _tSXDSY08R5BMXDRA1605RadioB = false;
               _tSXDSY08R5BMXDRA0815RadioB = true;
            }
         }

         if (_data.ContainsKey("TSXDSY16S4"))
         {
            TSXDSY16S4Panel.IsEnabled = true;
            if (_data["TSXDSY16S4"] == "BMXDAO1605")
            {
               TSXDSY16S4BMXDAO1605RadioB.IsChecked = true;
               _tSXDSY16S4BMXDAO1605RadioB = true;
               _tSXDSY16S4BMXDAO1615RadioB = false;
            }
            else
            {
               TSXDSY16S4BMXDAO1615RadioB.IsChecked = true;
               _tSXDSY16S4BMXDAO1605RadioB = false;
               _tSXDSY16S4BMXDAO1615RadioB = true;
                  
            }
         }

         if (_data.ContainsKey("TSXDEY32D2K"))
         {
            TSXDEY32D2KPanel.IsEnabled = true;
            if (_data["TSXDEY32D2K"] == "BMXDDI3202K")
            {
               TSXDEY32D2KBMXDDI3202KRadioB.IsChecked = true;
               _tSXDEY32D2KBMXDDI3202KRadioB = true;
               _tSXDEY32D2KBMXDDI3232RadioB = false;
            }
            else
            {
               TSXDEY32D2KBMXDDI3232RadioB.IsChecked = true;
               _tSXDEY32D2KBMXDDI3202KRadioB = false;
               _tSXDEY32D2KBMXDDI3232RadioB = true;
            }   
         }

         if (_data.ContainsKey("TSXDSY16S5"))
         {
            TSXDSY16S5Panel.IsEnabled = true;
            if (_data["TSXDSY16S5"] == "BMXDAO1605")
            {
               TSXDSY16S5BMXDAO1605RadioB.IsChecked = true;
               _tSXDSY16S5BMXDAO1605RadioB = true;
               _tSXDSY16S5BMXDAO1615RadioB = false;
            }
            else
            {
               TSXDSY16S5BMXDAO1615RadioB.IsChecked = true;
               _tSXDSY16S5BMXDAO1605RadioB = false;
               _tSXDSY16S5BMXDAO1615RadioB = true;
                  
            }
         }

         if (_data.ContainsKey("TSXAEY414"))
         {
            TSXAEY414Panel.IsEnabled = true;
            // Example: a value of "BMXAMI0410", or any string other than "BMXART0414.2", checks
            // the BMXAMI0410 button and sets only _tSXAEY414BMXAMI0410RadioB to true.
            if (_data["TSXAEY414"] == "BMXART0414.2")
            {
               TSXAEY414BMXART0414RadioB.IsChecked = true;
               _tSXAEY414BMXART0414RadioB = true;
               _tSXAEY414BMXAMI0410RadioB = false;
            }
            else
            {
               TSXAEY414BMXAMI0410RadioB.IsChecked = true;
               _tSXAEY414BMXART0414RadioB = false;
               _tSXAEY414BMXAMI0410RadioB = true;
                  
            }
         }

         if (_data.ContainsKey("TSXDSY64T2K"))
         {
            TSXDSY64T2KPanel.IsEnabled = true;
            if (_data["TSXDSY64T2K"] == "BMXDDO3202K")
            {
               TSXDSY64T2KBMXDDO3202KRadioB.IsChecked = true;
               _tSXDSY64T2KBMXDDO3202KRadioB = true;
               _tSXDSY64T2KBMXDDO6402KRadioB = false;
            }
            else
            {
               TSXDSY64T2KBMXDDO6402KRadioB.IsChecked = true;
               _tSXDSY64T2KBMXDDO3202KRadioB = false;
               _tSXDSY64T2KBMXDDO6402KRadioB = true;
            }
         }
      }

      /// <summary>
      /// Confirms the selection. Closing raises Closed, which runs UpdateUiAfterCancleOrClose;
      /// because the flags were just updated, that second pass restores the same choices.
      /// </summary>
      private void OkButton_Click(object sender, RoutedEventArgs e)
      {
         UpdateInformationAfterUserInput();
         Close();
      }

      /// <summary>
      /// Rebuilds the service's choice collection from the current radio buttons and updates the
      /// saved flags to match, so that a later restore shows what was last written.
      /// </summary>
      private void UpdateInformationAfterUserInput()
      {
         // Cleared first so the collection holds only the entries this call adds, one per enabled
         // panel, with no leftovers from an earlier call.
         _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Clear();
         // Each block below follows the same steps: a disabled panel adds nothing; otherwise the
         // first option is taken when its button is checked, and the second in every other case.
         if (TSXDEY16A5Panel.IsEnabled)
         {
            string value = "BMXDAI0805";
            // GetValueOrDefault treats a null IsChecked as false, so an indeterminate first button
            // yields the second option.
            if (TSXDEY16A5BMXDAI0805RadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXDAI0805";
               _tSXDEY16A5BMXDAI0805RadioB = true;
               _tSXDEY16A5BMXDAI1615RadioB = false;
            }
            else
            {
               value = "BMXDAI1615";
               _tSXDEY16A5BMXDAI0805RadioB = false;
               _tSXDEY16A5BMXDAI1615RadioB = true;
            }
            // Example: with the panel enabled and the BMXDAI0805 button unchecked, this adds
            // "TSXDEY16A5" with the value "BMXDAI1615".
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXDEY16A5", value);
         }

         if (TSXDSY08R5Panel.IsEnabled)
         {
            string value = "BMXDRA1605";
            if (TSXDSY08R5BMXDRA1605RadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXDRA1605";
               _tSXDSY08R5BMXDRA1605RadioB = true;
               _tSXDSY08R5BMXDRA0815RadioB = false;
            }
            else
            {
               value = "BMXDRA0815";
               _tSXDSY08R5BMXDRA1605RadioB = false;
               _tSXDSY08R5BMXDRA0815RadioB = true;
            }
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXDSY08R5", value);
         }

         if (TSXDSY16S4Panel.IsEnabled)
         {
            string value = "BMXDAO1605";
            if (TSXDSY16S4BMXDAO1605RadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXDAO1605";
               _tSXDSY16S4BMXDAO1605RadioB = true;
               _tSXDSY16S4BMXDAO1615RadioB = false;
            }
            else
            {
               value = "BMXDAO1615";
               _tSXDSY16S4BMXDAO1605RadioB = false;
               _tSXDSY16S4BMXDAO1615RadioB = true;
                  
            }
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXDSY16S4", value);
         }

         if (TSXDEY32D2KPanel.IsEnabled)
         {
            string value = "BMXDDI3202K";
            if (TSXDEY32D2KBMXDDI3202KRadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXDDI3202K";
               _tSXDEY32D2KBMXDDI3202KRadioB = true;
               _tSXDEY32D2KBMXDDI3232RadioB = false;
            }
            else
            {
               value = "BMXDDI3232";
               _tSXDEY32D2KBMXDDI3202KRadioB = false;
               _tSXDEY32D2KBMXDDI3232RadioB = true;
            }
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXDEY32D2K", value);
         }

         if (TSXDSY16S5Panel.IsEnabled)
         {
            string value = "BMXDAO1605";
            if (TSXDSY16S5BMXDAO1605RadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXDAO1605";
               _tSXDSY16S5BMXDAO1605RadioB = true;
               _tSXDSY16S5BMXDAO1615RadioB = false;
            }
            else
            {
               value = "BMXDAO1615";
               _tSXDSY16S5BMXDAO1605RadioB = false;
               _tSXDSY16S5BMXDAO1615RadioB = true;
                  
            }
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXDSY16S5", value);
         }

         if (TSXAEY414Panel.IsEnabled)
         {
            // Here too the value written includes the ".2" suffix, matching the string the
            // constructor compares against.
            string value = "BMXART0414.2";
            if (TSXAEY414BMXART0414RadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXART0414.2";
               _tSXAEY414BMXART0414RadioB = true;
               _tSXAEY414BMXAMI0410RadioB = false;
            }
            else
            {
               value = "BMXAMI0410";
               _tSXAEY414BMXART0414RadioB = false;
               _tSXAEY414BMXAMI0410RadioB = true;
                  
            }
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXAEY414", value);
         }
         if (TSXDSY64T2KPanel.IsEnabled)
         {
            string value = "BMXDDO3202K";
            if (TSXDSY64T2KBMXDDO3202KRadioB.IsChecked.GetValueOrDefault())
            {
               value = "BMXDDO3202K";
               _tSXDSY64T2KBMXDDO3202KRadioB = true;
               _tSXDSY64T2KBMXDDO6402KRadioB = false;
            }
            else
            {
               value = "BMXDDO6402K";
               _tSXDSY64T2KBMXDDO3202KRadioB = false;
               _tSXDSY64T2KBMXDDO6402KRadioB = true;
            }
            _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices.Add("TSXDSY64T2K", value);
         }

      }

      /// <summary>
      /// Runs after every close, whether from OK or any other route, so the service always receives
      /// a choice for each enabled panel.
      /// </summary>
      private void Window_Closed(object sender, EventArgs e)
      {
         UpdateUiAfterCancleOrClose();
      }

      /// <summary>
      /// Sets the radio buttons back to the saved flags, dropping any unconfirmed clicks, then
      /// writes those choices to the service.
      /// </summary>
      private void UpdateUiAfterCancleOrClose()
      {
         // A button whose flag is false is left as it is; if both flags of a pair are false, that
         // pair's current check state is kept and then written.
         if (_tSXDEY16A5BMXDAI0805RadioB)
         {
            TSXDEY16A5BMXDAI0805RadioB.IsChecked = true;
         }
         if (_tSXDEY16A5BMXDAI1615RadioB)
         {
            TSXDEY16A5BMXDAI1615RadioB.IsChecked = true;
         }
         if (_tSXDSY08R5BMXDRA1605RadioB)
         {
            TSXDSY08R5BMXDRA1605RadioB.IsChecked = true;
         }
         if (_tSXDSY08R5BMXDRA0815RadioB)
         {
            TSXDSY08R5BMXDRA0815RadioB.IsChecked = true;
         }
         if (_tSXDSY16S4BMXDAO1605RadioB)
         {
            TSXDSY16S4BMXDAO1605RadioB.IsChecked = true;
         }
         if (_tSXDSY16S4BMXDAO1615RadioB)
         {
            TSXDSY16S4BMXDAO1615RadioB.IsChecked = true;
         }
         if (_tSXDEY32D2KBMXDDI3202KRadioB)
         {
            TSXDEY32D2KBMXDDI3202KRadioB.IsChecked = true;
         }
         if (_tSXDEY32D2KBMXDDI3232RadioB)
         {
            TSXDEY32D2KBMXDDI3232RadioB.IsChecked = true;
         }
         if (_tSXDSY16S5BMXDAO1605RadioB)
         {
            TSXDSY16S5BMXDAO1605RadioB.IsChecked = true;
         }
         if (_tSXDSY16S5BMXDAO1615RadioB)
         {
            TSXDSY16S5BMXDAO1615RadioB.IsChecked = true;
         }
         if (_tSXAEY414BMXART0414RadioB)
         {
            TSXAEY414BMXART0414RadioB.IsChecked = true;
         }
         if (_tSXAEY414BMXAMI0410RadioB)
         {
            TSXAEY414BMXAMI0410RadioB.IsChecked = true;
         }

         if (_tSXDSY64T2KBMXDDO3202KRadioB)
         {
            TSXDSY64T2KBMXDDO3202KRadioB.IsChecked = true;
         }

         if (_tSXDSY64T2KBMXDDO6402KRadioB)
         {
            TSXDSY64T2KBMXDDO6402KRadioB.IsChecked = true;
         }
         // Called last so the radio buttons, the flags and the service collection all agree on the
         // restored selection.
         UpdateInformationAfterUserInput();
      }

      #endregion

      #region private properties

      /// <summary>
      /// Saved selection flags, one per radio button. They are set from the drop information and on
      /// each write, and read when the window closes to restore the checks.
      /// </summary>
      bool _tSXDEY16A5BMXDAI0805RadioB { get; set; }

      bool _tSXDEY16A5BMXDAI1615RadioB { get; set; }

      bool _tSXDSY08R5BMXDRA1605RadioB { get; set; }

      bool _tSXDSY08R5BMXDRA0815RadioB { get; set; }

      bool _tSXDSY16S4BMXDAO1605RadioB { get; set; }

      bool _tSXDEY32D2KBMXDDI3202KRadioB { get; set; }

      bool _tSXDEY32D2KBMXDDI3232RadioB { get; set; }

      bool _tSXDSY16S4BMXDAO1615RadioB { get; set; }

      bool _tSXDSY16S5BMXDAO1605RadioB { get; set; }

      bool _tSXAEY414BMXART0414RadioB { get; set; }

      bool _tSXAEY414BMXAMO0410RadioB { get; set; }

      bool _tSXAEY414BMXAMI0410RadioB { get; set; }

      bool _tSXDSY16S5BMXDAO1615RadioB { get; set; }

      bool _tSXDSY08R4DNoReplacementRadioB { get; set; }

      bool _tSXDEY32D3KNoReplacementRadioB { get; set; }

      bool _tSXDEY32D3KBMXDDI3203RadioB { get; set; }

      bool _tSXDSY08R4DBMXDRC0805RadioB { get; set; }

      bool _tSXDSY64T2KBMXDDO3202KRadioB { get; set; }

      bool _tSXDSY64T2KBMXDDO6402KRadioB { get; set; }

      bool _tSXDSY08R5ABMXDRA0815RadioB { get; set; }
      #endregion
   }
}

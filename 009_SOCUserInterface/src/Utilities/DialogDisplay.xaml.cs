/*
 * Shows one dialog at a time over the window, using three shared static lists: the registered
 * dialogs, the content controls to disable while a dialog is open, and the mask element. Display
 * and Hide both use Mask[0], so Mask must hold at least one element first, or each call throws
 * ArgumentOutOfRangeException.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System;

namespace SOCUserInterface.Utilities
{
    internal class DialogDisplay
    {
        internal static List<FrameworkElement> DialogList = new List<FrameworkElement>();
        internal static List<FrameworkElement> ContentList = new List<FrameworkElement>();
        internal static List<FrameworkElement> Mask = new List<FrameworkElement>();


        /// <summary>
        /// Matches the exact runtime type, so a subclass of dialogType does not match. Only the
        /// first matching dialog is shown. If nothing matches, the mask and contents stay as they
        /// were.
        /// </summary>
        public static void Display(Type dialogType)
        {
            foreach (FrameworkElement dialog in DialogList)
            {
                if (dialog.GetType() == dialogType)
                {
                    dialog.Visibility = System.Windows.Visibility.Visible;
                    Mask[0].Visibility = System.Windows.Visibility.Visible;
                    DisableContents();
                    dialog.Focus();
                    break;
                }
            }
        }

        private static void DisableContents()
        {
            foreach (FrameworkElement element in ContentList)
            {
                element.IsEnabled = false;
            }
        }

        private static void EnableContents()
        {
            foreach (FrameworkElement element in ContentList)
            {
                element.IsEnabled = true;
            }
        }

        /// <summary>
        /// Hides every registered dialog, not just the one shown. Hidden keeps each dialog's layout
        /// space, unlike Collapsed.
        /// </summary>
        public static void Hide()
        {
            foreach (FrameworkElement dialog in DialogList)
            {
                dialog.Visibility = System.Windows.Visibility.Hidden;
            }
            EnableContents();
            Mask[0].Visibility = System.Windows.Visibility.Hidden;
        }
    }
}

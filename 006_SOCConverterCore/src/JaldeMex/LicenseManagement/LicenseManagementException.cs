/*
 * Defines the exception type for licensing errors; ShowMessage displays the exception's own
 * message to the user in a WPF message box.
 */
using System.Diagnostics.CodeAnalysis;
using ApplicationException = System.ApplicationException;
using MessageBox = System.Windows.MessageBox;

namespace JaldeMex.LicenseManagement
{
    [ExcludeFromCodeCoverage]
    public class LicenseManagementException : ApplicationException
    {
        public LicenseManagementException(string message) : base(message)
        {

        }

        public void ShowMessage()
        {
            MessageBox.Show(Message);
        }
    }
}

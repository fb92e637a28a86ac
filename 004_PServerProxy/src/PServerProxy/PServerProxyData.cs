using PServerProxy.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SOCUtility;
using UnityProBroker;
using UnityProServer;

namespace PServerProxy
{
    internal class PServerProxyData : IPServerProxyData
    {
        [ExcludeFromCodeCoverage]
        public PServerProxyData(PServerBroker pServerBroker)
        {
            // Any failure to create the server application is logged and rethrown as
            // SOCConveterException, so callers see one exception type and the original is not
            // chained.
            try
            {
                Application = pServerBroker.NewApplication();
            }
            catch (Exception exception)
            {
                LogManager.WriteMessage("Pserver broker new application creation Failed");
                LogManager.WriteErrorLog("PServerProxyData", "PServerProxyData", exception);
                LogManager.WriteMessage(exception.StackTrace);
                throw new SOCConveterException("New Unity Instance creation Failed");
            }
        }

        public Application Application { get; private set; }

        public Project Project { get; set; }

        /// <summary>
        /// Releases the application wrapper fully and clears it, so a second call does nothing.
        /// </summary>
        public void ReleaseApplication()
        {
            if (Application != null)
            {
                Marshal.FinalReleaseComObject( Application);
                Application = null;
            }
        }

        /// <summary>
        /// The configuration is released before the project that owns it; the application is then
        /// told to close the project even when no project was held.
        /// </summary>
        public void CloseAndReleaseProject()
        {
            if (Project != null)
            {
                Marshal.FinalReleaseComObject( Project.Configuration);
                Marshal.FinalReleaseComObject( Project);
                Project = null;
            }
            // Skipped once ReleaseApplication has cleared the application, so call this first.
            Application?.ProjectClose();
        }

        [ExcludeFromCodeCoverage]
        public void SetProject(Project project)
        {
            Project = project;
        }
    }
}

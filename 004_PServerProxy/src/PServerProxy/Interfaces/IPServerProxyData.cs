using UnityProServer;

namespace PServerProxy.Interfaces
{
    public interface IPServerProxyData
    {
        Application Application { get; }

        /// <summary>
        /// Has a public setter as well as SetProject; both replace the held project.
        /// </summary>
        Project Project { get; set; }

        void ReleaseApplication();

        /// <summary>
        /// Release project objects before ReleaseApplication, since closing needs the application.
        /// </summary>
        void CloseAndReleaseProject();

        void SetProject(Project project);
    }
}

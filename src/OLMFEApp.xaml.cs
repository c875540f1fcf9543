using System.Windows;

namespace OSTExctactorProApp
{
    public delegate void NoArgDelegate();

    public delegate void StringArgDelegate(string arg);

    public partial class OLMFEApp : Application
    {
        /// <summary>
        /// True in trial mode. Nothing registers a licence before the main window shows, so the
        /// program starts in trial mode; only a registered licence sets it to false.
        /// </summary>
        public bool ModeDebug { get; set; } = true;
    }
}

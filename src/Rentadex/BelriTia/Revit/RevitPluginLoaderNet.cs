/*
 * Serves as the Revit external application entry point. Revit calls OnStartup, which hands the
 * application to RevitPluginNet.InitInstance, and later calls OnShutdown, which calls
 * RevitPluginNet.Teardown.
 */
namespace Rentadex.BelriTia.Revit
{
    using System;
    using System.Runtime;
    using System.Runtime.ExceptionServices;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Events;
    using Autodesk.Revit.Attributes;

    public class RevitPluginLoaderNet : IExternalApplication, IDisposable
    {
        public RevitPluginLoaderNet()
            : base()
        {
        }

        public virtual Result OnStartup(UIControlledApplication application)
        {
            RevitPluginNet.InitInstance(application);
            // Succeeded is reported whenever InitInstance returns without throwing; if it throws,
            // the exception leaves this method instead.
            return Result.Succeeded;
        }

        public virtual Result OnShutdown(UIControlledApplication application)
        {
            RevitPluginNet.Teardown();
            return Result.Succeeded;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

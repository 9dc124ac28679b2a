// Stand-in for the host program's API (not the real thing): external applications, commands and events.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    public class ExternalEvent
    {
        private readonly IExternalEventHandler m_handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            m_handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return new ExternalEvent(handler);
        }

        /// Runs the handler at once with the host's application (the real host queues it for its idle time);
        /// as there, what the handler throws stays with the host and does not reach the raiser.
        public void Raise()
        {
            try
            {
                m_handler.Execute(UIApplication.Current);
            }
            catch (System.Exception)
            {
            }
        }
    }
}

// Stand-in for the host program (not the real thing): loads an add-in from its manifest, shows its buttons and runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>
    /// Loads the Application add-in named in the manifest and calls OnStartup, then prints every
    /// ribbon button. It then reads commands from standard input: open activates a document, and
    /// press runs a button's command after its availability check. Quit or the end of input calls
    /// OnShutdown.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: RevitHost.exe MANIFEST.addin");
                return 2;
            }
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TEMP")))
            {
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath().TrimEnd('/'));
            }

            string manifest = Path.GetFullPath(args[0]);
            // Only the first AddIn entry of type Application is loaded, and First throws when
            // there is none; Revit loads every AddIn entry of a manifest.
            XElement addIn = XDocument.Load(manifest).Root.Elements("AddIn").First(a => (string)a.Attribute("Type") == "Application");
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), addIn.Element("Assembly").Value.Trim()));
            IExternalApplication external = (IExternalApplication)assembly.CreateInstance(addIn.Element("FullClassName").Value.Trim(), false);

            Application application = new Application();
            UIControlledApplication controlled = new UIControlledApplication(new ControlledApplication(application));
            UIApplication uiApplication = new UIApplication(application);
            Console.WriteLine("OnStartup: " + external.OnStartup(controlled));

            List<PushButton> buttons = new List<PushButton>();
            foreach (RibbonPanel panel in controlled.GetRibbonPanels())
            {
                foreach (PushButton button in panel.GetItems())
                {
                    buttons.Add(button);
                    Console.WriteLine($"[{panel.Name}] {button.ItemText} -> {button.ClassName} ({button.AvailabilityClassName})");
                }
            }

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                string argument = words.Length > 1 ? words[1].Trim() : "";
                try
                {
                    if (words[0] == "open")
                    {
                        Console.WriteLine("open: " + uiApplication.OpenAndActivateDocument(argument).Document.PathName);
                    }
                    else if (words[0] == "press")
                    {
                        PushButton button = buttons.FirstOrDefault(b => b.ItemText == argument);
                        Console.WriteLine(button == null ? "no button: " + argument : "press " + argument + ": " + Press(button, uiApplication));
                    }
                    else if (words[0].Length > 0)
                    {
                        Console.WriteLine("commands: open PATH, press TEXT, quit");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }

            Console.WriteLine("OnShutdown: " + external.OnShutdown(controlled));
            return 0;
        }

        private static string Press(PushButton button, UIApplication uiApplication)
        {
            Assembly assembly = Assembly.LoadFrom(button.AssemblyName);
            if (!string.IsNullOrEmpty(button.AvailabilityClassName))
            {
                IExternalCommandAvailability availability = (IExternalCommandAvailability)assembly.CreateInstance(button.AvailabilityClassName, false);
                // The categories passed are always empty here; Revit passes those of the current
                // selection.
                if (!availability.IsCommandAvailable(uiApplication, new CategorySet()))
                {
                    return "not available";
                }
            }

            IExternalCommand command = (IExternalCommand)assembly.CreateInstance(button.ClassName, false);
            string message = "";
            try
            {
                return (command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()) + " " + message).Trim();
            }
            catch (Exception e)
            {
                return Result.Failed + " " + e.GetType().Name + ": " + e.Message;
            }
        }
    }
}

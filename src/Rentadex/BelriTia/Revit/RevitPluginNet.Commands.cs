using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Revit.UI;

namespace Rentadex.BelriTia.Revit
{
    public partial class RevitPluginNet
    {
        /// <summary>
        /// The commands by index: the button text and what the command runs. Index i is run by
        /// RevitUICommandExecute{i} and asked for by RevitUICommandCanExecute{i}.
        /// </summary>
        private Tuple<String, Action>[] Commands
        {
            get
            {
                return new Tuple<String, Action>[]
                {
                    Tuple.Create<String, Action>("BIMobjects Verzeichnis", () => this.BimObjectsDirectoryConvert(this.ExportTargetPath, new Dictionary<String, String[]>())),
                    Tuple.Create<String, Action>("BIMobjects Sitzung", () => this.BimObjectsSessionConvert(this.ExportTargetPath, new Dictionary<String, String[]>())),
                    Tuple.Create<String, Action>("PARTcloud Verzeichnis", () => this.PartCloudDirectoryConvert(this.ExportTargetPath, new Dictionary<String, String[]>())),
                    Tuple.Create<String, Action>("PARTcloud Sitzung", () => this.PartCloudSessionConvert(this.ExportTargetPath, new Dictionary<String, String[]>())),
                    Tuple.Create<String, Action>("GeoSearch", this.GeoSearchCommand),
                };
            }
        }

        private void Initialize(UIControlledApplication application)
        {
            this.m_app = application;
            this.m_scriptingRoot = new RevitScriptingRootNet(application);

            RibbonPanel panel = application.CreateRibbonPanel("BelriTia");
            String assemblyPath = typeof(RevitPluginNet).Assembly.Location;
            Tuple<String, Action>[] commands = this.Commands;
            for (int i = 0; i < commands.Length; ++i)
            {
                PushButtonData buttonData = new PushButtonData("RevitUICommand" + i, commands[i].Item1, assemblyPath, "Rentadex.BelriTia.Revit.RevitUICommandExecute" + i);
                PushButton button = panel.AddItem(buttonData) as PushButton;
                button.AvailabilityClassName = "Rentadex.BelriTia.Revit.RevitUICommandCanExecute" + i;
            }
        }

        private void Deinitialize()
        {
            this.Dispose();
        }

        public bool CanExecuteCommand(int index)
        {
            return index >= 0 && index < this.Commands.Length && !this.IsLocked;
        }

        public void ExecuteCommand(int index)
        {
            Tuple<String, Action>[] commands = this.Commands;
            if (index < 0 || index >= commands.Length)
            {
                return;
            }

            this.LockGui();
            try
            {
                commands[index].Item2();
            }
            finally
            {
                this.UnlockGui();
            }
        }

        internal unsafe String GeoSearchFileName
        {
            get { return Path.Combine(this.ResolveTemporaryDirectory(null), "GeoSearch.sat"); }
        }

        private void GeoSearchCommand()
        {
            String fileName = this.GeoSearchFileName;
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            this.GeoSearch(fileName);
        }
    }
}

using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute17 : IExternalCommand
    {
        /// <summary>
        /// Entry point Revit calls when the button is pressed. With TransactionMode.Manual Revit
        /// opens no transaction, so any model change made for command 17 has to start its own
        /// Transaction. Always reports Result.Succeeded and never sets message, whatever the core
        /// did, so Revit shows no failure dialog.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The core reads UI_Application while it runs the command, so it must be assigned
            // before ExecuteCommand. Revit runs external commands one at a time on its main
            // thread, so this single shared property holds only the current command's application.
            // Instance() is expected to be non-null here; this method does not check it.
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            // The number 17 must match the one in RevitUICommandCanExecute17, so the button's
            // enabled state and its action refer to the same core command.
            RevitPluginNet.Instance().ExecuteCommand(17);

            // Cleared once the command returns so the core holds no UIApplication between
            // commands; the one taken from commandData belongs to this call of Execute.
            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute17 : IExternalCommandAvailability
    {
        /// <summary>
        /// Revit calls this each time it refreshes the ribbon state, often and outside Execute, so
        /// it cannot rely on UI_Application and should stay quick.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // While Instance() returns null the button is shown disabled instead of the check
            // throwing.
            if (RevitPluginNet.Instance() != null)
            {
                // Same number as RevitUICommandExecute17; the core alone decides whether the
                // command is available.
                return RevitPluginNet.Instance().CanExecuteCommand(17);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute18 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 18: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(18);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute18 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute18 through the number 18.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(18);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute19 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 19: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(19);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute19 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute19 through the number 19.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(19);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute20 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 20: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(20);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute20 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute20 through the number 20.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(20);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute21 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 21: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(21);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute21 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute21 through the number 21.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(21);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute22 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 22: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(22);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute22 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute22 through the number 22.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(22);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute23 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 23: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(23);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute23 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute23 through the number 23.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(23);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute24 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 24: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(24);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute24 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute24 through the number 24.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(24);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute25 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 25: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(25);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute25 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute25 through the number 25.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(25);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute26 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 26: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(26);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute26 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute26 through the number 26.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(26);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute27 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 27: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(27);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute27 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute27 through the number 27.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(27);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute28 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 28: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(28);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute28 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute28 through the number 28.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(28);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute29 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 29: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(29);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute29 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute29 through the number 29.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(29);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute30 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 30: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(30);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute30 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute30 through the number 30.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(30);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute31 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 31: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(31);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute31 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute31 through the number 31.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(31);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute32 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 32: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(32);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute32 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute32 through the number 32.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(32);
            }

            return false;
        }
    }

    /// <summary>
    /// Revit external command. Reverse callback from native Revit side.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RevitUICommandExecute33 : IExternalCommand
    {
        /// <summary>
        /// Same order as in RevitUICommandExecute17 for command 33: set UI_Application, run, then
        /// clear; always returns Succeeded.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            RevitPluginNet.Instance().UI_Application = commandData.Application;

            RevitPluginNet.Instance().ExecuteCommand(33);

            RevitPluginNet.Instance().UI_Application = null;
           
            //  The result indicates if the execution fails or succeeds.
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Revit availablility command class  to check if a command is availble
    /// Translate reverse call back from CAD-Interface to .Net based
    /// </summary>
    public class RevitUICommandCanExecute33 : IExternalCommandAvailability
    {
        /// <summary>
        /// Pairs with RevitUICommandExecute33 through the number 33.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (RevitPluginNet.Instance() != null)
            {
                return RevitPluginNet.Instance().CanExecuteCommand(33);
            }

            return false;
        }
    }
}

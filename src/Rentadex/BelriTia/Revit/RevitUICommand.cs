/*
 * Exposes seventeen Revit entry points, numbered 0 to 16, each as a pair of classes. One class of
 * the pair is an IExternalCommand that forwards the click to the RevitPluginNet singleton with its
 * number. The other is an IExternalCommandAvailability that asks the same singleton whether that
 * number may run now. The Execute side publishes the UIApplication on the singleton only for the
 * length of ExecuteCommand and then clears it, so plugin code that needs Revit's UI must run
 * inside that call. The pairs differ only in the number they pass, and that number must match
 * between the two classes of a pair.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;

namespace Rentadex {
	namespace BelriTia {
		namespace Revit {

			/// <summary>
			/// Manual mode means Revit opens no transaction around Execute, so any document change
			/// made during ExecuteCommand has to start and commit its own Transaction.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute0 : IExternalCommand {

			/// <summary>
			/// The message and elements arguments are never written, and the result is Succeeded
			/// whatever ExecuteCommand did, so Revit never shows an error or highlights elements
			/// for this command.
			/// </summary>
			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				// Setting UI_Application first gives ExecuteCommand access to the active UI
				// session. Instance() is not null-checked here, so Execute requires the singleton
				// to exist already; only the availability class checks for a missing instance.
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(0);
				// Clearing the reference afterwards keeps the singleton from holding a
				// UIApplication between commands, so any use outside a command sees null.
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Revit queries this to decide whether command 0 is enabled. Both arguments are
			/// ignored, so the answer depends only on the plugin's own state.
			/// </summary>
			public class RevitUICommandCanExecute0 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				// The null check makes the command report unavailable, instead of failing, when no
				// plugin instance exists.
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(0);
				}
				return false;
			}
			}

			/// <summary>
			/// Same flow as command 0 with number 1. This number must equal the one in
			/// RevitUICommandCanExecute1.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute1 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(1);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Enables command 1 only while a plugin instance exists and it reports number 1 as
			/// executable.
			/// </summary>
			public class RevitUICommandCanExecute1 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(1);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 2. UI_Application is set before and cleared after, bracketing only
			/// this one call.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute2 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(2);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 2. It ignores the Revit arguments and returns false when no
			/// plugin instance exists.
			/// </summary>
			public class RevitUICommandCanExecute2 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(2);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 3 and always reports Succeeded to Revit, independent of what the
			/// plugin did.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute3 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(3);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 3. It is tied to its Execute class only by the shared
			/// number, not by any reference.
			/// </summary>
			public class RevitUICommandCanExecute3 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(3);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 4 without any transaction opened by Revit, since the class is marked
			/// for manual transaction handling.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute4 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(4);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 4. A missing plugin instance yields false instead of a call
			/// on null.
			/// </summary>
			public class RevitUICommandCanExecute4 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(4);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 5. UI_Application is a single slot on the singleton, so it holds
			/// only the application of the command currently running.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute5 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(5);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 5. Once an instance exists, it returns whatever
			/// CanExecuteCommand(5) reports.
			/// </summary>
			public class RevitUICommandCanExecute5 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(5);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 6 through the same set, execute and clear sequence used by every
			/// command here.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute6 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(6);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 6. Changing the number in one class of the pair but not the
			/// other would split enablement from execution.
			/// </summary>
			public class RevitUICommandCanExecute6 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(6);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 7. The Revit-side message and element set are not used.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute7 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(7);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 7, asked of the singleton on each query rather than stored
			/// here.
			/// </summary>
			public class RevitUICommandCanExecute7 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(7);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 8 to ExecuteCommand, with the application published only for that
			/// call.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute8 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(8);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 8. selectedCategories is ignored, so the current selection
			/// does not affect enablement.
			/// </summary>
			public class RevitUICommandCanExecute8 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(8);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 9. Its result to Revit is fixed at Succeeded.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute9 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(9);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 9, false whenever Instance() returns null.
			/// </summary>
			public class RevitUICommandCanExecute9 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(9);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 10, again without a null check on the singleton.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute10 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(10);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 10. It passes the same number its Execute class sends.
			/// </summary>
			public class RevitUICommandCanExecute10 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(10);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 11, clearing UI_Application once ExecuteCommand returns.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute11 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(11);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 11. The applicationData argument is not consulted.
			/// </summary>
			public class RevitUICommandCanExecute11 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(11);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 12 under manual transaction mode, like every command here.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute12 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(12);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 12, deferring entirely to CanExecuteCommand(12).
			/// </summary>
			public class RevitUICommandCanExecute12 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(12);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 13 and leaves the message and elements unchanged.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute13 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(13);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 13, false with no plugin instance.
			/// </summary>
			public class RevitUICommandCanExecute13 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(13);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 14, with the application visible to the plugin only during this
			/// call.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute14 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(14);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 14, matched to its Execute class by number.
			/// </summary>
			public class RevitUICommandCanExecute14 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(14);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 15 and returns Succeeded regardless of the plugin's outcome.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute15 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(15);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 15. The Revit arguments play no part in the answer.
			/// </summary>
			public class RevitUICommandCanExecute15 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(15);
				}
				return false;
			}
			}

			/// <summary>
			/// Forwards number 16, the highest number defined here. Adding another command number
			/// needs a new pair of classes like these.
			/// </summary>
			[TransactionAttribute(TransactionMode.Manual)]
			public class RevitUICommandExecute16 : IExternalCommand {

			public virtual Autodesk.Revit.UI.Result Execute(
				Autodesk.Revit.UI.ExternalCommandData commandData, 
				ref String message, 
				Autodesk.Revit.DB.ElementSet elements
				)

			{
				RevitPluginNet.Instance().UI_Application = commandData.Application;
				RevitPluginNet.Instance().ExecuteCommand(16);
				RevitPluginNet.Instance().UI_Application = null;
				return Autodesk.Revit.UI.Result.Succeeded;
			}
			}

			/// <summary>
			/// Availability for number 16, the last of the seventeen pairs numbered 0 to 16.
			/// </summary>
			public class RevitUICommandCanExecute16 : IExternalCommandAvailability {

			public virtual bool IsCommandAvailable(
				Autodesk.Revit.UI.UIApplication applicationData,
				Autodesk.Revit.DB.CategorySet selectedCategories
				)

			{
				if (RevitPluginNet.Instance() != null) {
					return RevitPluginNet.Instance().CanExecuteCommand(16);
				}
				return false;
			}
			}

		}
	}
}

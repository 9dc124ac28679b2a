using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// This class provides several helper methods for dealing with calls to the Revit External Event Handler
    /// </summary>
    /// See https://developer.autodesk.com/documentation/revit/raise-an-external-event-outside-of-revit-thread/?follow_redirects=1
    public class InvokeHelper : IExternalEventHandler
    {
        private const uint WM_ACTIVATE = 0x0006;
        private const uint WM_PAINT = 0x000F;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam);

        private UIControlledApplication uiControlledApplication;      /*!< A reference to the controlled application context of Revit (not available during start-up) */
        private UIApplication uiApplication;                          /*!< A reference to the full application context of Revit (not available during start-up) */
        private IContextObject m_target;                              /*!< A reference to the IContextObject which communicates with the Rentadex m3dEngine implementation */
        private ExternalEvent m_event;                                /*!< The Revit External Event handle to use for communication */
        private string m_methodName;                                  /*!< The m3dEngine method to call */
        private object[] m_arguments;                                 /*!< The arguments of the m3dEngine method to call */
        private object m_result;                                      /*!< The returned result of the m3dEngine method */
        private Exception m_error;                                    /*!< The error raised during the call */
        /// This flag tells whether a call is still being executed.
        private volatile bool m_executing;

        /// <summary>
        /// A parameterless constructor. Assigns the Event Handler.
        /// </summary>
        public InvokeHelper()
        {
            // Registers this instance as the external event handler. Each Raise below queues one
            // call of Execute on Revit's API thread.
            m_event = ExternalEvent.Create(this);
            m_methodName = string.Empty;
        }

        public UIControlledApplication RevitUIControlledApplication
        {
            get { return uiControlledApplication; }
            set { uiControlledApplication = value; }
        }

        public Autodesk.Revit.ApplicationServices.ControlledApplication RevitControlledApplication
        {
            // Throws while no UIControlledApplication has been assigned.
            get { return uiControlledApplication.ControlledApplication; }
        }

        public UIApplication RevitUIApplication
        {
            get { return uiApplication; }
            set { uiApplication = value; }
        }

        public Autodesk.Revit.ApplicationServices.Application RevitDBApplication
        {
            // Usable only while uiApplication is set, that is during Execute or after an explicit
            // set; otherwise this throws.
            get { return uiApplication.Application; }
        }

        public bool InvokeRequired
        {
            get
            {
                // True whenever no UIApplication is held. Outside Execute that is the normal
                // state, because Execute clears the reference in its finally block.
                return uiApplication == null;
            }
        }

        public Exception Error
        {
            get
            {
                return m_error;
            }

            set
            {
                m_error = value;
            }
        }

        /// <summary>Wrapper Method for calls to the m3dEngine methods by Revit or Revit's IExternalEventHandler</summary>
        /// <param name="target">The m3dEngine Context object to use for interaction with the underlying managed CAD functionality</param>
        /// <param name="methodName">The name of the m3dEngine method to call</param>
        /// <param name="arg1">Method argument</param>
        /// <param name="arg2">Method argument</param>
        /// <param name="arg3">Method argument</param>
        /// <param name="arg4">Method argument</param>
        /// <param name="arg5">Method argument</param>
        /// <returns>Returns generic template type</returns>
        public TRet Invoke<TRet, TArg1, TArg2, TArg3, TArg4, TArg5>(IContextObject target, string methodName, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
        {
            // The call travels through instance fields, so one instance serves one call at a time.
            // A second Invoke before the first returns overwrites target, method and arguments.
            m_target = target;
            m_methodName = methodName;
            m_error = null;
            m_arguments = new object[] { arg1, arg2, arg3, arg4, arg5 };
            m_result = null;
            m_executing = true;
            // Raise only queues the request. Revit runs Execute later on its own thread, and the
            // loop below waits for it.
            m_event.Raise();
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // SendMessage returns only after the main window's thread has handled the message;
            // wParam 1 is WA_ACTIVE.
            SendMessage(hWnd, WM_ACTIVATE, (UIntPtr)1, IntPtr.Zero);
            // The wait ends when Execute clears m_executing or when Error is set from outside.
            // Called on Revit's own thread, Execute could not run and the wait would not end.
            if (m_executing)
            {
                while (m_error == null) {
                    // m_executing is volatile, so the change made on the Revit thread is seen by
                    // this polling loop.
                    System.Threading.Thread.Sleep( 8 ); // prevents busy waiting

                    // Jump out of the while loop if m_executing has turned false
                    if( m_executing == false ) {
                        break;
                    }
                }
            }

            Exception exception = m_error;

            // Error is cleared before rethrowing so the next call does not find it. Rethrowing the
            // stored object with throw resets its stack trace.
            if(exception != null)
            {
                m_error = null;
                throw exception;
            }

            // This is an unboxing cast, so TRet must match the returned runtime type. A null
            // result, also from a void method, throws when TRet is a value type.
            return (TRet)m_result;
        }

        /// <summary>Wrapper Method for calls to the m3dEngine methods by Revit or Revit's IExternalEventHandler</summary>
        /// <param name="target">The m3dEngine Context object to use for interaction with the underlying managed CAD functionality</param>
        /// <param name="methodName">The name of the m3dEngine method to call</param>
        /// <param name="arg1">Method argument</param>
        /// <param name="arg2">Method argument</param>
        /// <param name="arg3">Method argument</param>
        /// <param name="arg4">Method argument</param>
        /// <returns>Returns generic template type</returns>
        public TRet Invoke<TRet, TArg1, TArg2, TArg3, TArg4>(IContextObject target, string methodName, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
        {
            // Same protocol as the five-argument overload.
            m_target = target;
            m_methodName = methodName;
            m_error = null;
            m_arguments = new object[] { arg1, arg2, arg3, arg4 };
            m_result = null;
            m_executing = true;
            m_event.Raise();
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            SendMessage(hWnd, WM_ACTIVATE, (UIntPtr)1, IntPtr.Zero);
            if (m_executing)
            {
                while (m_error == null) {
                    System.Threading.Thread.Sleep( 8 ); // prevents busy waiting

                    // Jump out of the while loop if m_executing has turned false
                    if( m_executing == false ) {
                        break;
                    }
                }
            }

            Exception exception = m_error;

            if(exception != null)
            {
                m_error = null;
                throw exception;
            }

            return (TRet)m_result;
        }

        /// <summary>Wrapper Method for calls to the m3dEngine methods by Revit or Revit's IExternalEventHandler</summary>
        /// <param name="target">The m3dEngine Context object to use for interaction with the underlying managed CAD functionality</param>
        /// <param name="methodName">The name of the m3dEngine method to call</param>
        /// <param name="arg1">Method argument</param>
        /// <param name="arg2">Method argument</param>
        /// <param name="arg3">Method argument</param>
        /// <returns>Returns generic template type</returns>
        public TRet Invoke<TRet, TArg1, TArg2, TArg3>(IContextObject target, string methodName, TArg1 arg1, TArg2 arg2, TArg3 arg3)
        {
            m_target = target;
            m_methodName = methodName;
            m_error = null;
            m_arguments = new object[] { arg1, arg2, arg3 };
            m_result = null;
            m_executing = true;
            m_event.Raise();
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            SendMessage(hWnd, WM_ACTIVATE, (UIntPtr)1, IntPtr.Zero);
            if (m_executing)
            {
                while (m_error == null) {
                    System.Threading.Thread.Sleep( 8 ); // prevents busy waiting

                    // Jump out of the while loop if m_executing has turned false
                    if( m_executing == false ) {
                        break;
                    }
                }
            }

            Exception exception = m_error;

            if(exception != null)
            {
                m_error = null;
                throw exception;
            }

            return (TRet)m_result;
        }

        /// <summary>Wrapper Method for calls to the m3dEngine methods by Revit or Revit's IExternalEventHandler</summary>
        /// <param name="target">The m3dEngine Context object to use for interaction with the underlying managed CAD functionality</param>
        /// <param name="methodName">The name of the m3dEngine method to call</param>
        /// <param name="arg1">Method argument</param>
        /// <param name="arg2">Method argument</param>
        /// <returns>Returns generic template type</returns>
        public TRet Invoke<TRet, TArg1, TArg2>(IContextObject target, string methodName, TArg1 arg1, TArg2 arg2)
        {
            m_target = target;
            m_methodName = methodName;
            // Clearing m_error before the call keeps an error left from an earlier call from
            // ending this wait at once.
            m_error = null;
            m_arguments = new object[] { arg1, arg2 };
            m_result = null;
            m_executing = true;
            m_event.Raise();
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            SendMessage(hWnd, WM_ACTIVATE, (UIntPtr)1, IntPtr.Zero);
            if (m_executing)
            {
                while (m_error == null) {
                    System.Threading.Thread.Sleep( 8 ); // prevents busy waiting

                    // Jump out of the while loop if m_executing has turned false
                    if( m_executing == false ) {
                        break;
                    }
                }
            }

            Exception exception = m_error;

            if(exception != null)
            {
                m_error = null;
                throw exception;
            }

            return (TRet)m_result;
        }

        /// <summary>Wrapper Method for calls to the m3dEngine methods by Revit or Revit's IExternalEventHandler</summary>
        /// <param name="target">The m3dEngine Context object to use for interaction with the underlying managed CAD functionality</param>
        /// <param name="methodName">The name of the m3dEngine method to call</param>
        /// <param name="arg1">Method argument</param>
        /// <returns>Returns generic template type</returns>
        public TRet Invoke<TRet, TArg1>(IContextObject target, string methodName, TArg1 arg1)
        {
            m_target = target;
            m_methodName = methodName;
            // As in the two-argument overload, a stale error is cleared first.
            m_error = null;
            m_arguments = new object[] { arg1 };
            m_result = null;
            m_executing = true;
            m_event.Raise();
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            SendMessage(hWnd, WM_ACTIVATE, (UIntPtr)1, IntPtr.Zero);
            if (m_executing)
            {
                while (m_error == null) {
                    System.Threading.Thread.Sleep( 8 ); // prevents busy waiting

                    // Jump out of the while loop if m_executing has turned false
                    if( m_executing == false ) {
                        break;
                    }
                }
            }

            Exception exception = m_error;

            if(exception != null)
            {
                m_error = null;
                throw exception;
            }

            return (TRet)m_result;
        }

        /// <summary>Wrapper Method for calls to the m3dEngine methods by Revit or Revit's IExternalEventHandler</summary>
        /// <param name="target">The m3dEngine Context object to use for interaction with the underlying managed CAD functionality</param>
        /// <param name="methodName">The name of the m3dEngine method to call</param>
        /// <returns>Returns generic template type</returns>
        public TRet Invoke<TRet>(IContextObject target, string methodName)
        {
            m_target = target;
            m_methodName = methodName;
            // MethodInfo.Invoke accepts null arguments for a parameterless method.
            m_arguments = null;
            m_error = null;
            m_result = null;
            m_executing = true;
            m_event.Raise();
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            SendMessage(hWnd, WM_ACTIVATE, (UIntPtr)1, IntPtr.Zero);
            // Post a paint message to wake up the IdleUpdateManager ( appears to be required in some situations )
            PostMessage(hWnd, WM_PAINT, UIntPtr.Zero, IntPtr.Zero);
            if (m_executing)
            {
                while (m_error == null) {
                    System.Threading.Thread.Sleep( 8 ); // prevents busy waiting

                    // Jump out of the while loop if m_executing has turned false
                    if( m_executing == false ) {
                        break;
                    }
                }
            }

            Exception exception = m_error;

            if(exception != null)
            {
                m_error = null;
                throw exception;
            }

            return (TRet)m_result;
        }

        /// <summary>Retrieve the name of the Revit External Event Handler (= name of this type)</summary>
        /// <returns>Returns the name as string</returns>
        public virtual string GetName()
        {
            return GetType().Name;
        }

        /// <summary>Executes the requested method on the target within the Revit API context</summary>
        /// <param name="uiApp">The UIApplication ( = UI-GUI context for revit) of the current Revit session</param>
        public virtual void Execute(UIApplication uiApp)
        {
            try
            {
                // The UIApplication is exposed only for the duration of the reflected call.
                uiApplication = uiApp;

                // methodName must name one public method of the target's runtime type. No match
                // leaves methodInfo null and the next line throws; overloads make GetMethod throw
                // AmbiguousMatchException.
                System.Reflection.MethodInfo methodInfo = this.m_target.GetType().GetMethod(m_methodName);
                // An exception thrown by the invoked method arrives wrapped in
                // TargetInvocationException; the catch below stores its cause in Error.
                m_result = methodInfo.Invoke(this.m_target, this.m_arguments);
            }
            catch (Exception exception)
            {
                m_error = exception.InnerException ?? exception;
            }
            finally
            {
                uiApplication = null;
                // Cleared in finally so the waiting caller is released even when the call throws.
                m_executing = false;
            }
        }
    }

    /// <summary>The context object that gives access to the Revit application through an InvokeHelper</summary>
    public class ContextObject : IContextObject
    {
        private InvokeHelper invokeHelper;   /*!< An instance of the InvokeHelper class. Used as interopservices with Revit */

        /// <summary>
        /// Constructor assigning the Invoke Helper instance
        /// </summary>
        public ContextObject(InvokeHelper helper)
        {
            // Shares the given helper, so every context built this way goes through that one
            // external event.
            invokeHelper = helper;
        }

        /// <summary>
        /// Constructor assigning the UIControlledApplication instance
        /// </summary>
        public ContextObject(UIControlledApplication uiApplication)
        {
            // Creates its own helper, and with it a new external event, for this context.
            invokeHelper = new InvokeHelper();
            RevitUIControlledApplication = uiApplication;
        }

        /// The controlled UI Application of the Revit context
        public virtual UIControlledApplication RevitUIControlledApplication
        {
            get { return invokeHelper.RevitUIControlledApplication; }
            set { invokeHelper.RevitUIControlledApplication = value; }
        }

        /// The controlled Application of the Revit context
        public virtual Autodesk.Revit.ApplicationServices.ControlledApplication RevitControlledApplication
        {
            get { return invokeHelper.RevitControlledApplication; }
        }

        /// The UI Application of the Revit context
        public virtual UIApplication RevitUIApplication
        {
            get { return invokeHelper.RevitUIApplication; }
            set { invokeHelper.RevitUIApplication = value; }
        }

        /// The Application of the Revit context
        public virtual Autodesk.Revit.ApplicationServices.Application RevitDBApplication
        {
            get { return invokeHelper.RevitDBApplication; }
        }

        /// The instance of the Invoke Helper External Event Handler
        public InvokeHelper Helper
        {
            get { return invokeHelper; }
        }
    }

    /// <summary>
    /// The equivalent entity of a BIM-object in the Rentadex m3dEngine. 
    /// </summary>
    public class ParametricFeature
    {
        private string type;   /*!< The type reference of the feature (e.g. part or tube) */
        private string documentPath;   /*!< The path of the underlying Revit document. */
        /// The underlying Revit family instance
        private FamilyInstance instance;
        /// The dictionary of wrapped parameter instances. 
        private IDictionary<string, FamilyParameter> parameters;

        /// <summary>
        /// More complex constructor assigning several state variables according to the provided argument
        /// </summary>
        public ParametricFeature(string type, FamilyInstance instance, IDictionary<string, FamilyParameter> parameters)
        {
            // References are stored as passed. The dictionary is not copied, so later changes by
            // the caller show through Parameters.
            this.type = type;
            this.instance = instance;
            this.parameters = parameters;
        }

        /// The feature type
        public string FeatureType
        {
            get { return type; }
            private set { type = value; }
        }

        /// The underlying Revit family instance handle
        public FamilyInstance RevitFeature
        {
            get { return instance; }
            private set { instance = value; }
        }

        /// The dictionary of wrapped family parameters of the underlying Revit FamilyInstance
        public IDictionary<string, FamilyParameter> Parameters
        {
            get { return parameters; }
            private set { parameters = value; }
        }
    }
}

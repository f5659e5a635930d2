using System;

using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Quabetro.INSITE.INSITEUtilities;

namespace Quabetro.INSITE.ApplicationFramework
{
    /// <summary>
    /// This event is raised when command arguments are passed to the application. 
    /// The application must be a single instance for this event to occur.
    /// This event may occur more than once as long as the application remains running.
    /// </summary>
    public class StartupArgumentsEventArgs : EventArgs
    {
        bool m_newInstance;
        string[] m_args;

        public StartupArgumentsEventArgs(string[] args, bool newInstance)
            : base()
        {
            m_newInstance = newInstance;
            m_args = args;
        }

        /// <summary>
        /// Returns the arguments passed to the startup application.
        /// </summary>
        public string[] Arguments
        {
            get
            {
                return m_args;
            }
        }

        /// <summary>
        /// Returns a boolean indicating if this event indicates a new instance, or a second instance.
        /// This parameter is primarily intended for single instance applications.
        /// </summary>
        public bool NewInstance
        {
            get
            {
                return m_newInstance;
            }
        }
    }


    /// <summary>
    /// This event is raised after command arguments are parsed, and before the first form is displayed.
    /// For a single instance application, this event may occur once per instance of the application.
    /// </summary>
    public class StartupEventArgs : EventArgs
    {
        bool m_newInstance;

        public StartupEventArgs(bool newInstance)
            : base()
        {
            m_newInstance = newInstance;
        }
        /// <summary>
        /// Returns a boolean indicating if this event indicates a new instance, or a second instance.
        /// This parameter is primarily intended for single instance applications.
        /// </summary>
        public bool NewInstance
        {
            get
            {
                return m_newInstance;
            }
        }
    }

    /// <summary>
    /// This class is similar in spirit to the MyApplication class in the VB Visual Studio Application Framework 
    /// for VB developers, however, currently it is limited to adding the debuggability of single instance applications, 
    /// and automatic termination of an application once all forms have closed.
    /// </summary>
    public class UserApplicationContext : ApplicationContext
    {
        #region private class SingletonCommunicator
        /// <summary>
        /// Remoting object published by the first instance under SingletonCommunicatorName. Later
        /// processes connect to it through the URL stored in the registry to hand over their
        /// arguments.
        /// </summary>
        private class SingletonCommunicator : MarshalByRefObject
        {
            SingletonCommunicatorControl control;
            public SingletonCommunicatorControl Control
            {
                set
                {
                    control = value;
                }

                get
                {
                    return control;
                }
            }


            public int ProcessRun(string[] args, Type userApplicationType)
            {
                // Calls from another process arrive on a remoting thread, so they are posted to
                // the UI thread that owns control. BeginInvoke does not wait, so in that case the
                // caller always gets 0.
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new ProcessMainCallback(UserApplicationContext.ProcessRun), new object[] { args, userApplicationType });
                }
                else
                {
                    return UserApplicationContext.ProcessRun(args, userApplicationType);
                }
                return 0;
            }

            /// <summary>
            /// A null lifetime service means the published object does not expire while the process
            /// runs.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }

        private delegate int ProcessMainCallback(string[] args, Type userApplicationType);
        #endregion

        #region private class SingletonCommunicatorControl
        /// <summary>
        /// Hidden control used only as a UI-thread target for BeginInvoke.
        /// </summary>
        private class SingletonCommunicatorControl : Control
        {

            UserApplicationContext app;

            public SingletonCommunicatorControl()
            {
                Visible = false;
            }

            internal UserApplicationContext App
            {
                set
                {
                    app = value;
                }

                get
                {
                    return app;
                }
            }
        }
        #endregion

        #region events
        private static readonly object StartupArgumentsEvent;
        private static readonly object StartupEvent;
        private static readonly object ShutdownEvent;
        #endregion

        /// <summary>
        /// Occurs when command arguments are passed to the application. This may occur more than once for single instance applications.
        /// </summary>
        [Category("Application"), Description("Occurs when command arguments are passed to the application. This may occur more than once for single instance applications")]
        public event StartupArgumentsEventHandler StartupArguments
        {
            add { m_events.AddHandler(StartupArgumentsEvent, value); }
            remove { m_events.RemoveHandler(StartupArgumentsEvent, value); }
        }

        /// <summary>
        /// Occurs after command arguments are parsed, and before the first form is displayed. This may occur more than once for single instance applications.
        /// </summary>
        [Category("Application"), Description("Occurs after command arguments are parsed, and before the first form is displayed. This may occur more than once for single instance applications")]
        public event StartupEventHandler Startup
        {
            add { m_events.AddHandler(StartupEvent, value); }
            remove { m_events.RemoveHandler(StartupEvent, value); }
        }

        /// <summary>
        /// Occurs immediately before the application is terminated.
        /// </summary>
        [Category("Application"), Description("Occurs immediately before the application is terminated")]
        public event EventHandler Shutdown
        {
            add { m_events.AddHandler(ShutdownEvent, value); }
            remove { m_events.RemoveHandler(ShutdownEvent, value); }
        }

        #region static fields
        private static UserApplicationContext m_current = null;

        /// <summary>
        /// Returns the running instance of the UserApplicationContext.
        /// To access the methods or properties of your instance of the 
        /// UserApplicationContext class, cast this instance to the type of your
        /// UserApplicationContext class.
        /// The running instance of your User Application class cannot
        /// be accessed via a public or static variable because this class
        /// should be a local variable pattern within a service process.
        /// In general, if you find yourself forced to use this property to pass
        /// information, or to control execution in a non-linear fashion,
        /// you need to improve the design of the UserApplication and the forms
        /// in the service process. All important information should be
        /// retrieved outside of the UserApplication, and passed into it
        /// in either the constructor, the Startup event handler
        /// or override of the BeforeCreateMainForm method.
        /// </summary>
        public static UserApplicationContext Current
        {
            get
            {
                return m_current;
            }
        }

        #endregion

        #region static initializer - initializes all static fields
        /// <summary>
        /// Each event key is a unique object used to index m_events.
        /// </summary>
        static UserApplicationContext()
        {
            //initialize all event keys
            StartupArgumentsEvent = new object();
            StartupEvent = new object();
            ShutdownEvent = new object();

            Assembly asm = Assembly.GetEntryAssembly();
            string version = "0.0.0.0";
            string key = "";
            if (asm != null)
            {
                AssemblyName name = asm.GetName();
                if (name != null)
                {
                    version = name.Version.ToString();
                    key = name.CodeBase;
                }
            }

            // The same identifier names the mutex, the remoting URI and the registry value, so it
            // differs per install location and version of the entry assembly. Without an entry
            // assembly, every such process shares one identifier.
            UniqueIdentifier = string.Format("Singleton-{0}-{1}", key, version);
            SingletonCommunicatorName = UniqueIdentifier + ".rem";
        }
        #endregion

        #region static methods
        /// <summary>
        /// The most recently constructed instance becomes Current.
        /// </summary>
        public UserApplicationContext()
        {
            m_current = this;
        }

        private static System.Threading.Mutex SingleInstance;
        private static readonly string UniqueIdentifier;
        private static readonly string SingletonCommunicatorName;
        private static string SingletonCommunicatorUrl;

        /// <summary>
        /// This method is used to initialize a single instance application or launch additional instances of a single instance application.
        /// It is recommended that this code be placed alone within Public Shared Sub Main in a Windows Forms application.
        /// If this method is invoked with a user application type different from the type of the original application,
        /// the user application type from the original instance is used.
        /// </summary>
        /// <param name="args">Arguments to pass to the currently running instance.</param>
        /// <param name="userApplicationType">Type of Windows Forms User Application to initialize in this process for this application.</param>
        /// <returns>The exit code for the process.</returns>
        public static int Run(string[] args, Type userApplicationType)
        {
            // The mutex is never released and the static field keeps it alive, so the first
            // process holds it until it exits. WaitOne waits 1 ms; failing means another process
            // owns it.
            SingleInstance = new System.Threading.Mutex(false, UniqueIdentifier);
            if (!SingleInstance.WaitOne(1, true))
            {
                try
                {
                    using (Microsoft.Win32.RegistryKey userKey = Microsoft.Win32.Registry.CurrentUser)
                    using (Microsoft.Win32.RegistryKey baseKey = userKey.OpenSubKey(RegistrySetting.RegBaseKey))
                    using (Microsoft.Win32.RegistryKey productKey = baseKey.OpenSubKey(Application.ProductName))
                    using (Microsoft.Win32.RegistryKey versionKey = productKey.OpenSubKey(Application.ProductVersion))
                    {
                        // Reads the URL the first instance wrote. OpenSubKey returns null for a
                        // missing key, so any missing level makes the next call throw, and the
                        // exception leaves Run.
                        SingletonCommunicatorUrl = (string)versionKey.GetValue(SingletonCommunicatorName);
                    }

                    SingletonCommunicator comm = (SingletonCommunicator)RemotingServices.Connect(typeof(SingletonCommunicator), SingletonCommunicatorUrl);
                    if (comm != null)
                    {
                        // This process only forwards its arguments, after which Run returns 0; it
                        // never starts its own message loop.
                        comm.ProcessRun(args, userApplicationType);
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
            else
            {
                //this is the first instance            
                RemotingServices.Marshal(new SingletonCommunicator(), SingletonCommunicatorName);

                //create a binaryformatter and a tcpchannel
                BinaryServerFormatterSinkProvider bft = new BinaryServerFormatterSinkProvider();
                bft.TypeFilterLevel = TypeFilterLevel.Full;
                Hashtable tcpProps = new Hashtable(2);
                // Binding to loopback means only local processes can connect. Port 0 lets the
                // system choose a free port, which is why the actual URL is published in the
                // registry.
                tcpProps["bindTo"] = "127.0.0.1";
                tcpProps["port"] = 0;
                TcpChannel channel = new TcpChannel(tcpProps, null, bft);

                //set up channel and get url to application communicator
                ChannelServices.RegisterChannel(channel, false);
                // The URL carries the port actually assigned.
                SingletonCommunicatorUrl = channel.GetUrlsForUri(SingletonCommunicatorName)[0];
                // The base key must already exist, since it is only opened; the product and
                // version keys are created when missing.
                using (Microsoft.Win32.RegistryKey userKey = Microsoft.Win32.Registry.CurrentUser)
                using (Microsoft.Win32.RegistryKey baseKey = userKey.OpenSubKey(RegistrySetting.RegBaseKey, true))
                using (Microsoft.Win32.RegistryKey productKey = baseKey.CreateSubKey(Application.ProductName))
                using (Microsoft.Win32.RegistryKey versionKey = productKey.CreateSubKey(Application.ProductVersion))
                {
                    versionKey.SetValue(SingletonCommunicatorName, SingletonCommunicatorUrl);
                }

                // For the first instance this blocks until the message loop ends.
                return ProcessRun(args, userApplicationType);
            }
            return 0;
        }

        internal static int ProcessRun(string[] args, Type userApplicationType)
        {
            try
            {
                SingletonCommunicator comm = (SingletonCommunicator)RemotingServices.Connect(typeof(SingletonCommunicator), UserApplicationContext.SingletonCommunicatorUrl);
                // Control is null only on the first call, which builds the control and the
                // application and runs the message loop. Later calls, coming from other processes,
                // go to SecondInstanceRun on that same application.
                if (comm.Control == null)
                {
                    comm.Control = new SingletonCommunicatorControl();
                    // Reading Handle creates the window handle now, on this thread, so
                    // InvokeRequired and BeginInvoke work before any form is shown.
                    IntPtr handle = comm.Control.Handle;
                    // Passing true allows a non-public parameterless constructor. The type must
                    // derive from UserApplicationContext or the cast throws; its constructor also
                    // sets Current.
                    UserApplicationContext currentApp = (UserApplicationContext)Activator.CreateInstance(userApplicationType, true);
                    comm.Control.App = currentApp;
                    currentApp.FirstInstanceRun(args);
                }
                else
                {
                    comm.Control.App.SecondInstanceRun(args);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return 0;
        }
        #endregion

        #region instance fields
        EventHandlerList m_events = new EventHandlerList();
        System.Collections.Generic.List<Form> m_forms = new System.Collections.Generic.List<Form>();
        #endregion

        #region instance methods

        /// <summary>
        /// Throws NullReferenceException when no UserApplicationContext has been constructed yet.
        /// </summary>
        public static System.Collections.Generic.List<Form> Forms
        {
            get
            {
                return Current.RunningForms;
            }
        }
        /// <summary>
        /// Returns a collection of all forms currently running.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<Form> RunningForms
        {
            get
            {
                return m_forms;
            }
        }


        /// <summary>
        /// Startup is raised before StartupArguments, and both come before the message loop starts,
        /// so handlers can open forms. Shutdown follows only after Application.Run returns.
        /// </summary>
        private int FirstInstanceRun(string[] args)
        {
            OnStartup(new StartupEventArgs(true));
            OnStartupArguments(new StartupArgumentsEventArgs(args, true));
            Application.Run(this);
            OnShutdown(EventArgs.Empty);
            return 0;
        }

        /// <summary>
        /// Runs on the first instance's UI thread with NewInstance false and does not start another
        /// message loop.
        /// </summary>
        private int SecondInstanceRun(string[] args)
        {
            OnStartup(new StartupEventArgs(false));
            OnStartupArguments(new StartupArgumentsEventArgs(args, false));
            return 0;
        }

        /// <summary>
        /// Occurs after command arguments are parsed, and before the first form is displayed. For single instance applications, 
        /// this may occur several times, once for each instance of the application.
        /// </summary>
        protected virtual void OnStartupArguments(StartupArgumentsEventArgs e)
        {
            // EventHandlerList returns null for a key with no handlers, which is why it is checked
            // first.
            if (m_events[StartupArgumentsEvent] != null)
            {
                ((StartupArgumentsEventHandler)m_events[StartupArgumentsEvent])(this, e);
            }
        }

        /// <summary>
        /// Occurs after command arguments are parsed, and before the first form is displayed. For single instance applications, 
        /// this may occur several times, once for each instance of the application.
        /// </summary>
        protected virtual void OnStartup(StartupEventArgs e)
        {
            if (m_events[StartupEvent] != null)
            {
                ((StartupEventHandler)m_events[StartupEvent])(this, e);
            }
        }

        /// <summary>
        /// Occurs immediately before the application is terminated.
        /// </summary>
        protected virtual void OnShutdown(EventArgs e)
        {
            if (m_events[ShutdownEvent] != null)
            {
                ((EventHandler)m_events[ShutdownEvent])(this, e);
            }
        }
        #endregion
    }
}

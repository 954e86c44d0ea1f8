using System;
using System.Reflection;
using System.Workflow.Activities;
using System.Workflow.Runtime;

using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Reflection;
using Fensanix.Foundation.SlimScreen.Wwf.LocalServices;
using Fensanix.Foundation.Wwf;
using Fensanix.Foundation.Wwf.LocalServices;

namespace Fensanix.Foundation.SlimScreen.Wwf
{
    /// <summary>
    /// Service for Slimscreen Wwf drivers
    /// </summary>
    public class WwfSlimScreenService : IDisposable
    {
        #region Fields
        /// <summary>
        /// The log facility
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The workflowRuntime
        /// </summary>
        private WorkflowRuntime m_workflowRuntime;

        /// <summary>
        /// The WWF slimscreen service
        /// </summary>
        private SlimScreenWwfService m_slimScreenWwfService;

        /// <summary>
        /// The WWF message service
        /// </summary>
        private MessageService m_messageService;        

        /// <summary>
        /// The session driver manager
        /// </summary>
        private SessionDriverManager m_sessionDriverManager;

        /// <summary>
        /// The external data exchange service
        /// </summary>
        private ExternalDataExchangeService m_externalDataExchangeService;

        /// <summary>
        /// The session manager
        /// </summary>
        private ISessionManager m_sessionManager;

        /// <summary>
        /// The workflow type provider
        /// </summary>
        private IWorkflowTypeProvider m_workflowTypeProvider;

        /// <summary>
        /// The local services
        /// </summary>
        private object[] m_localServices;

        /// <summary>
        /// The services
        /// </summary>
        private object[] m_services;

        /// <summary>
        /// The session manager type
        /// </summary>
        private Type m_sessionManagerType;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WwfSlimScreenService" /> class.
        /// </summary>
        /// <param name="workflowTypeProvider">The workflow type provider.</param>
        /// <param name="sessionManagerType">Type of the session manager class.</param>
        public WwfSlimScreenService(IWorkflowTypeProvider workflowTypeProvider, Type sessionManagerType)
            : this(workflowTypeProvider, sessionManagerType, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WwfSlimScreenService" /> class.
        /// </summary>
        /// <param name="workflowTypeProvider">The workflow type provider.</param>
        /// <param name="sessionManagerType">Type of the session manager class.</param>
        /// <param name="localServices">The local services.</param>
        public WwfSlimScreenService(IWorkflowTypeProvider workflowTypeProvider, Type sessionManagerType,
            object[] localServices) : this(workflowTypeProvider, sessionManagerType, localServices, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WwfSlimScreenService" /> class.
        /// </summary>
        /// <param name="workflowTypeProvider">The workflow type provider.</param>
        /// <param name="sessionManagerType">Type of the session manager class.</param>
        /// <param name="localServices">The local services.</param>
        /// <param name="services">The services.</param>
        public WwfSlimScreenService(IWorkflowTypeProvider workflowTypeProvider, Type sessionManagerType,
            object[] localServices, object[] services)
        {
            // Only the workflow type provider is checked here. sessionManagerType is first used in
            // Start, where it must name a type that implements ISessionManager and has a public
            // constructor taking a SessionDriverManager.
            Validate.IsNotNull(workflowTypeProvider, "workflowTypeProvider");

            this.m_workflowTypeProvider = workflowTypeProvider;
            this.m_sessionManagerType = sessionManagerType;
            this.m_localServices = localServices;
            this.m_services = services;
        }
        #endregion        

        #region Public methods
        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            s_log.Debug("Start -- Start -- About to pre-load assemblies");

            // make sure assemblies get pre-loaded before we start the workflowruntime
            ReflectionHelper.LoadAssembly(GetType().Assembly.GetName(false), true);

            s_log.Debug("Start -- Assemblies loaded -- About to instantiate WorkflowRuntime");

            // Create a workflowruntime
            m_workflowRuntime = new WorkflowRuntime();

            s_log.Debug(" Start -- WorkflowRuntime instantiated -- About to link the services to the workflow runtime");

            // A null array means no extra runtime services; an empty array gives the same result.
            if (m_services == null) {
                s_log.Debug("Start -- No additional services need to be loaded");
            }
            else {
                // Add services to the runtime
                int i = 1;

                foreach (object service in m_services) {
                    // The counter is 1-based, so with three services the log reads 1/3, 2/3, 3/3.
                    s_log.DebugFormat("Start -- Loading service {0}/{1}", i, m_services.Length);

                    // WorkflowRuntime accepts services only while it is not running, so every
                    // addition here and below comes before the session manager is started.
                    m_workflowRuntime.AddService(service);

                    s_log.Debug("Start -- Loaded service");

                    i++;
                }
            }
            
            s_log.Debug("Start -- Services linked -- About to instantiate SlimScreenWwfService");

            // Create core services
            m_slimScreenWwfService = new SlimScreenWwfService();

            s_log.Debug("Start -- SlimScreenWwfService instantiated -- About to instantiate MessageService");

            m_messageService = new MessageService();            

            s_log.Debug("Start -- MessageService instantiated -- About to instantiate ExternalDataExchangeService");

            // Add our own external services
            m_externalDataExchangeService = new ExternalDataExchangeService();

            s_log.Debug("Start -- ExternalDataExchangeService instantiated -- About to link default services");

            // Register services
            m_workflowRuntime.AddService(m_externalDataExchangeService);

            // The ExternalDataExchangeService must already belong to the runtime before local
            // services can be added to it, so the registration above has to come first.
            m_externalDataExchangeService.AddService(m_messageService);
            
            m_externalDataExchangeService.AddService(m_slimScreenWwfService);

            if (m_localServices == null) {
                s_log.Debug("Start -- No additional local services need to be loaded");
            }
            else {
                // Add local services
                int j = 1;

                // Local services go to the data exchange service, not the runtime, so workflows
                // can reach them through their data exchange interfaces.
                foreach (object service in m_localServices) {
                    s_log.DebugFormat("Start -- Loading local service {0}/{1}", j, m_localServices.Length);

                    m_externalDataExchangeService.AddService(service);

                    s_log.Debug("Start -- Loaded local service");

                    j++;
                }
            }

            s_log.Debug("Start -- Local services linked -- About to instantiate SessionDriverManager");

            // Create session driver manager
            m_sessionDriverManager = new SessionDriverManager(m_workflowRuntime, m_slimScreenWwfService,
                m_messageService, m_workflowTypeProvider);

            // The session manager is built by reflection. If the type cannot be built from a
            // SessionDriverManager, CreateInstance throws, and if it does not implement
            // ISessionManager, the cast throws; either way Start fails after the runtime already
            // holds its services.
            s_log.Debug("Start -- SessionDriverManager instantiated -- About to instantiate SessionManager");

            // Create the session manager
            m_sessionManager = (ISessionManager)Activator.CreateInstance(m_sessionManagerType, m_sessionDriverManager);

            s_log.Debug("Start -- SessionManager instantiated");

            s_log.Debug("Start -- About to start SessionManager");

            // Start it
            m_sessionManager.Start();

            s_log.Debug("Start -- Done");
        }

        /// <summary>
        /// Gets the session manager.
        /// </summary>
        /// <value>The session manager.</value>
        public ISessionManager SessionManager {
            // Null until Start has run, and null again after Dispose.
            get { return  m_sessionManager; }
        }

        /// <summary>
        /// Gets the session driver manager.
        /// </summary>
        /// <value>The session driver manager.</value>
        public SessionDriverManager SessionDriverManager {
            // Null until Start has run. Dispose does not clear it.
            get { return m_sessionDriverManager; }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Dispose(true) has already released everything, so the finalizer is not needed.
            GC.SuppressFinalize(this);            
        }        

        #endregion

        #region Destructors / Finalizers
        /// <summary>
        /// Finalizes an instance of the <see cref="WwfSlimScreenService"/> class.
        /// </summary>
        ~WwfSlimScreenService()
	    {
		    // When called from the finalizer, the objects held here may already have been
		    // finalized, so nothing is touched.
		    Dispose(false);
	    }
        #endregion

        #region Protected Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The session manager is released before the runtime because it was built on the
            // driver manager that holds that runtime. Each field is set to null so a second
            // Dispose call does nothing.
            if (disposing) {
                // Release SessionManager
                if (m_sessionManager != null) {
                    m_sessionManager.Dispose();
                    m_sessionManager = null;
                }

                // Release workflowruntime
                if (m_workflowRuntime != null) {
                    m_workflowRuntime.Dispose();
                    m_workflowRuntime = null;
                }
            }
        }        
        #endregion
    }
}

/*
 * A lazily created single instance that creates documents of several kinds from a type tag, keeps
 * every one it creates, and closes them all together. Initialize must run once with the
 * application before anything that reads Application, such as the option and license checks,
 * addHeader or the VCL server logger. OpenTaskLogs opens one main task logger for a site and work
 * order and writes a header section to it. CloseAllDocuments closes that logger and every tracked
 * document. Temporary loggers reuse the main logger when site and work order match, and
 * DestroyTempTaskLogger closes only loggers that are not the main one.
 */
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Logger;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
  /// <summary>
  ///	Manages all Geomatics Office and ProDOT specific files.
  /// Note: This is a singleton class.
  /// </summary>
  public class GCDocumentManager : IGCDocumentManager
  {
		#region Private Members
		/// <summary>
		/// CreateDocument appends each document it creates here, and only CloseAllDocuments removes
		/// them, closing each one first.
		/// </summary>
		private List<IGCDocument> m_Documents;
    /// <summary>
    /// Created on the first VCL document or the first InitializeVclServer call, then handed to
    /// every VclDocument; CloseVclServer closes it but keeps the reference.
    /// </summary>
    private VCLServer m_VclServer;
    /// <summary>
    /// Null until OpenTaskLogs succeeds and again after CloseAllDocuments, so
    /// SiteTaskLoggerFilename and WOTaskLoggerFilename need an open logger.
    /// </summary>
    private GCTaskLogger m_TaskLogger;
    private IApplication m_Application;
    private string m_WorkOrderOutputPath;
    /// <summary>
    /// Volatile so the unlocked first check in Instance never sees a reference to a partly built
    /// object.
    /// </summary>
    private static volatile GCDocumentManager sm_Instance = null;
    private static object sm_Lock = new object();
    #endregion

    #region Public Members

    internal VCLServer ActiveVclServer
    {
      get { return m_VclServer; }
    }

    public IGCTaskLogger TaskLogger
    {
      get { return m_TaskLogger; }
    }

    public IApplication Application
    {
      get { return m_Application; }
      private set { m_Application = value; }
    }

    public string WorkOrderOutputPath
    {
      get { return m_WorkOrderOutputPath; }
      private set { m_WorkOrderOutputPath = value; }
    }

    #endregion

		#region Public Interface

    /// <summary>
    /// Constructor
    /// </summary>
    private GCDocumentManager()
		{
			m_Documents = new List<IGCDocument>();
      m_TaskLogger = null;
    }

    #region IGCDocumentManager Members

    /// <param name="application"></param>
    public bool Initialize(IApplication application)
    {
      // A second call returns false and keeps the first application, so the job library is
      // initialized only on the first call.
      if (null != Application)
        return false;

      Application = application;

      // Application is already set at this point, so if library setup fails here, a later call
      // still returns false at the check above.
      if (false == GCJobDocument.IntializeLibrary())
        return false;

      return true;
    }

    public string SiteTaskLoggerFilename
    {
      get { return m_TaskLogger.SiteTaskLoggerFilename; }
    }

    public string WOTaskLoggerFilename
    {
      get { return m_TaskLogger.WOTaskLoggerFilename; }
    }

    public bool IsBNABuild
    {
      get { return Application.IsOptionInstalled(OptionalInstallItems.BNA); }
    }

    public bool IsLicensedForProductionOnly
    {
      get
      {
        // True only when none of the Developer, QA or Beta modules is licensed.
        if (false == Application.VerifyLicensedForModule(GenericAppModules.Developer) &&
            false == Application.VerifyLicensedForModule(GenericAppModules.QA) &&
            false == Application.VerifyLicensedForModule(GenericAppModules.Beta))
          return true;
        return false;
      }
    }

    public bool UpdateLanguageSpecificInformation()
    {
      string strCultureName = Application.LanguageController.ActiveDisplayLanguage.CultureName;
      // Passes the active display culture name and a delegate that resolves each key through
      // NLResourceSmartString in its current resource culture.
      return GCJobDocument.UpdateLanguageStrings(strCultureName, key => NLResourceSmartString.GetString(key, NLResourceSmartString.ResourceCulture));
    }

    /// <summary>
    /// Gets a single instance of the document manager.
    /// </summary>
    public static GCDocumentManager Instance
    {
      get
      {
        if (null == sm_Instance)
        {
          // Build and serialize only as needed ...
          lock (sm_Lock)
          {
            // Checked again under the lock because another thread may have built the instance
            // between the first check and taking the lock.
            if (null == sm_Instance)
              sm_Instance = new GCDocumentManager();
          }
        }
        return sm_Instance;
      }
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~GCDocumentManager()
    {
      // Pairs with the library setup done in Initialize.
      GCJobDocument.DestroyLibrary();
    }

    /// <summary>
    /// Checks if the VCL option is installed.
    /// </summary>
    public bool IsVclSupportEnabled
    {
      get { return Application.IsOptionInstalled(OptionalInstallItems.VCL); }
    }

    public IGCDocument CreateDocument(GCDocumentType eType)
    {
      IGCDocument newDocument = null;

      switch (eType)
      {
        case GCDocumentType.RW5:
          newDocument = new GCJobDocument();
          break;
        case GCDocumentType.VCL:
          // The server is made only when the first VCL document is requested, and all later VCL
          // documents share it.
          if (null == m_VclServer)
            InitializeVclServer();
          newDocument = new VclDocument(m_VclServer);
          break;
        case GCDocumentType.PRO:
          newDocument = new ProDocument(Application);
          break;
        case GCDocumentType.DXF:
          newDocument = new DxfDocument();
          break;
        case GCDocumentType.CSV:
          newDocument = new CsvDocument();
          break;
        // CSV can be created here, but GetDocumentType never returns CSV. Any type without a case
        // gives null and nothing is tracked.
        default:
          break;
      }

      if (null != newDocument)
        m_Documents.Add(newDocument);
      return newDocument;
    }

    /// <summary>
    /// Creates a new job document
    /// </summary>
    public IGCJobDocument CreateJobDocument()
    {
      // The as cast gives null if the RW5 document does not implement IGCJobDocument.
      return CreateDocument(GCDocumentType.RW5) as IGCJobDocument;
    }

    public GCDocumentType GetDocumentType(string fileName)
    {
      // For "Site.Job.RW5" this takes the text after the last dot and gives "rw5". For a name with
      // no dot, LastIndexOf returns -1, so the whole name is lowercased and compared.
      string fileExtension = fileName.Substring(fileName.LastIndexOf('.') + 1).ToLower();
	
      switch (fileExtension)
      {
        case "rw5":
          return GCDocumentType.RW5;
        case "vcl":
          return GCDocumentType.VCL;
        case "prx":
          return GCDocumentType.PRO;
        case "dxf":
          return GCDocumentType.DXF;
        default:
          break;
      }
      return GCDocumentType.Unknown;
    }

    /// <summary>
    /// Open task-logger
    /// </summary>
    private bool createTaskLogger(string sitePath, string site, string woPath, string workOrder, out GCTaskLogger logger)
    {
      // The work order part of the log goes into an Output subfolder, so a woPath of "WO1" gives
      // "WO1\Output".
      string strWOOutputPath = System.IO.Path.Combine(woPath, "Output");
			
      logger = new GCTaskLogger();
      if (false == logger.Open(sitePath, site, strWOOutputPath, workOrder))
        return false;

      return true;
    }

    public bool OpenTaskLogs(string sitePath, string site, string woPath, string workOrder)
    {
      GCTaskLogger taskLogger;
      // Set before the logger opens, so it is updated even if opening fails. On failure
      // m_TaskLogger keeps its previous value.
      WorkOrderOutputPath = System.IO.Path.Combine(woPath, "Output");
      if (false == createTaskLogger(sitePath, site, woPath, workOrder, out taskLogger))
        return false;

      m_TaskLogger = taskLogger;

      // Must follow the assignment above, because addHeader writes through the TaskLogger
      // property.
      addHeader(site, workOrder);
      return true;
    }

    public bool InitializeVclServer()
    {
      // Returns false when a server exists and is initialized; a server that reports
      // NotInitialized is replaced by a new one.
      if ((null != m_VclServer) && (false == m_VclServer.NotInitialized))
        return false;

      m_VclServer = new VCLServer();
      IApplicationLogger pLogger = null;

      if (null != Application)
        pLogger = Application.GetApplicationLogger(Strings.Log_VCLServer);

      // Falls back to FakeLogger when there is no application or it returns no logger, so the
      // server always gets a logger.
      if (null == pLogger)
        pLogger = new FakeLogger();

      return m_VclServer.Initialize(pLogger);
    }

    public void CloseVclServer()
    {
      if (null != m_VclServer)
        m_VclServer.CloseAll();
    }

    /// <param name="site"></param>
    /// <param name="workOrder"></param>
    private void addHeader(string site, string workOrder)
    {
      // Writes a section without timings that holds the program version, the current design
      // surface name, the work order and the site, then saves it.
      IGCTaskSection section = TaskLogger.StartSection(SCS900Strings.Log_OpenWOSection, LoggerFlags.noTimings);
      section.AddText(SCS900Strings.Lbl_ProgramVersion, NLFixedTextSmartString.FromFixedText(Instance.Application.ProgramVersion.ToString()));
      section.AddText(SCS900Strings.Lbl_DesignName, NLFixedTextSmartString.FromFixedText(SCS900ShapeObjectDB.Instance.GetDesignSurface().GetDesignName()));
      section.AddText(SCS900Strings.Lbl_WorkOrderName, NLFixedTextSmartString.FromFixedText(workOrder));
      section.AddText(SCS900Strings.Lbl_Site, NLFixedTextSmartString.FromFixedText(site));
      section.Save();
    }

    private void closeTaskLogger()
    {
      if (null == m_TaskLogger)
        return;

      m_TaskLogger.Close();
      // Cleared so that CreateTempTaskLogger no longer matches a closed logger.
      m_TaskLogger = null;
    }
    
    public bool CloseAllDocuments()
    {
      // The logger is closed before the documents are closed and dropped.
      closeTaskLogger();

      for (int i = 0; i < m_Documents.Count; i++)
        m_Documents[i].CloseDocument();

      m_Documents.Clear();

      return true;
    }

    public IGCTaskLogger CreateTempTaskLogger(string sitePath, string site, string woPath, string workOrder)
    {
      // Do we have a task logger open, and is it for the same site/WO
      if (null != m_TaskLogger &&
          site == m_TaskLogger.SiteName &&
          workOrder == m_TaskLogger.WOName)
      {
        return m_TaskLogger;
      }

      GCTaskLogger tempTaskLogger = new GCTaskLogger();
      // The logger built above is replaced by the out parameter. A failed open returns null
      // instead of a logger.
      if (false == createTaskLogger(sitePath, site, woPath, workOrder, out tempTaskLogger))
        return null;

      return tempTaskLogger;
    }

    /// <param name="taskLogger"></param>
    public void DestroyTempTaskLogger(IGCTaskLogger taskLogger)
    {
      // Only need to call taskLogger.CloseLog if its a local TaskLogger, not the main task logger.
      if (m_TaskLogger == taskLogger)
        return;

      // Loggers that are not GCTaskLogger are ignored. The main logger has already returned above
      // and stays open.
      GCTaskLogger tempTaskLogger = taskLogger as GCTaskLogger;
      if (null == tempTaskLogger)
        return;

      tempTaskLogger.Close();
      tempTaskLogger = null;
    }

    #endregion

    public bool IsInstrumentConnected()
    {
      return InstrumentsInterface.TheInstruments.ConnectedToInstrument;
    }

    public bool IsGPSConnected()
    {
      return GPSInterface.TheReceivers.IsReceiverConnected();
    }
   
    public double GetCurrentPoleHeight(MEASUREMODE measureMode)
    {
      // A connected GPS receiver takes priority over a connected instrument.
      if (IsGPSConnected())
      {
        switch (measureMode)
        {
          case MEASUREMODE.Static_GPS:
              return ConnectGPSArgs.LastAntennaHeight.DoubleValue;
          case MEASUREMODE.Walking_GPS:
              return ConnectGPSArgs.LastWalkingAntennaHeight.DoubleValue;

          case MEASUREMODE.Driving_GPS:
          case MEASUREMODE.DrivingManual_GPS:
              return ConnectGPSArgs.LastDrivingAntennaHeight.DoubleValue;
	        case MEASUREMODE.Occupation:
            // Occupation uses the static antenna height and falls back to the general antenna
            // height while the static one is missing.
            if (NLConstants.IsMissingValue(ConnectGPSArgs.LastStaticAntennaHeight.DoubleValue))
              return ConnectGPSArgs.LastAntennaHeight.DoubleValue;
            else
              return ConnectGPSArgs.LastStaticAntennaHeight.DoubleValue;

          default:
            return ConnectGPSArgs.LastAntennaHeight.DoubleValue;
        }
      }
      else if (IsInstrumentConnected())
      {
        // With no GPS, the height comes from the instrument's HR value.
        return InstrumentsInterface.TheInstruments.HR;
      }
      else
      {
        // With no device connected, the missing value sentinel is returned, which callers can test
        // with NLConstants.IsMissingValue.
        return NLConstants.MissingDoubleValue;
      }
    }
  }

  #endregion
}

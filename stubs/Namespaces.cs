// Stand-in for host namespaces that the module's files import but take no type from.
namespace Brimeto.Notelib.Resources { }
namespace Brimeto.SCS900.Data.JobData { }
namespace Brimeto.SCS900.Framework.Application { }
namespace Brimeto.SCS900.Framework.Data { }
namespace Brimeto.SCS900.Framework.GPSDataService { }
namespace Brimeto.SCS900.Framework.InstrumentDataService { }
namespace Brimeto.SCS900.Framework.SESSION { }
namespace Brimeto.SCS900.Framework.Utils { }
namespace Brimeto.SCS900.Framework.Workflow.WorkflowArgs { }
namespace Brimeto.SCS900.Framework.WorkflowArgs.Search { }
namespace Brimeto.SCS900.Resources.Bitmaps { }
namespace Brimeto.SCS900.Resources.Strings { }
namespace Brimeto.SCS900.UI.Gizmo { }

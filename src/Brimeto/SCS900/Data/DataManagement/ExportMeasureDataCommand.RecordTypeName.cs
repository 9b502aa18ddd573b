// ExportMeasureDataCommand's record-type names (its GetRecordTypeName, as written there), which the
// style-guide export takes. In the build until ExportMeasureDataCommand.cs is (the export issue):
// then this file goes.
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
  public class ExportMeasureDataCommand
  {
    public static NLSmartString GetRecordTypeName( jobPointRecType eRecordType )
    {
      switch ( eRecordType )
      {
        case jobPointRecType.GRDR_CHK: return SCS900Strings.ReptRec_GradeCheck;
        case jobPointRecType.THICK_CK: return SCS900Strings.ReptRec_ThicknessCheck;
        case jobPointRecType.MEAS: return SCS900Strings.ReptRec_Measure;
        case jobPointRecType.TOPO: return SCS900Strings.ReptRec_Topo;
        case jobPointRecType.SSET: return SCS900Strings.ReptRec_Stakeout;
        case jobPointRecType.ROAD: return SCS900Strings.ReptRec_Roadway;
        case jobPointRecType.CTRL_PT: return SCS900Strings.ReptRec_ControlPoint;
        case jobPointRecType.AUTOMATED: return SCS900Strings.ReptRec_AutomatedMeasurements;
        case jobPointRecType.DES_REC: return SCS900Strings.ReptRec_StakeoutDesign;
        case jobPointRecType.CUSTOM1: return SCS900Strings.ReptRec_Custom1;
        default: return NLSmartString.Empty;
      }
    }
  }
}

/*
 * Static facade over NativeMethods: it registers the core native libraries, turns projection,
 * datum and vertical-adjustment enum values into CStringWrapper text, and maps a csdRecordTypes
 * value to an eDcProjectionType. Enums cross the native boundary as their int values.
 */
namespace ConstProjectionNS {
    public class ConstProjectionLib {
        public static void RegisterCoreDlls() {
            NativeMethods.RegisterCoreDlls();
        }
        
        public static CStringWrapper DcProjectionTypeToString(eDcProjectionType eType) {
            // Passes true as the wrapper's second argument, unlike the sPointName getter, which
            // passes false for a string held inside a record.
            return new CStringWrapper(NativeMethods.DcProjectionTypeToString((int)eType), true);
        }

        public static CStringWrapper DcDatumTypeToString(eDatumType eType) {
            return new CStringWrapper(NativeMethods.DcDatumTypeToString((int)eType), true);
        }
        
        public static CStringWrapper DcVerticalAdjustmentToString(eVerticalAdjustment eType) {
            return new CStringWrapper(NativeMethods.DcVerticalAdjustmentToString((int)eType), true);
        }
        
        public static eDcProjectionType SurveyProProjectionTypesToDc(csdRecordTypes csdType) {
            // The native int is cast straight back to the enum, so a value with no matching member
            // still comes back, just without a name.
            return (eDcProjectionType)NativeMethods.SurveyProProjectionTypesToDc((int)csdType);
        }
    }
    
}

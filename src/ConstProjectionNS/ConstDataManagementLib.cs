namespace ConstProjectionNS {

/// <summary>
/// Constants of the DC data-management library: the header's format version, the text of a field
/// that holds no value, and the derivation codes that say how a point or observation was made.
/// </summary>
public class ConstDataManagementLib {
  public static readonly string DC_HEADER_VERSION = NativeMethods.DC_HEADER_VERSION_get();
  public static readonly string INV_FIELD_VALUE_STRING = NativeMethods.INV_FIELD_VALUE_STRING_get();
  public static readonly string CONTROL_POINT_DERIVATION_CODE = NativeMethods.CONTROL_POINT_DERIVATION_CODE_get();
  public static readonly string TERMINAL_POINT_DERIVATION_CODE = NativeMethods.TERMINAL_POINT_DERIVATION_CODE_get();
  public static readonly string BACKSIGHT_MEASUREMENT_DERIVATION_CODE = NativeMethods.BACKSIGHT_MEASUREMENT_DERIVATION_CODE_get();
  public static readonly string MEAN_FACE_2_DERIVATION_CODE = NativeMethods.MEAN_FACE_2_DERIVATION_CODE_get();
}

}

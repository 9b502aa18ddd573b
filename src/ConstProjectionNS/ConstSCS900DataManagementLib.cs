namespace ConstProjectionNS {

/// <summary>
/// Constants of the program's own DC handling: the extension that a replaced DC file is kept
/// under, and the station name (a 16-character header field) that is not shown.
/// </summary>
public class ConstSCS900DataManagementLib {
  public static readonly string DC_FILE_EXTENTION = NativeMethods.DC_FILE_EXTENTION_get();
  public static readonly string STATION_POINT_NAME_INVISIBLE = NativeMethods.STATION_POINT_NAME_INVISIBLE_get();
}

}

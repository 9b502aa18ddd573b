/*
 * Defines four plain data holders for export settings: view settings, unit settings, sort options
 * and file records. Each property reads and writes its own backing field with no validation or
 * side effects, so unset values keep the default of their type. None of the classes refer to each
 * other, and none has any behaviour beyond storage.
 */
using System;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;

/// <summary>
/// Holds the description, lock, size, scale and visibility values of a view; the setters enforce no
/// relation between them, such as a non-zero size.
/// </summary>
internal class ViewSettings
{
    string _description;

    public string Description
    {
        get
        {
            return _description;
        }
        set
        {
            _description = value;
        }
    }

    bool _isLocked;

    public bool IsLocked
    {
        get
        {
            return _isLocked;
        }
        set
        {
            _isLocked = value;
        }
    }

    /// <summary>
    /// Width, Height and Scale are unsigned, so negative values cannot be stored, and zero is what
    /// an unset value reads as.
    /// </summary>
    UInt32 _width;

    public UInt32 Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }
    UInt32 _height;

    public UInt32 Height
    {
        get
        {
            return _height;
        }
        set
        {
            _height = value;
        }
    }

    UInt32 _scale;

    public UInt32 Scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
        }
    }

    bool _isVisible;

    public bool IsVisible
    {
        get
        {
            return _isVisible;
        }
        set
        {
            _isVisible = value;
        }
    }
}
/// <summary>
/// Groups the unit and format choices from Brimeto.Notelib.Units that are used for survey, angle,
/// station, coordinate order, grid coordinate and azimuth values.
/// </summary>
internal class UnitSettings
{
    SurveyUnits _surveyUnits;

    public SurveyUnits SurveyUnitSystem
    {
        get
        {
            return _surveyUnits;
        }
        set
        {
            _surveyUnits = value;
        }
    }
    AngleUnits _angleUnits;

    public AngleUnits AngleUnitSystem
    {
        get
        {
            return _angleUnits;
        }
        set
        {
            _angleUnits = value;
        }
    }

    StationFormats _stationFormats;

    public StationFormats StationFormatSetting
    {
        get
        {
            return _stationFormats;
        }
        set
        {
            _stationFormats = value;
        }
    }
    CoordinateOrders _coordinateOrders;

    public CoordinateOrders CoordinateOrderSetting
    {
        get
        {
            return _coordinateOrders;
        }
        set
        {
            _coordinateOrders = value;
        }
    }
    GridCoordinate _gridCoordinateSetting;

    public GridCoordinate GridCoordinateSetting
    {
        get
        {
            return _gridCoordinateSetting;
        }
        set
        {
            _gridCoordinateSetting = value;
        }
    }

    AzimuthFormats _azimuthFormats;

    public AzimuthFormats AzimuthFormatSetting
    {
        get
        {
            return _azimuthFormats;
        }
        set
        {
            _azimuthFormats = value;
        }
    }
}

/// <summary>
/// Describes one sort entry by its code, an active flag and an index range.
/// </summary>
internal class SortOption
{
    string _code;

    public string Code
    {
        get
        {
            return _code;
        }
        set
        {
            _code = value;
        }
    }

    bool _isActive;
    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            _isActive = value;
        }
    }

    /// <summary>
    /// FirstIndex and LastIndex are unsigned and set independently; nothing here checks that
    /// FirstIndex is not greater than LastIndex.
    /// </summary>
    UInt32 _firstIndex;

    public UInt32 FirstIndex
    {
        get
        {
            return _firstIndex;
        }
        set
        {
            _firstIndex = value;
        }
    }

    UInt32 _lastIndex;

    public UInt32 LastIndex
    {
        get
        {
            return _lastIndex;
        }
        set
        {
            _lastIndex = value;
        }
    }
}
/// <summary>
/// Stores a file name and its folder separately; nothing in this class combines them into a full
/// path.
/// </summary>
internal class FileRecord
{
    string _fileName;

    public string FileName
    {
        get
        {
            return _fileName;
        }
        set
        {
            _fileName = value;
        }
    }

    string _folderPath;

    public string FolderPath
    {
        get
        {
            return _folderPath;
        }
        set
        {
            _folderPath = value;
        }
    }

    /// <summary>
    /// An unset Timestamp reads as the default DateTime value.
    /// </summary>
    DateTime _timestamp;

    public DateTime Timestamp
    {
        get
        {
            return _timestamp;
        }
        set
        {
            _timestamp = value;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.Data;


namespace Brimeto.SCS900.DataModel.PointImportExport
{
    public class StyleGuideManager : IStyleGuideManager
    {
        #region M E T H O D S

        public StyleGuideManager(CoordinateOrders coordinateOrder)
        {
            _scs900DefaultStyleGuide = null;
            _styleGuides = new SortedList<string, StyleGuide>();
            _supportedStyleGuideDataTypes = new SortedList<string, StyleGuideDataType>();

            // ... create default styleguide
            InitializeDefaultStyleGuide(coordinateOrder);

            // ... create all supported style guide data types
            for (int number = 1; number < 17; number++)
            {
                StyleGuideDataTypes type = (StyleGuideDataTypes)number;
                NLSmartString typeName = StyleGuideDataType.GetStringFromType(type);
                _supportedStyleGuideDataTypes[typeName.ToString()] = new StyleGuideDataType(type, typeName);
            }
        }

        private void InitializeDefaultStyleGuide(CoordinateOrders coordinateOrder)
        {
            StyleGuideSettings defaultSettings = new StyleGuideSettings();

            defaultSettings.Name = CommonStrings.K_GL_SCS900_GENERIC;

            // ... the default style guide's file extension is fix
            defaultSettings.FileExtension = "txt";

            defaultSettings.IsPrefixEnabled = false;
            defaultSettings.IsSuffixEnabled = false;

            // ... delimiter is fix
            defaultSettings.Separator = StyleGuideFileSeparators.Semicolon;

            // ... specify the default style guide items in correct order            
            List<StyleGuideItem> defaultItems = new List<StyleGuideItem>();

            // ... the point id is always the first item in the file and has the column index 1
            defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.PointId, 1, "", ""));

            if (coordinateOrder == CoordinateOrders.NorthingEasting)
            {
                defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.Northing, 2, "", ""));
                defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.Easting, 3, "", ""));
            }
            else
            {
                defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.Easting, 2, "", ""));
                defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.Northing, 3, "", ""));
            }

            defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.Elevation, 4, "", ""));
            defaultItems.Add(new StyleGuideItem(StyleGuideDataTypes.PointCode, 5, "", ""));

            // ... create new default style guide
            _scs900DefaultStyleGuide = new StyleGuide(defaultSettings, defaultItems);
        }

        public bool LoadStyleGuidesFromFile(string fileName, out StyleGuideErrors error)
        {
            // ... parse file and store all style guides in list
            List<StyleGuide> styleGuideList = new List<StyleGuide>();
            error = StyleGuideErrors.NoError;

            try
            {
                if (File.Exists(fileName))
                {
                    using (StreamReader file = new StreamReader(fileName))
                    {
                        string rawData = file.ReadToEnd();

                        try
                        {
                            List<StyleGuideJsonObject> styleGuideInfoList = JsonConvert.DeserializeObject<List<StyleGuideJsonObject>>(rawData);

                            if (styleGuideInfoList != null)
                            {
                                foreach (StyleGuideJsonObject styleGuideInfo in styleGuideInfoList)
                                {
                                    styleGuideList.Add(new StyleGuide(styleGuideInfo.Settings, styleGuideInfo.Items));
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //catch errors during json parsing
                            error = StyleGuideErrors.ParseFormatError;
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //catch errors during file stream open or read
                error = StyleGuideErrors.FileReadError;
                return false;
            }

            // ... only on successful deserialization the internal list should be cleared!
            _styleGuides.Clear();

            // ... if deserialization was done but the list is either empty or NULL then it'll
            // be ignored. The internal list becomes empty but this is no error because there are
            // no style guides found. The parse is done successfully before but returns
            // no style guides.
            if (styleGuideList != null && styleGuideList.Count > 0)
            {
                // ... store parsed style guides
                foreach (StyleGuide currentStyleGuide in styleGuideList)
                {
                    _styleGuides[currentStyleGuide.Name] = currentStyleGuide;
                }
            }

            return true;
        }

        public StyleGuide CreateStyleGuide(StyleGuideSettings settings, List<StyleGuideItem> items,
            out StyleGuideCreationErrorInfo errorInfo)
        {
            errorInfo = null;

            if (string.IsNullOrEmpty(settings.Name))
            {
                errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.NameEmpty);
                return null;
            }

            if (string.IsNullOrEmpty(settings.FileExtension))
            {
                errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.FileExtensionEmpty);
                return null;
            }

            // ... check for invalid characters
            string invalidChars = NLHelper.GetInvalidFileNameChars(settings.Name);
            if (invalidChars.Length > 0)
            {
                errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.InvalidNameChararacters, invalidChars);
                return null;
            }

            // ... check for invalid characters of the file extension
            invalidChars = NLHelper.GetInvalidFileNameChars(settings.FileExtension);
            if (invalidChars.Length > 0)
            {
                errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.InvalidFileExtensionChararacters, invalidChars);
                return null;
            }

            // ... we need the current decimal separator for some checks later on
            string decimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // ... filed separator and decimal separaor shouldn't be the same
            if (settings.Separator == StyleGuideFileSeparators.Semicolon)
            {
                if (string.Equals(";", decimalSeparator))
                {
                    errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.SameDecimalAndDelimiter);
                    return null;
                }
            }

            // ... check for duplicate style guide items
            Dictionary<int, StyleGuideItem> itemCheck = new Dictionary<int, StyleGuideItem>();
            foreach (StyleGuideItem item in items)
            {
                if (!itemCheck.ContainsKey(item.ColumnIndex))
                {
                    itemCheck[item.ColumnIndex] = item;
                }
                else
                {
                    errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.DuplicateItems);
                    return null;
                }
            }

            // ... if everything went well we can create a new style guide
            // and return this back to the caller
            StyleGuide styleGuide = new StyleGuide(settings, items);
            _styleGuides[settings.Name] = styleGuide;
            errorInfo = new StyleGuideCreationErrorInfo(StyleGuideCreationErrors.NoError);

            return styleGuide;
        }

        public bool SaveStyleGuidesToFile(string basePath, string fileName, out StyleGuideErrors error)
        {
            error = StyleGuideErrors.NoError;

            // ... check if the directory exists
            if (!Directory.Exists(basePath))
            {
                error = StyleGuideErrors.DirectoryNotFound;
                return false;
            }

            // ... try to open the path combined with the filename
            try
            {
                using (StreamWriter file = new StreamWriter(Path.Combine(basePath, fileName)))
                {
                    // ... serialize all style guides
                    List<StyleGuideJsonObject> jsonObjects = new List<StyleGuideJsonObject>();
                    foreach (string key in _styleGuides.Keys)
                    {
                        jsonObjects.Add(_styleGuides[key].GetJsonObject());
                    }

                    string json = JsonConvert.SerializeObject(jsonObjects, Formatting.Indented);

                    // ... write serialized style guides to the file
                    file.Write(json);
                }
            }
            catch (Exception)
            {
                //catch errors write to file
                error = StyleGuideErrors.FileReadError;
                return false;
            }

            return true;
        }
        #endregion M E T H O D S

        #region P R O P E R T I E S


        public StyleGuide SCS900DefaultStyleGuide
        {
            get
            {
                return _scs900DefaultStyleGuide;
            }
        }

        public IEnumerable<StyleGuide> StyleGuides
        {
            get
            {
                foreach (string key in _styleGuides.Keys)
                {
                    yield return _styleGuides[key];
                }
            }
        }

        public IEnumerable<StyleGuideDataType> SupportedStyleGuideDataTypes
        {
            get
            {
                foreach (string key in _supportedStyleGuideDataTypes.Keys)
                {
                    yield return _supportedStyleGuideDataTypes[key];
                }
            }
        }

        #endregion

        #region F I E L D S

        private StyleGuide _scs900DefaultStyleGuide;

        private SortedList<string, StyleGuide> _styleGuides;
        private SortedList<string, StyleGuideDataType> _supportedStyleGuideDataTypes;
        #endregion F I E L D S


    }
}

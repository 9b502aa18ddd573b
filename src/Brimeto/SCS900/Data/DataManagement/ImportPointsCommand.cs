/*
 * Imports a point file as a workflow command and reports problems to the user through message
 * boxes. The constructor stores the file path, style guide and stakeout flag. OnStart shows a wait
 * message, then OnExecute builds a PointImporterExporter from the active display language's text
 * encoding and the northing, easting and elevation formatters, and runs ImportFile. Parsed rows
 * land in linesRead, which the lines property exposes. The returned error info decides whether the
 * command fails, succeeds, or first walks the user through each warning, and OnFinish then passes
 * on the success state.
 */
using System.Collections.Generic;

using Brimeto.Notelib;
using Brimeto.SCS900.Data;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.DataModel.PointImportExport;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class ImportPointsCommand : AsynchronousCommand
	{
	    #region Constructors

	    /// <summary>
	    /// Only stores the arguments; nothing is read or checked until OnExecute runs.
	    /// </summary>
	    public ImportPointsCommand(WorkflowPanelTask task, string importFilePath, StyleGuide styleguide, bool bStakeoutPoints)
	        : base(task)
	    {
	        inputFileName = importFilePath;
	        inputStyleGuide = styleguide;
	        bIsStakeOutPoints = bStakeoutPoints;
	    }

	    #endregion

		#region Properties

	    /// <summary>
	    /// Cancel is both disabled and hidden while the import runs.
	    /// </summary>
	    public override bool IsCancelEnabled
		{
			get { return false; }
		}

        public override bool HideCancelButton
        {
			get { return true; }
        }

	    /// <summary>
	    /// Holds the rows that ImportFile fills in, and stays null until OnExecute has run.
	    /// </summary>
	    public List<CsvLineEntry> lines
	    {
	        get { return linesRead; }
	    }
		#endregion

		#region Methods

        protected override bool OnStart()
        {
            // OnStart only puts up the wait text and never stops the command from starting.
            UpdateWaitMessageBox(SCS900Strings.Wait_ImportingPoints);
            return true;
        }

        protected override bool OnExecute()
        {
            int rowNumber;
            PointImportWarnings warning;
            PointImportErrorInfo errorInfo;

        	// Text encoding follows the active display language, and each coordinate axis gets its
        	// own double formatter from the shared Formatters instance.
        	PointImporterExporter pointImporterExporter = new PointImporterExporter(
                    GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage.TextEncoding,
                    Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.NorthingCoordinate),
                    Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.EastingCoordinate),
                    Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ElevationCoordinate));
            // ImportFile writes linesRead and errorInfo as out values, so both are set even when
            // it returns false.
            bool bRetVal = pointImporterExporter.ImportFile(inputFileName, inputStyleGuide, bIsStakeOutPoints, out linesRead, out errorInfo);
      
            // Errors are acted on only when the import reports failure together with a named
            // error; each known error maps to one message and makes the command fail.
            if (!bRetVal && errorInfo != null && errorInfo.Error != PointImportErrors.None)
            {
                if (errorInfo.Error == PointImportErrors.EmptyStyleGuide)
                {
                    ShowErrorMessage(SCS900Strings.Error_StyleGuideEmpty);
                    return false;
                }

                if (errorInfo.Error == PointImportErrors.InvalidFileName)
                {
                    ShowErrorMessage(SCS900Strings.Err_FileDoesNotExist);
                    return false;
                }

                if (errorInfo.Error == PointImportErrors.NoNamingDefined)
                {
                    ShowErrorMessage(SCS900Strings.Error_StyleGuideImportColumnMissing);
                    return false;
                }

                // A duplicate point number and missing XYZ columns show the same column-missing
                // message as missing naming.
                if (errorInfo.Error == PointImportErrors.DuplicatePointNumberDefined)
                {
                    ShowErrorMessage(SCS900Strings.Error_StyleGuideImportColumnMissing);
                    return false;
                }

                if (errorInfo.Error == PointImportErrors.NoXYZDefined)
                {
                    ShowErrorMessage(SCS900Strings.Error_StyleGuideImportColumnMissing);
                    return false;
                }
                if (errorInfo.Error == PointImportErrors.ImportFileInvalid)
                {
                    // The message names only the file, not its folder, through Path.GetFileName.
                    ShowErrorMessage(SCS900Strings.Err_FailedLoadingFileFormat(NLFixedTextSmartString.ConvertFixedText(System.IO.Path.GetFileName(inputFileName))));
                    return false;
                }


                if (errorInfo.Error == PointImportErrors.RegionalSeparatorError)
                {
                    ShowErrorMessage(SCS900Strings.Error_RegionalSeparatorError);
                    return false;
                }

                // Any other error code still fails the command, with an empty message.
                ShowErrorMessage(NLSmartString.Empty);
                return false;
            }

            // A null errorInfo counts as success, whatever ImportFile returned.
            if (errorInfo == null)
            {
                return true;
            }

            // Warnings are shown only when no error was set; each becomes a message naming its row
            // and, for column problems, the field type.
            if (errorInfo != null && errorInfo.Error == PointImportErrors.None && errorInfo.Warnings != null &&
                errorInfo.Warnings.Count > 0)
            {
                NLSmartString warningMessage = NLSmartString.Empty;
                NLSmartString fieldType = NLSmartString.Empty;

                foreach (PointImportWarningInfo warninginfo in errorInfo.Warnings)
                {
                    rowNumber = warninginfo.RowNumber;
                    warning = warninginfo.Warning;

                    switch (warning)
                    {
                        case PointImportWarnings.ExtensionMismatch:
                            warningMessage = SCS900Strings.Warn_StyleGuideMisMatchExtension;                            
                            break;
                        case PointImportWarnings.NotEnoughFieldsInRow:
                        case PointImportWarnings.NamingInvalid:
                            // Invalid naming reuses the not-enough-fields text with the row
                            // number.
                            warningMessage = SCS900Strings.Warn_NotEnoughFieldsInRowFormat(NLFixedTextSmartString.ConvertFixedText(rowNumber.ToString()));                            
                            break;
                        case PointImportWarnings.PrefixOrSuffixParseError:
                        case PointImportWarnings.PrefixMissingFromDefinition:
                            fieldType = StyleGuideDataType.GetStringFromType(warninginfo.Type);
							warningMessage = SCS900Strings.Warn_ColumnXPrefixSuffixErrorFormat(fieldType, NLFixedTextSmartString.ConvertFixedText(rowNumber.ToString()));                            
                            break;
                        case PointImportWarnings.ValueFormatParseError: // The string could not be parsed correctly, indicating a corrupt input file or a setting difference.
                        case PointImportWarnings.ValueOutOfRange:
                        case PointImportWarnings.ValueMissing:
                            fieldType = StyleGuideDataType.GetStringFromType(warninginfo.Type);
							warningMessage = SCS900Strings.Warn_ColumnXFormatErrorFormat(fieldType, NLFixedTextSmartString.ConvertFixedText(rowNumber.ToString()));                            
                            break;
                    }

                    // An extension mismatch asks OK/Cancel: Cancel aborts the import, and OK moves
                    // on to the next warning.
                    if (warninginfo.Warning == PointImportWarnings.ExtensionMismatch)
                    {
                        MessageBoxResultType result = ShowMessageBox(warningMessage, MessageBoxType.OKCancel);
                        if (result == MessageBoxResultType.Cancel)
                            return false;
                    }
                    else
                    {
                        // Other warnings ask Yes/No: Yes leaves the loop and skips any remaining
                        // warnings, so the import succeeds; a Cancel result moves on to the next
                        // warning; any other answer, such as No, fails the command.
                        MessageBoxResultType result = ShowMessageBox(warningMessage, MessageBoxType.YesNo);
                        if (result == MessageBoxResultType.Cancel)
                            continue;
                        if (result == MessageBoxResultType.Yes)
                            break;
                        return false;
                    }
                }
                return true;
            }
            return true;    
        }

        /// <summary>
        /// Returns the command's IsSuccess state as its result.
        /// </summary>
        protected override bool OnFinish()
        {
            if (!IsSuccess)
                return false;

            return true;
        }

        /// <summary>
        /// Cancelling does no cleanup and always returns true.
        /// </summary>
        protected override bool OnCancel()
        {
            return true;
        }
	    #endregion


	    #region Fields

	    private string inputFileName;
	    private StyleGuide inputStyleGuide;
		private bool bIsStakeOutPoints;

        // Output:
        private List<CsvLineEntry> linesRead;

	    #endregion
	}
}

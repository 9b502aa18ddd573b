/*
 * Defines a command that shows a wait message, points the shape database's projection engine at a
 * CSD data file, and reports an error afterwards if that load fails.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Framework.Diagnostics;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

class OpenCsdCommand : AsynchronousCommand
{
    /// <summary>
    /// Cancel is both disabled and hidden, so the load runs to the end once started.
    /// </summary>
    public override bool IsCancelEnabled => false;

    public override bool HideCancelButton => true;


    public OpenCsdCommand( WorkflowPanelTask task ) : base( task )
    {
    }
    protected override bool OnStart( )
    {
        // -----------------------------------------------
        // Show the wait message window to warn the user:
        // -----------------------------------------------
        UpdateWaitMessageBox( SCS900Strings.Msg_OpeningCSDManager );

        return true;
    }

    protected override bool OnExecute( )
    {
        bool success = false;

        string executableFolder = NLHelpers.GetExecutableFolder();


        // The file path is ".dat" added straight onto the executable folder string, with no
        // separator inserted here, and success rests only on what SetToUseCsdFile returns.
        if( SCS900ShapeObjectDB.Instance.GetProjectionEngine().SetToUseCsdFile( executableFolder + ".dat" ) )
        {
            success = true;
        }



        return success;

    }

    protected override bool OnFinish( )
    {
        
        // On failure the error is shown and false is returned.
        if( !IsSuccess )
        {
            ShowErrorMessage( SCS900Strings.Err_FailedLoadingFileFormat(
                NLSmartString.FromFixedText( "" ) ) ); 
            return false;
        }

        return true;
    }

    protected override bool OnCancel( )
    {
        return true;
    }
}

using Newtonsoft.Json;

using Brimeto.Notelib;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.CGALib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Driver.GPS.Enums;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Driver.Instrument.Infinity;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Graphics;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.MSSQL;
using Brimeto.SCS900.Network.MobileHotspot;
using Brimeto.SCS900.Network.License;
using Brimeto.SCS900.Network.SSNet.Client;
using Brimeto.SCS900.Network.Brimeto.Services;
using Brimeto.SCS900.Network.Windows;
using Brimeto.SCS900.SHPLib;
using Brimeto.SCS900.TestApi;
using Brimeto.SCS900.TSPLib;
using Brimeto.SCS900.TSVLib;
using Brimeto.SCS900.TSXLib;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Data.VCLData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Driver.Service.WRO;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    ///  This class is used to handle hold-tap for point and polyline.
    /// </summary>
    public partial class TapHoldHelper
    {
        /// <summary>
        ///  Holds the tapped object and the services a hold-tap menu action needs.
        /// </summary>
        private sealed partial class TapHoldContext
        {
            ///<summary>
            /// Asks for confirmation and deletes the tapped point.
            ///</summary>
            public void ConfirmDeletePoint()
            {
                IGCShapeObject shape = TapTarget as IGCShapeObject;
                if (shape == null)
                {
                    return;
                }

                if (shape is IGCPoint _point)
                {
                    if (UiFactory.ShowMessageBox(SCS900Strings.Warning_DeletePointFormat((NLSmartString.FromFixedText(_point.Name))), MessageBoxType.OkCancelQuestion) == MessageBoxResultType.Ok)
                    {
                        //If point is on line, ask again before deleting it.
                        IGCPolyline line = null;
                        if (SCS900ShapeObjectDB.Instance.IsPointOnLine(_point, ref line))
                        {
                            if (UiFactory.ShowMessageBox(SCS900Strings.Warning_DeletePointOnLineFormat(NLSmartString.FromFixedText(_point.Name)), MessageBoxType.OkCancelQuestion) != MessageBoxResultType.Ok)
                            {
                                return;
                            }
                        }
                        DeletePoint(_point, MapManager);
                    }
                }

                if (FollowAction != null)
                {
                    FollowAction();
                }
            }

            ///<summary>
            /// Asks for confirmation and deletes the tapped polyline,
            /// optionally together with its points.
            ///</summary>
            public void ConfirmDeleteLine()
            {
                IGCShapeObject shape = TapTarget as IGCShapeObject;
                if (shape == null)
                {
                    return;
                }

                if (shape is IGCPolyline _polyline)
                {
                    if (UiFactory.ShowMessageBox(SCS900Strings.Warning_DeleteLineFormat(NLSmartString.FromFixedText((string)_polyline[PolylineAttributes.Description])), MessageBoxType.OkCancelQuestion) == MessageBoxResultType.Ok)
                    {
                        bool deletePoints = UiFactory.ShowMessageBox(SCS900Strings.Warning_DeleteAllPointsOnLine,
                                    MessageBoxType.OkCancelQuestion) == MessageBoxResultType.Ok;

                        DeleteLine(_polyline, deletePoints, null, MapManager);
                    }
                }

                if (FollowAction != null)
                {
                    FollowAction();
                }
            }

            /// <summary>
            /// Invokes the menu option for selecting a feature code of the tapped object.
            /// </summary>
            public void RunSelectFeatureCode()
            {
                SelectFeatureCode(TapTarget as IGCShapeObject, UiFactory, MapManager, ExecuteWorkflow);

                if (FollowAction != null)
                {
                    FollowAction();
                }
            }

            /// <summary>
            /// Edits the data of the tapped object.
            /// </summary>
            public void RunEditObjectData()
            {
                EditObjectData(TapTarget as IGCShapeObject, MapManager, ExecuteWorkflow);

                if (FollowAction != null)
                {
                    FollowAction();
                }
            }

            /// <summary>
            /// Shows the reports of the tapped point.
            /// </summary>
            public void RunShowPointInformation()
            {
                ShowPointInformation(TapTarget as IGCPoint, ExecuteWorkflow);

                if (FollowAction != null)
                {
                    FollowAction();
                }
            }

            /// <summary>
            ///  Takes the user to stakeout of the tapped point, or tells why this is not possible.
            /// </summary>
            public void RunShowStakeoutReport()
            {
                IGCPoint point = TapTarget as IGCPoint;
                if (!ShowStakeoutReport(point, ExecuteWorkflow))
                {
                    UiFactory.ShowMessageBox(NLSmartString.FromFixedText(ExceptionWithCode.Error_CannotStakeoutFromControl(point?.Name)), MessageBoxType.Information);
                }

                if (FollowAction != null)
                {
                    FollowAction();
                }
            }
        }
    }
}

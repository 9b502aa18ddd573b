/*
 * Lets the user edit one selected point's name and its vertical position, either by a new antenna
 * or target height or by a new elevation. OnCreatePanel takes the point name from the workflow
 * arguments, looks the point up, builds a name field and a two-choice radio group, and records the
 * original raw height in m_dOriginalHeight. When the panel is accepted, OnValidateData moves the
 * point's z, saves it and shifts cut/fill and raw height attributes by the same offset. It then
 * renames the point, refusing the accept with a suggested name when the typed one is taken.
 */
using System;
using System.Linq;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.FeatureSet
{
    public class EditPointDataTask : WorkflowPanelTask
    {
        protected IGCEditableTextControl m_PointNameControl;
        protected IGCRadioButtonGroupControl m_OptionControl;
        protected IGCEditableTextControl m_HeightControl;
        protected IGCEditableTextControl m_ElevationControl;
        /// <summary>
        /// Set to true only when the point has total-station or GPS raw data; it decides whether
        /// the height option can be chosen.
        /// </summary>
        protected bool m_bUseAntennaTargetHeight = false;
        protected IGCPoint m_Point;
        /// <summary>
        /// Raw target or antenna height read when the panel is built. It stays MissingDoubleValue
        /// when the point has no raw data and is moved to the applied height after each height
        /// edit.
        /// </summary>
        protected double m_dOriginalHeight = NLConstants.MissingDoubleValue;

        public override Brimeto.Notelib.NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Workflow_EditData;
            }
        }

        public EditPointDataTask(IWorkflowArgs args)
            : base(args)
        {
        }

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            string pointName;
            
            // A missing argument becomes an empty name, and a non-string value becomes null
            // through the as cast.
            object pointTextArg = Args.GetData(SaveObjectWorkflowArgs.SelectedPointName);

            if (pointTextArg != null)
            {
                pointName = pointTextArg as string;
            }
            else
            {
                pointName = "";
            }
            // Because the argument is cleared after it is read, later use of the same args finds
            // no selected name.
            Args.SetData(SaveObjectWorkflowArgs.SelectedPointName, null);

            m_Point = SCS900ShapeObjectDB.Instance.GetPointByName(pointName);
                        
            // When no point matches, creation still reports success but adds no controls.
            if (m_Point == null)
            {
                return true;
            }

            // Create the point name control
            m_PointNameControl = UIFactory.CreateEditableTextControl();
            m_PointNameControl.ValueWidthType = UIControlWidthType.Long;
            m_PointNameControl.ValueText = NLSmartString.FromFixedText(m_Point.Name);
            m_PointNameControl.MaxLength = 15;
            m_PointNameControl.LabelText = SCS900Strings.Lbl_PointName;
            m_PointNameControl.RefreshDisplay();
            panel.AddControl(m_PointNameControl);

            // Lock point name if this is a design point: cannot use stakeout workflow to edit design point names
          
            JOB_POINT_RECORD_TYPE recordType = m_Point[PointAttributes.RecordType] as JOB_POINT_RECORD_TYPE;
            // A point without a RecordType attribute is compared as record type 0.
            jobPointRecType pointRecType = 0;
            if (recordType != null)
            {
                pointRecType = recordType.ePointRecType;
            }
            if (pointRecType == jobPointRecType.jrtPointDesign)
            {
                m_PointNameControl.Enabled = false;
            }
           

            // check to see if this point was computed from the antenna's height. If so, we'll need to 
            // recompute the antenna height and height, if the height of the antenna changes.
            object rawDataObj = m_Point[PointAttributes.TsRawData];
            // Total-station data is checked first, so its target height wins over a GPS antenna
            // height when both exist. With neither, the height option stays unusable.
            if (rawDataObj != null)
            {
                m_bUseAntennaTargetHeight = true;
                JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA)rawDataObj;
                m_dOriginalHeight = rawData.dTargetHeight;
            }
            else
            {
                rawDataObj = m_Point[PointAttributes.GpsRawData];
                if (rawDataObj != null)
                {
                    m_bUseAntennaTargetHeight = true;
                    JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)rawDataObj;
                    m_dOriginalHeight = rawData.dAntennaHeight;
                }
            }

            // Create the option controls
            // Height: where you enter the prism or antenna height
            // Elevation: where you enter the point Z setting
            m_OptionControl = UIFactory.CreateRadioButtonGroupControl();
            m_HeightControl = UIFactory.CreateEditableTextControl(true);
            m_HeightControl.ValueWidthType = UIControlWidthType.Long;
            m_HeightControl.ValueText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Position).ToString(m_dOriginalHeight, true);
            m_OptionControl.AddRadioButton(SCS900Strings.Lbl_AntennaTargetHeight);
            // Index 0 is the height option and index 1 the elevation option, following the order
            // of the AddRadioButton calls; OnValidateData reads SelectedIndex with the same
            // meaning.
            m_OptionControl.AttachControls(0, m_HeightControl);
            m_ElevationControl = UIFactory.CreateEditableTextControl(true);
            m_ElevationControl.ValueWidthType = UIControlWidthType.Long;
            m_ElevationControl.ValueText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Elevation).ToString(m_Point.Location.z, true);
            m_OptionControl.AddRadioButton(SCS900Strings.Lbl_Elevation);
            m_OptionControl.AttachControls(1, m_ElevationControl);
            if (m_bUseAntennaTargetHeight)
            {
                m_OptionControl.SelectedIndex = 0;
            }
            else
            {
                m_OptionControl.SelectedIndex = 1;
            }

            // if the point has no elevation or no antenna/target height, only the elevation option can be used
            if (NLConstants.IsMissingValue(m_Point.Location.z) || !m_bUseAntennaTargetHeight)
            {
                // This also covers a point that has a raw height but no z, and overrides the
                // index-0 choice made just above.
                m_OptionControl.EnableRadioButton(0, false);
                m_OptionControl.SelectedIndex = 1;
            }

            panel.AddControl(m_OptionControl);

            return true;
        }

        protected override void OnDestroyPanel()
        {
            base.OnDestroyPanel();
        }


        /// <summary>
        /// Runs on accept, and returning false with errorMsg refuses the accept. The changes are
        /// written here, not in OnAction. Position and attributes are saved before the rename is
        /// checked, so a refused rename still leaves them applied.
        /// </summary>
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            errorMsg = NLSmartString.Empty;

            // The typed name is checked before anything is written, so an invalid name leaves the
            // point untouched.
            if (!SCS900ShapeObjectDB.Instance.IsValidPointName(m_PointNameControl.ValueText.ToString(), true))
            {
                errorMsg = SCS900ShapeObjectDB.Instance.InvalidNameMsg(SCS900Strings.Substring_Point);
                return false;
            }

            double dZOffset = NLConstants.MissingDoubleValue;
            bool bHeightChanged = false;

            double newHeight, newElevation;
            if (m_OptionControl.SelectedIndex == 0)
            {
                newHeight = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Position).FromString(m_HeightControl.ValueText.ToString());

                if (NLConstants.IsMissingValue(newHeight))
                {
                    errorMsg = SCS900Strings.Err_InvalidNumber;
                    return false;
                }

                // Example: an original height of 1.50 and a new one of 1.80 give a dZOffset of
                // 0.30, so a point at z 100.00 moves to 99.70, because a taller target or antenna
                // puts the measured ground point lower.
                dZOffset = newHeight - m_dOriginalHeight;

                // modify the current height by delta. Recompute the point position.
                m_Point.Location = new NLLocation(m_Point.Location.x, m_Point.Location.y, m_Point.Location.z - dZOffset);
                bHeightChanged = true;
            }
            else
            {
                newElevation = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Elevation).FromString(m_ElevationControl.ValueText.ToString());
                if (NLConstants.IsMissingValue(newElevation))
                {
                    errorMsg = SCS900Strings.Err_InvalidNumber;
                    return false;
                }

                // With no existing z there is no offset, so the attribute updates below are
                // skipped and only the new elevation is stored. Example: going from z 100.00 to
                // 100.25 gives a dZOffset of -0.25.
                if (!NLConstants.IsMissingValue(m_Point.Location.z))
                {
                    dZOffset = m_Point.Location.z - newElevation;
                }

                m_Point.Location = new NLLocation(m_Point.Location.x, m_Point.Location.y, newElevation);
            }

            m_Point.OwnerDocument.SavePoint(m_Point);
            if (!NLConstants.IsMissingValue(dZOffset))
            {
                // Attribute changes are gathered in one map and written together by
                // SetAttributeValues below.
                IShapeAttributeMap attributeMap = SCS900ShapeObjectDB.Instance.CreateAttributeMap(m_Point);

                object cutfillObj = m_Point[PointAttributes.CutFill];
                if (cutfillObj != null)
                {
                    JOB_CUTFILL cutfill = (JOB_CUTFILL)cutfillObj;
                    // Cut/fill shifts by the same offset, so raising the point by 0.25 (offset
                    // -0.25) adds 0.25, and a 0.30 height increase subtracts 0.30.
                    cutfill.dCutFill = cutfill.dCutFill - dZOffset;
                    attributeMap[PointAttributes.CutFill] = cutfill;
                }

                if (bHeightChanged)
                {
                    object rawDataObj = m_Point[PointAttributes.TsRawData];
                    if (rawDataObj != null)
                    {
                        JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA)rawDataObj;
                        // dZOffset plus the original height equals the entered height, for example
                        // 0.30 + 1.50 = 1.80. The GPS value below is set the same way, and both
                        // are updated when both exist.
                        rawData.dTargetHeight = dZOffset + m_dOriginalHeight;
                        attributeMap[PointAttributes.TsRawData] = rawData;
                    }
                    rawDataObj = m_Point[PointAttributes.GpsRawData];
                    if (rawDataObj != null)
                    {
                        JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)rawDataObj;
                        rawData.dAntennaHeight = dZOffset + m_dOriginalHeight;
                        attributeMap[PointAttributes.GpsRawData] = rawData;
                    }
                    // the new height is the point's now: a refused name and a second accept apply nothing more
                    m_dOriginalHeight += dZOffset;
                }

                SCS900ShapeObjectDB.Instance.SetAttributeValues(m_Point, attributeMap);
            }

            // An unchanged name ends validation successfully once the height or elevation edit is
            // applied.
            if (m_PointNameControl.ValueText.Equals(NLSmartString.FromFixedText(m_Point.Name)))
            {
                return true;
            }

            string uniquePointName = m_PointNameControl.ValueText.ToString();
            // When this returns true, the typed name counts as taken. The returned alternative is
            // stored as LastPointName, put in the field and reported, and the accept is refused so
            // the user can accept again with it.
            if (AddPointToDBWorkflow.FindUniqueConcatenatedPointName(ref uniquePointName, "UNREADABLE", ""))
            {
                NLSmartString nextPointName = NLSmartString.FromFixedText(uniquePointName);
                SetParamValue(SaveObjectWorkflowArgs.LastPointName, nextPointName);
                m_PointNameControl.ValueText = nextPointName;
                errorMsg = SCS900Strings.Err_PtNameExistsNextIsFormat(nextPointName);
                return false;
            }

            // The name is checked again after the uniqueness step, before EditPoint renames the
            // point from its old name.
            if (!SCS900ShapeObjectDB.Instance.IsValidPointName(m_PointNameControl.ValueText.ToString(), true))
            {
                errorMsg = SCS900ShapeObjectDB.Instance.InvalidNameMsg(SCS900Strings.Substring_Point);
                return false;
            }

            string oldPointName = m_Point.Name;
            string newPointName = m_PointNameControl.ValueText.ToString();

            SCS900ShapeObjectDB.Instance.EditPoint(m_Point, newPointName, oldPointName);

            // If the point now holds the name stored as LastPointName, that parameter is moved on
            // to the next available name after it.
            if (m_PointNameControl.ValueText.ToString().Equals(SaveObjectWorkflowArgs.LastPointName.StringValue))
            {
                NLSmartString newPointToSave = NLSmartString.FromFixedText(SCS900ShapeObjectDB.Instance.GetNextAvailablePointName(SaveObjectWorkflowArgs.LastPointName.StringValue));
                SetParamValue(SaveObjectWorkflowArgs.LastPointName, newPointToSave);
            }

            return true;
        }

        /// <summary>
        /// All changes are applied during validation, so the action step only reports success.
        /// </summary>
        protected override bool OnAction()
        {
            return true;
        }

        
    }
}

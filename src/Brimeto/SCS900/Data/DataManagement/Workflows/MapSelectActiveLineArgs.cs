/*
 * Holds the typed inputs and result of the map-based active line selection. The caller supplies a
 * polyline to match, and the workflow writes back the chosen alignment. Both values live in the
 * base class's keyed data store.
 */
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Data.DataManagement.Workflows
{
    public class MapSelectActiveLineArgs : BaseWorkflowArgs
    {
        public const string SELECTED_ALIGNMENT = "SelectedAlignment";
        public const string POLYLINE_TO_SELECT = "PolylineToSelect";

        public IGCPolyline PolylineToSelect
        {
            // The "PolylineToSelect" literal must stay equal to POLYLINE_TO_SELECT, and the nameof
            // key must stay equal to SELECTED_ALIGNMENT, or reads and writes will use different
            // keys.
            get => (IGCPolyline)GetData("PolylineToSelect");
            set => SetData("PolylineToSelect", value);
        }

        public IGCAlignment SelectedAlignment
        {
            get => (IGCAlignment)GetData(nameof(SelectedAlignment));
            set => SetData(nameof(SelectedAlignment), value);
        }

        /// <summary>
        /// Registers each key with its expected type before either property is used.
        /// </summary>
        public MapSelectActiveLineArgs()
        {
            AddDataType(nameof(SelectedAlignment), typeof(IGCAlignment));
            AddDataType("PolylineToSelect", typeof(IGCPolyline));
        }
    }
}

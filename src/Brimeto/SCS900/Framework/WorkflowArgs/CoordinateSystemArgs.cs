/*
 * Declares the coordinate system settings as static parameter keys with their starting values. The
 * first set holds the group, zone, datum and geoid names last chosen, plus a flag. A second set
 * repeats the same six entries under Default-prefixed keys. Every name entry is a StringParam that
 * starts empty, and each flag is a BoolParam that starts false.
 */
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// The coordinate system chosen from the database (group, zone, datum, geoid) and whether one is
    /// chosen; the default ones are those a new site starts with.
    /// </summary>
    public class CoordinateSystemArgs : BaseWorkflowArgs
    {
        /// <summary>
        /// Each key is this prefix plus its field's name, so LastGroupName is stored as
        /// "CoordinateSystemArgs.LastGroupName". This keeps it apart from fields with the same name
        /// in other argument classes.
        /// </summary>
        private const string Name = nameof(CoordinateSystemArgs) + ".";

        public static readonly StringParam LastGroupName = new StringParam(Name + nameof(LastGroupName), string.Empty);
        public static readonly StringParam LastZoneName = new StringParam(Name + nameof(LastZoneName), string.Empty);
        public static readonly StringParam LastDatumName = new StringParam(Name + nameof(LastDatumName), string.Empty);
        /// <summary>
        /// The geoid has two separate entries, one for its file name and one for its name.
        /// </summary>
        public static readonly StringParam LastGeoidFileName = new StringParam(Name + nameof(LastGeoidFileName), string.Empty);
        public static readonly StringParam LastGeoidName = new StringParam(Name + nameof(LastGeoidName), string.Empty);
        public static readonly BoolParam HasBeenSelected = new BoolParam(Name + nameof(HasBeenSelected), false);
        /// <summary>
        /// Each Default entry matches the Last entry with the same suffix in type and starting
        /// value, but it is a separate parameter under its own key.
        /// </summary>
        public static readonly StringParam DefaultLastGroupName = new StringParam(Name + nameof(DefaultLastGroupName), string.Empty);
        public static readonly StringParam DefaultLastZoneName = new StringParam(Name + nameof(DefaultLastZoneName), string.Empty);
        public static readonly StringParam DefaultLastDatumName = new StringParam(Name + nameof(DefaultLastDatumName), string.Empty);
        public static readonly StringParam DefaultLastGeoidFileName = new StringParam(Name + nameof(DefaultLastGeoidFileName), string.Empty);
        public static readonly StringParam DefaultLastGeoidName = new StringParam(Name + nameof(DefaultLastGeoidName), string.Empty);
        public static readonly BoolParam DefaultHasBeenSelected = new BoolParam(Name + nameof(DefaultHasBeenSelected), false);
    }
}

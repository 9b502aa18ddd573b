namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>Keys of the workflow data that the selection tasks read and write.</summary>
    public static class DataItemKeys
    {
        /// <summary>The object picked.</summary>
        public const string InternalPoint = "InternalPoint";

        /// <summary>The point filter (the database's point kinds) of the list.</summary>
        public const string JobID = "JobID";

        /// <summary>The name shown as the point list's title.</summary>
        public const string StakePointName = "StakePointName";
    }
}

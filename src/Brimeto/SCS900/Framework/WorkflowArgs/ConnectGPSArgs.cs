using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>The antenna heights last used with the receiver, by way of measuring.</summary>
    public static class ConnectGPSArgs
    {
        private const string Name = nameof(ConnectGPSArgs) + ".";

        public static readonly Param LastAntennaHeight = new Param(Name + nameof(LastAntennaHeight), 2.0);
        public static readonly Param LastWalkingAntennaHeight = new Param(Name + nameof(LastWalkingAntennaHeight), 2.0);
        public static readonly Param LastDrivingAntennaHeight = new Param(Name + nameof(LastDrivingAntennaHeight), 2.0);
        public static readonly Param LastStaticAntennaHeight = new Param(Name + nameof(LastStaticAntennaHeight), -9.99e27);
    }
}

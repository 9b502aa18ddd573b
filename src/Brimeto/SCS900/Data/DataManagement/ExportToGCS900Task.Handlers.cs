using System;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {
        private void HandleOptionChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        private void HandleDeviceOptionChanged(object sender, EventArgs e)
        {
            OnDeviceOptionChanged();
        }

        private void HandleSiteChanged(object sender, EventArgs e)
        {
            OnSiteChanged();
        }

        /// <summary>A design file the copy to the card takes: its surface (see GetTTMFile).</summary>
        private static bool EndsWithSuffixA(string file)
        {
            return file.ToLower().EndsWith(".ttm");
        }

        /// <summary>A road design's file (ProData, see OnValidateData): its surface is not exported.</summary>
        private static bool EndsWithSuffixB(string file)
        {
            return file.ToLower().EndsWith(".tsv");
        }

        /// <summary>A design's map (see GetDXFFile), whose lines go to the card as the design lines.</summary>
        private static bool EndsWithSuffixC(string file)
        {
            return file.ToLower().EndsWith(".dxf");
        }
    }
}

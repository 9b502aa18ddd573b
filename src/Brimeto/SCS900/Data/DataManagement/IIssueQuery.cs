/*
 * Describes an issue search by project, status, severity, tags, a start and end date, creator
 * choice and boundary locations; the status, severity and tag filters each take a sequence of
 * strings.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IIssueQuery
    {
         string ProjectID { get; }
         IEnumerable<string> Status { get; }
         IEnumerable<string> Severity { get; }
         IEnumerable<string> Tags { get; }
         DateTime StartDate { get; }
         DateTime EndDate { get; }
         UserFilters User { get; } // Union { } option not supported by tail
         IEnumerable<ILocation> Boundary {get;}
    }
}

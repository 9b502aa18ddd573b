/*
 * Sorts points by their Description attribute in descending order, ignoring case, by handing y
 * before x to CaseInsensitiveComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
   internal class DescendingPointDescriptionComparer : IComparer<IGCPoint>
   {
      public Int32 Compare(IGCPoint x, IGCPoint y)
      {
         return new CaseInsensitiveComparer().Compare((String)y[PointAttributes.Description], (String)x[PointAttributes.Description]);
      }
   }
}

/*
 * Sorts items in descending order of their ToString() text, ignoring case, by swapping the
 * compared arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimeto.SCS900.Data.DataManagement
{
   internal class DescendingTextComparer<T> : IComparer<T>
   {
      public Int32 Compare(T x, T y)
      {
         return new CaseInsensitiveComparer().Compare(y.ToString(), x.ToString());
      }
   }
}

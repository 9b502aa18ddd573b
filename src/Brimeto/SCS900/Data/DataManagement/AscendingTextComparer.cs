/*
 * Sorts items in ascending order of their ToString() text, ignoring case, using
 * CaseInsensitiveComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimeto.SCS900.Data.DataManagement
{
   internal class AscendingTextComparer<T> : IComparer<T>
   {
      public Int32 Compare(T x, T y)
      {
         return new CaseInsensitiveComparer().Compare(x.ToString(), y.ToString());
      }
   }
}

/*
 * Reads the rest of an enumerator into a new ArrayList and sorts it with the given comparer before
 * returning it.
 */
using System;
using System.Collections;

namespace Brimeto.SCS900.Data.DataManagement
{
   internal class SortedListBuilder
   {
      public static ArrayList BuildSortedList(IEnumerator items, IComparer comparer)
      {
         ArrayList list = new ArrayList();
         while (items.MoveNext())
            list.Add(items.Current);
         list.Sort(comparer);
         return list;
      }
   }
}

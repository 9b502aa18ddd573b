using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// The rows of the point list, as a binding list that sorts by a column (a property of PointItem)
    /// </summary>
    public class PointItemCollection : BindingList<IPointItem>
    {
        private PropertyDescriptor m_sortProperty;
        private ListSortDirection m_sortDirection;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return m_sortProperty != null; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return m_sortDirection; }
        }

        /// <summary>
        /// True if the rows have a column of this name
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return TypeDescriptor.GetProperties(typeof(PointItem)).Find(propertyName, false) != null;
        }

        /// <summary>
        /// Sort the rows by the named column
        /// </summary>
        public void SetSort(string propertyName, ListSortDirection direction)
        {
            ApplySortCore(TypeDescriptor.GetProperties(typeof(PointItem)).Find(propertyName, false), direction);
        }

        /// <summary>
        /// The column and direction the rows are sorted by; no column if they are not sorted
        /// </summary>
        public void GetCurrentSortColumnAndDirection(out PropertyDescriptor propertyDescriptor, out ListSortDirection direction)
        {
            propertyDescriptor = m_sortProperty;
            direction = m_sortDirection;
        }

        /// <summary>
        /// Keep the rows in the order they were added to from now on
        /// </summary>
        public void RemoveSorting()
        {
            RemoveSortCore();
        }

        /// <summary>
        /// Sort again after rows were added or removed
        /// </summary>
        public void Resort()
        {
            if (m_sortProperty != null)
            {
                ApplySortCore(m_sortProperty, m_sortDirection);
            }
        }

        /// <summary>
        /// Sort again and tell the bound views that the rows changed
        /// </summary>
        public void ListChangedExternally()
        {
            Resort();
            ResetBindings();
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            m_sortProperty = prop;
            m_sortDirection = direction;

            //Names and codes are compared without case, as the point lists do
            IComparer<object> comparer = Comparer<object>.Create(new CaseInsensitiveComparer().Compare);
            IPointItem[] sorted = (direction == ListSortDirection.Ascending)
                ? this.OrderBy(item => prop.GetValue(item), comparer).ToArray()
                : this.OrderByDescending(item => prop.GetValue(item), comparer).ToArray();

            bool raiseEvents = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            for (int i = 0; i < sorted.Length; i++)
            {
                Items[i] = sorted[i];
            }
            RaiseListChangedEvents = raiseEvents;
            ResetBindings();
        }

        protected override void RemoveSortCore()
        {
            m_sortProperty = null;
        }
    }
}

/*
 * Holds one inspection criterion as a plain mutable record: a Guid, a question as an
 * NLSmartString, three strings for a property type, property and property value, and a double
 * tolerance, each read and written through its own property with no validation.
 */
using System;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900InspectionCriteria
    {
        private Guid m_criteriaGuid;
        private NLSmartString m_criteriaQuestion;
        private string m_propertyType;
        private string m_property;
        private string m_propertyValue;
        private double m_tolerance;

        /// <summary>
        /// Sets nothing, so a new instance has Guid.Empty, null question and strings, and a
        /// tolerance of 0 until the caller fills them in.
        /// </summary>
        public SCS900InspectionCriteria()
        {

        }

        public Guid CriteriaGuid
        {
            get { return m_criteriaGuid; }
            set { m_criteriaGuid = value; }
        }
        public NLSmartString CriteriaQuestion
        {
            get { return m_criteriaQuestion; }
            set { m_criteriaQuestion = value; }
        }
        public string PropertyType
        {
            get { return m_propertyType; }
            set { m_propertyType = value; }
        }
        public string Property
        {
            get { return m_property; }
            set { m_property = value; }
        }
        public string PropertyValue
        {
            get { return m_propertyValue; }
            set { m_propertyValue = value; }
        }
        public double Tolerance
        {
            get { return m_tolerance; }
            set { m_tolerance = value; }
        }
    }
}

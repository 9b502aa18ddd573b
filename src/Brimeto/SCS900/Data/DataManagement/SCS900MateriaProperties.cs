/*
 * Holds one set of material attributes as a plain mutable record of five strings and six doubles.
 * Each property reads or writes its backing field directly, with no validation, conversion or
 * change notification, so any consistency between values is left to callers.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900MateriaProperties
    {
        private string m_name;
        private string m_userCategory;
        private string m_networkType;
        private string m_class;
        /// <summary>
        /// Color is kept as free text; no format is checked here.
        /// </summary>
        private string m_color;
        private double m_cost;
        private double m_diameter;
        private double m_diameterBell;
        private double m_thickness;
        private double m_unitLength;
        private double m_weightPerUnit;

        /// <summary>
        /// Leaves every field at its default: the five strings start as null and the six doubles as
        /// 0.
        /// </summary>
        public SCS900MateriaProperties()
        {
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string UserCategory
        {
            get { return m_userCategory; }
            set { m_userCategory = value; }
        }
        public string NetworkType
        {
            get { return m_networkType; }
            set { m_networkType = value; }
        }
        public string Class
        {
            get { return m_class; }
            set { m_class = value; }
        }
        public string Color
        {
            get { return m_color; }
            set { m_color = value; }
        }
        /// <summary>
        /// Cost and the measurements after it are raw doubles with no unit or range set by this
        /// class, so negative values, NaN or infinities are stored as given.
        /// </summary>
        public double Cost
        {
            get { return m_cost; }
            set { m_cost = value; }
        }
        public double Diameter
        {
            get { return m_diameter; }
            set { m_diameter = value; }
        }
        public double DiameterBell
        {
            get { return m_diameterBell; }
            set { m_diameterBell = value; }
        }
        public double Thickness
        {
            get { return m_thickness; }
            set { m_thickness = value; }
        }
        public double UnitLength
        {
            get { return m_unitLength; }
            set { m_unitLength = value; }
        }
        public double WeightPerUnit
        {
            get { return m_weightPerUnit; }
            set { m_weightPerUnit = value; }
        }
    }
}

/*
 * Stores a pair of doubles, Level and Slope, given together to the constructor or set one at a
 * time. Neither is validated, and the parameterless constructor leaves both at 0.0.
 */
namespace cyviRix.Prm.AddIns
{
    public class LeadClass
    {
        private double m_Level;
        private double m_Slope;
        #region Constructors (2) 

        public LeadClass() { }
        public LeadClass(double level, double slope) 
        {
            m_Level = level;
            m_Slope = slope;
        }
        #endregion

        #region Properties (2) 

        public double Level
        {
            get { return this.m_Level; }
            set { this.m_Level = value; }
        }


        public double Slope
        {
            get { return this.m_Slope; }
            set { this.m_Slope = value; }
        }

        #endregion
    }
}

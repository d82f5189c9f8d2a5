/*
 * Stores a Load and a Level as doubles. MaxWLClass creates one with both values at 0 as its
 * default, and either value can be changed later through the setters.
 */
namespace cyviRix.Prm.AddIns
{
    public class WLClass
    {
        private double m_Load;
        private double m_Level;
        #region Constructors (2) 

        public WLClass() { }
        public WLClass(double load, double level) 
        {
            m_Load = load;
            m_Level = level;
        }
        #endregion Constructors

        #region Properties (2) 

        public double Level
        {
            get { return this.m_Level; }
            set { this.m_Level = value; }
        }


        public double Load
        {
            get { return this.m_Load; }
            set { this.m_Load = value; }
        }

        #endregion Properties
    }
}

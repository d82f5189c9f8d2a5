/*
 * Stores two int values, Systolic and Diastolic, set together through the constructor or
 * separately through the properties. The parameterless constructor leaves both at 0, and no check
 * relates one value to the other.
 */
namespace cyviRix.Prm.AddIns
{
    public class BPClass
    {
        private int m_Systolic;
        private int m_Diastolic;
        #region Constructors (2) 

        public BPClass() { }
        public BPClass(int systolic, int diastolic)
        {
            m_Systolic = systolic;
            m_Diastolic = diastolic;
        }
        #endregion

        #region Properties (2) 

        public int Diastolic
        {
            get { return this.m_Diastolic; }
            set { this.m_Diastolic = value; }
        }


        public int Systolic
        {
            get { return this.m_Systolic; }
            set { this.m_Systolic = value; }
        }

        #endregion
    }
}

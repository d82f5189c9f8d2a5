/*
 * Holds records that pair a measured value with when it was taken. Each class stores an int Time,
 * an int RelTime and a PhaseType from CcProtocol, alongside either an int Rate with a
 * TargetPercent, a BPClass, a WLClass, or a Level with a Lead name. The classes hold data only:
 * nothing here picks the highest value or fills these records. The BPClass and WLClass members are
 * held by reference, so one shared object changes in every record that holds it.
 */
using CcProtocol;

namespace cyviRix.Prm.AddIns
{
    public class MaxHRClass
    {
        private int m_Time;
        private int m_RelTime;
        private PhaseType m_Phase;
        private int m_Rate;
        private double m_TargetPercent;
        #region Constructors (2) 

        public MaxHRClass() { }
        /// <summary>
        /// targetpercent arrives as an int and is widened into the double field. The constructor
        /// can therefore only set whole numbers, while the TargetPercent setter also accepts
        /// fractions such as 85.5.
        /// </summary>
        public MaxHRClass(int time, int reltime, PhaseType phase, int rate, int targetpercent)
        {
            m_Time = time;
            m_RelTime = reltime;
            m_Phase = phase;
            m_Rate = rate;
            m_TargetPercent = targetpercent;
        }
        #endregion

        #region Properties (5) 

        public double TargetPercent
        {
            get { return this.m_TargetPercent; }
            set { this.m_TargetPercent = value; }
        }


        public int Rate
        {
            get { return this.m_Rate; }
            set { this.m_Rate = value; }
        }


        public PhaseType Phase
        {
            get { return this.m_Phase; }
            set { this.m_Phase = value; }
        }


        public int RelTime
        {
            get { return this.m_RelTime; }
            set { this.m_RelTime = value; }
        }


        public int Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }
        #endregion 
    }

    public class MaxBPClass
    {
        private int m_Time;
        private int m_RelTime;
        private PhaseType m_Phase;
        /// <summary>
        /// Starts as a BPClass of 0 and 0 so that BP is non-null on a default instance. The full
        /// constructor replaces it with the caller's object, storing the reference rather than a
        /// copy.
        /// </summary>
        private BPClass m_BP = new BPClass(0,0);
        #region Constructors (2) 

        public MaxBPClass() { }
        public MaxBPClass(int time, int reltime, PhaseType phase, BPClass bp)
        {
            m_Time = time;
            m_RelTime = reltime;
            m_Phase = phase;
            m_BP = bp;
        }
        #endregion

        #region Properties (4) 

        /// <summary>
        /// Setting BP swaps in a different object. Changing Systolic through the returned BPClass
        /// instead alters the object shared by this record and any other holder.
        /// </summary>
        public BPClass BP
        {
            get { return this.m_BP; }
            set { this.m_BP = value; }
        }


        public PhaseType Phase
        {
            get { return this.m_Phase; }
            set { this.m_Phase = value; }
        }


        public int RelTime
        {
            get { return this.m_RelTime; }
            set { this.m_RelTime = value; }
        }


        public int Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }

        #endregion
    }

    public class MaxWLClass
    {
        private int m_Time;
        private int m_RelTime;
        private PhaseType m_Phase;
        /// <summary>
        /// Same default as m_BP in MaxBPClass: a zero WLClass until the constructor or the setter
        /// replaces it with a caller-owned object.
        /// </summary>
        private WLClass m_WL = new WLClass(0, 0);
        #region Constructors (2) 

        public MaxWLClass() { }
        public MaxWLClass(int time, int reltime, PhaseType phase, WLClass wl)
        {
            m_Time = time;
            m_RelTime = reltime;
            m_Phase = phase;
            m_WL = wl;
        }
        #endregion

        #region Properties (4) 

        public WLClass WL
        {
            get { return this.m_WL; }
            set { this.m_WL = value; }
        }


        public PhaseType Phase
        {
            get { return this.m_Phase; }
            set { this.m_Phase = value; }
        }


        public int RelTime
        {
            get { return this.m_RelTime; }
            set { this.m_RelTime = value; }
        }


        public int Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }

        #endregion
    }

    public class HighestSTEventClass
    {
        private int m_Time;
        private int m_RelTime;
        private PhaseType m_Phase;
        private double m_Level;
        /// <summary>
        /// Starts as an empty string, and the parameterless constructor keeps it that way, so a
        /// default instance has a non-null Lead. The full constructor stores whatever string it is
        /// given.
        /// </summary>
        private string m_Lead = "";
        public HighestSTEventClass()
        {
        }
        #region Constructors (1) 

        public HighestSTEventClass(int time, int reltime, PhaseType phase, double level, string lead) 
        {
            m_Time = time;
            m_RelTime = reltime;
            m_Phase = phase;
            m_Level = level;
            m_Lead = lead;
        }
        #endregion

        #region Properties (5) 

        public double Level
        {
            get { return this.m_Level; }
            set { this.m_Level = value; }
        }


        public string Lead
        {
            get { return this.m_Lead; }
            set { this.m_Lead = value; }
        }


        public PhaseType Phase
        {
            get { return this.m_Phase; }
            set { this.m_Phase = value; }
        }


        public int RelTime
        {
            get { return this.m_RelTime; }
            set { this.m_RelTime = value; }
        }


        public int Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }

        #endregion
    }
}

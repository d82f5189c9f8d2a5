/*
 * Holds an ECG measurement summary as whole-number properties. The constructor taking an ECGClass
 * stores it and copies its heart rate, its P, PQ, QRS, QT, QTc and QTd durations and its P, QRS
 * and T axes into fields. QTc and QTd are computed with the method, lead count and reference point
 * read from RegSettingClass. Durations pass through Scale divided by 1000 and axes pass unchanged,
 * with -999 kept as the marker for an absent value. The parameterless constructor lets
 * XmlSerializer build instances, whose fields then come only from the property setters.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using CcEcg;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.AddIns
{
    public class RECGTestClass
    {
        private Control parent;
        private Patient patient;
        private Visit visit;
        private const int NULLVAL = -999;

        public RECGTestClass()
        {
        }

        public RECGTestClass(ECGClass t)
        {
            m_T = t;
            LoadValues();
        }

        private void LoadValues()
        {
            // With a null ECG object nothing is read, and every field keeps its zero-valued
            // default.
            if (m_T != null)
            {
                // Settings are read first because the QTc and QTd durations below take them as
                // arguments. Each read goes to the INI file and the registry, and can throw if a
                // value is missing or unparsable.
                m_QTcMethod = RegSettingClass.QTcMethod;
                m_QTdLeads = RegSettingClass.QTdLeadCount;
                m_QTdReferencePoint = RegSettingClass.QTdReferencePoint;

                m_HR = m_T.HeartRate;

                m_P = Scale(m_T.PDuration(), 1000, NULLVAL);
                m_PQ = Scale(m_T.PQDuration(), 1000, NULLVAL);
                m_QRS = Scale(m_T.QRSDuration(), 1000, NULLVAL);
                m_QT = Scale(m_T.QTDuration(), 1000, NULLVAL);
                m_QTc = Scale(m_T.QTcDuration(m_QTcMethod), 1000, NULLVAL);
                m_QTd = Scale(m_T.QTdDuration(m_QTdLeads, m_QTdReferencePoint), 1000, NULLVAL);

                m_PAxis = Scale(m_T.P.Axis, 1, NULLVAL);
                m_QRSAxis = Scale(m_T.QRS.Axis, 1, NULLVAL);
                m_TAxis = Scale(m_T.T.Axis, 1, NULLVAL);
            }
        }

        /// <summary>
        /// Integer division truncates toward zero: 1234 with factor 1000 gives 1, and -1500 gives
        /// -1. A value equal to nullval is returned as is, so -999 stays -999 instead of becoming
        /// 0.
        /// </summary>
        private int Scale(int val, int factor, int nullval)
        {
            int ret = nullval;

            if (val != nullval)
            {
                ret = val / factor;
            }

            return ret;
        }

        private CcEcg.ECGClass m_T;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            m_T = null;
        }
        public IWin32Window Parent
        {
            set
            {
                // Throws InvalidCastException unless the window is a Control.
                parent = (Control)value;
            }
        }

        public Patient Patient
        {
            get
            {
                return patient;
            }
            set
            {
                patient = value;
            }
        }
        public Visit Visit
        {
            set
            {
                visit = value;
            }
        }

        /// <summary>
        /// These three serialize as XML attributes, while the other public read-write properties
        /// serialize as elements.
        /// </summary>
        [XmlAttribute]
        public QTcMethod QTcMethod
        {
            get { return m_QTcMethod; }
            set { m_QTcMethod = value; }
        }

        [XmlAttribute]
        public int QTdLeads
        {
            get { return m_QTdLeads; }
            set { m_QTdLeads = value; }
        }

        [XmlAttribute]
        public QTdReferencePoint QTdReferencePoint
        {
            get { return m_QTdReferencePoint; }
            set { m_QTdReferencePoint = value; }
        }

        public int HR
        {
            get { return m_HR; }
            set { m_HR = value; }
        }

        public int P
        {
            get { return m_P; }
            set { m_P = value; }
        }

        public int PQ
        {
            get { return m_PQ; }
            set { m_PQ = value; }
        }

        public int QRS
        {
            get { return m_QRS; }
            set { m_QRS = value; }
        }

        public int QT
        {
            get { return m_QT; }
            set { m_QT = value; }
        }

        public int QTc
        {
            get { return m_QTc; }
            set { m_QTc = value; }
        }

        public int QTd
        {
            get { return m_QTd; }
            set { m_QTd = value; }
        }

        public int PAxis
        {
            get { return m_PAxis; }
            set { m_PAxis = value; }
        }

        public int QRSAxis
        {
            get { return m_QRSAxis; }
            set { m_QRSAxis = value; }
        }

        public int TAxis
        {
            get { return m_TAxis; }
            set { m_TAxis = value; }
        }

        private int m_HR;
        private int m_P;
        private int m_PQ;
        private int m_QRS;
        private int m_QT;
        private int m_QTc;
        private int m_QTd;
        private int m_PAxis;
        private int m_QRSAxis;
        private int m_TAxis;
        private QTcMethod m_QTcMethod;
        private int m_QTdLeads;
        private QTdReferencePoint m_QTdReferencePoint;
    }
}

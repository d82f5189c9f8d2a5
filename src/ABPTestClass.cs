/*
 * Copies the device name, protocol name, measurements and events out of a CcAbp.ABPClass object
 * into plain objects of this namespace. The constructor that takes that object calls LoadValues
 * once. LoadValues fills typed CollectionBase lists with one ABPMeasurement or ABPEvent per source
 * item, in the source's enumeration order. The parameterless constructor loads nothing, so
 * Measurements and Events stay null until assigned, while Device and Protocol start as empty
 * strings. After loading, every value is held in this class's own fields with public setters, and
 * the source object is not read again.
 */
using System;
using CcAbp;

namespace cyviRix.Prm.AddIns
{
	public class ABPTestClass
	{
		/// <summary>
		/// Source object; LoadValues reads it only when it is non-null.
		/// </summary>
		private CcAbp.ABPClass m_T;
		private string m_Device = "";
		private string m_Protocol = "";
		private ABPMeasurements m_Measurements;
		private ABPEvents m_Events;


		public ABPTestClass()
		{
		}

		/// <summary>
		/// Loading happens here. Passing null gives the same state as the parameterless
		/// constructor, with null collections.
		/// </summary>
		public ABPTestClass(CcAbp.ABPClass t)
		{
            m_T = t;
            LoadValues();
		}


		public string Device
		{
			get
			{
                return m_Device;
			}
			set
			{
                m_Device = value;
			}
		}
		public string Protocol
		{
			get
			{
                return m_Protocol;
			}
			set
			{
               m_Protocol = value;
			}
		}

        
		public ABPMeasurements Measurements
		{
			get
			{
				return m_Measurements;
			}
			set
			{
				m_Measurements = value;
			}
		}
		public ABPEvents Events
		{
			get
			{
				return m_Events;
			}
			set
			{
				m_Events = value;
			}
		}

		private void LoadValues()
		{
            if (m_T != null)
			{
                // When the source has no device, m_Device keeps its empty-string default.
                // Otherwise the device must implement CcAbp.IABPDevice, or the cast throws
                // InvalidCastException.
                if (m_T.Device != null)
				{
                    m_Device = ((CcAbp.IABPDevice)m_T.Device).DeviceName;
				}
                m_Protocol = m_T.ProtocolName;
                // Both collections are created before the loops, so they exist, possibly empty,
                // whenever the source object is non-null.
                m_Measurements = new ABPMeasurements();
                m_Events = new ABPEvents();
                foreach (CcAbp.ABPMeasurementClass m in m_T.Measurements)
				{
                    // Systolic and diastolic are paired into one BPClass. If the source RPP is
                    // fractional, the explicit long conversion truncates toward zero, so 9876.9
                    // becomes 9876.
                    ABPMeasurement measurement = new ABPMeasurement(m.DateTime, new BPClass(m.Systolic, m.Diastolic), 
                        m.MAP, m.HeartRate, m.PulsePressure, (long)m.RPP, m.Comment, m.Awake, m.IsManual);
                    m_Measurements.Add(measurement);
				}

                foreach (CcAbp.ABPEventClass e in m_T.Events)
				{
                    ABPEvent ev = new ABPEvent(e.DateTime, e.Code, e.EventType, e.Comment);
                    m_Events.Add(ev);
				}
                

			}
		}

	}


    /// <summary>
    /// Typed list over CollectionBase, so callers get ABPMeasurement back without casting.
    /// </summary>
    public class ABPMeasurements : System.Collections.CollectionBase
    {
        public ABPMeasurement this[int index]
        {
            get { return ((ABPMeasurement)List[index]); }
            set { List[index] = value; }
        }
        /// <summary>
        /// Returns the zero-based position of the added item, so the first Add returns 0.
        /// </summary>
        public int Add(ABPMeasurement value)
        {
            return (List.Add(value));
        }
    }

	public class ABPMeasurement
	{
		public ABPMeasurement()
		{
		}
        public ABPMeasurement(DateTime measdatetime, BPClass bp, int map, int hr, int pp, long rpp, string comment, bool awake, bool manual)
		{
            m_MeasDateTime = measdatetime;
            m_BP = bp;
            m_MAP = map;
            m_HR = hr;
            m_PP = pp;
            m_RPP = rpp;
            m_Comment = comment;
            m_Awake = awake;
            m_Manual = manual;
		}

		private DateTime m_MeasDateTime;
		public DateTime MeasDateTime
		{
			get
			{
                return m_MeasDateTime;
			}
			set
			{
                m_MeasDateTime = value;
			}
		}

		/// <summary>
		/// Starts as a zero pair, so BP is non-null on an instance built with the parameterless
		/// constructor.
		/// </summary>
		private BPClass m_BP = new BPClass(0,0);
		public BPClass BP
		{
			get
			{
                return m_BP;
			}
			set
			{
                m_BP = value;
			}
		}

		private int m_MAP = 0;
		public int MAP
		{
			get
			{
                return m_MAP;
			}
			set
			{
                m_MAP = value;
			}
		}

		private int m_HR = 0;
		public int HR
		{
			get
			{
                return m_HR;
			}
			set
			{
                m_HR = value;
			}
		}

		private int m_PP = 0;
		public int PP
		{
			get
			{
                return m_PP;
			}
			set
			{
                m_PP = value;
			}
		}

		private long m_RPP = 0;
		public long RPP
		{
			get
			{
                return m_RPP;
			}
			set
			{
                m_RPP = value;
			}
		}

		private string m_Comment = "";
		public string Comment
		{
			get
			{
                return m_Comment;
			}
			set
			{
                m_Comment = value;
			}
		}

		private bool m_Awake = false;
		public bool Awake
		{
			get
			{
                return m_Awake;
			}
			set
			{
                m_Awake = value;
			}
		}

		private bool m_Manual = false;
		public bool Manual
		{
			get
			{
                return m_Manual;
			}
			set
			{
                m_Manual = value;
			}
		}
	}


	/// <summary>
	/// Typed list of ABPEvent with the same indexer and Add behaviour as ABPMeasurements.
	/// </summary>
	public class ABPEvents : System.Collections.CollectionBase
	{
        public ABPEvent this[int index]
        {
            get { return ((ABPEvent)List[index]); }
            set { List[index] = value; }
        }
        public int Add(ABPEvent value)
        {
            return (List.Add(value));
        }
	}


	public class ABPEvent
	{
		public ABPEvent()
		{
		}
		/// <summary>
		/// Keeps the CcAbp code and event-type values as they are, so callers still need the CcAbp
		/// types to read them.
		/// </summary>
		public ABPEvent(DateTime eventdatetime, CcAbp.AbpMeasurementCode measurementcode, CcAbp.AbpEventType eventtype, string comment)
		{
			m_EventDateTime = eventdatetime;
			m_MeasurementCode = measurementcode;
			m_EventType = eventtype;
			m_Comment = comment;
		}
		private DateTime m_EventDateTime;
		public DateTime EventDateTime
		{
			get
			{
				return m_EventDateTime;
			}
			set
			{
				m_EventDateTime = value;
			}
		}

		private CcAbp.AbpMeasurementCode m_MeasurementCode;
		public CcAbp.AbpMeasurementCode MeasurementCode
		{
			get
			{
				return m_MeasurementCode;
			}
			set
			{
				m_MeasurementCode = value;
			}
		}

		private CcAbp.AbpEventType m_EventType;
		public CcAbp.AbpEventType EventType
		{
			get
			{
				return m_EventType;
			}
			set
			{
				m_EventType = value;
			}
		}

		private string m_Comment = "";
		public string Comment
		{
			get
			{
				return m_Comment;
			}
			set
			{
				m_Comment = value;
			}
		}

	}
}

/*
 * Builds plain, serializable result objects from one SpiroRevisited.SpiroClass test object: a
 * PredictionClass of predicted values, an EffortsClass list of Effort entries that each carry an
 * FVCClass, SVCClass or MVVClass, and a FinalResultsClass. All of this happens once, in the
 * SPROTestClass constructor that takes the source object. That constructor runs LoadValues, which
 * reads unit and calculation choices from RegSettingClass. LoadValues then passes every parameter
 * through Scale, which converts flow values to L/min when chosen and rounds to one decimal while
 * leaving the -999999 marker unchanged. The public parameterless constructors and the XmlAttribute
 * markers let XmlSerializer write these objects out and rebuild them.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using cyviRix.Prm.BusinessObject;
using SpiroRevisited;	// for EC
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data.SQL;
namespace cyviRix.Prm.AddIns
{
	/// <summary>
	/// Holds the source test object and the converted results built from it. Prediction and
	/// FinalResults stay null unless the constructor that takes a SpiroClass is used or the
	/// properties are set directly.
	/// </summary>
	public class SPROTestClass
	{
		/// <summary>
		/// LoadValues turns this into the bool passed to GetFinalResult: BestComposite passes true
		/// and BestEffort passes false.
		/// </summary>
		public enum eFinalResultsCalc
		{									// From Unit's perspective
			BestEffort,						// do not calculate
			BestComposite,					// Best Composite
		}

		/// <summary>
		/// LoadValues sets m_FlowFactor from this: Lm gives 60, and any other value gives 1.
		/// </summary>
		public enum eFlowUnit
		{									// From Unit's perspective
			Ls,								// do not convert
			Lm,								// convert to L/min
		}

		public enum ePressureUnit
		{									// From Unit's perspective
			mBar,							// do not convert
			mmHg,							// convert to mmHg
		}

		public enum eTemperatureUnit
		{									// From Unit's perspective
			C,								// do not convert
			F,								// convert to degrees F
		}		
		public enum eVCParameter
		{
			FVC = 0,
			FIVC = 24,
			Max = 100,
		}
		/// <summary>
		/// Set through the write-only Parent property, which casts the value to a Control.
		/// </summary>
		Control parent;
		Patient patient;
		Visit visit;

		/// <summary>
		/// Multiplier that Scale applies to flow parameters only; volumes, percentages and times
		/// always use 1. It is 1 until LoadValues runs and 60 when the flow unit is Lm, so 2.5 L/s
		/// becomes 150.0 L/min.
		/// </summary>
		private double m_FlowFactor = 1;
		/// <summary>
		/// Marker that Scale returns unchanged instead of multiplying and rounding, so a value
		/// missing before the unit change stays recognisable after it.
		/// </summary>
		private const double NULLVAL = -999999;


		/// <summary>
		/// Created here so Efforts is an empty list rather than null when the parameterless
		/// constructor is used; LoadValues only appends to it.
		/// </summary>
		private EffortsClass m_Efforts = new EffortsClass();


		/// <summary>
		/// Source object that LoadValues reads; Dispose sets it to null, but the objects already
		/// built from it stay in place.
		/// </summary>
		private SpiroRevisited.SpiroClass m_T;
		eFlowUnit m_FlowUnit;
		ePressureUnit m_PressureUnit;
		eFinalResultsCalc m_FinalResultsCalc;
		eVCParameter m_VCParameter;

		/// <summary>
		/// These two stay null until LoadValues builds them.
		/// </summary>
		PredictionClass m_Prediction; 
		FinalResultsClass m_FinalResults;

		/// <summary>
		/// Parameterless constructor that XmlSerializer needs to create the object. It loads
		/// nothing, so the enum fields hold their first members (Ls, mBar, BestEffort, FVC) and
		/// m_FlowFactor stays 1.
		/// </summary>
		public SPROTestClass ()
		{			
		}

		/// <summary>
		/// Stores the source and converts everything at once. Because LoadValues returns early on a
		/// null argument, passing null gives the same empty state as the parameterless constructor.
		/// </summary>
		public SPROTestClass (SpiroRevisited.SpiroClass t)
		{			
			m_T = t;
			LoadValues();
		}
		/// <summary>
		/// Only clears the reference to the source object. Prediction, Efforts and FinalResults
		/// stay readable afterwards.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The disposing flag is ignored; both paths only set m_T to null.
		/// </summary>
		public void Dispose(bool disposing)
		{
			// release all references
			m_T = null;            
		}

		/// <summary>
		/// Write-only, so XmlSerializer skips it. Assigning a window that is not a Control throws
		/// InvalidCastException.
		/// </summary>
		public System.Windows.Forms.IWin32Window Parent
		{
			set {	parent = (Control)value;	}
		}

		public cyviRix.Prm.BusinessObject.Patient Patient
		{
			get { return patient;}
			set { patient = value;}
		}

		/// <summary>
		/// Write-only, so the visit is held for this object but XmlSerializer does not write it
		/// out.
		/// </summary>
		public cyviRix.Prm.BusinessObject.Visit Visit
		{
			set { visit = value;}
		}


		/// <summary>
		/// Written as XML attributes rather than elements. The setters only store the value; they
		/// do not recompute m_FlowFactor or any values already loaded.
		/// </summary>
		[XmlAttribute()]
		public eFlowUnit FlowUnit
		{
			get	{	return m_FlowUnit;	}
			set	{	m_FlowUnit = value;}
		}

		[XmlAttribute()]
		public ePressureUnit PressureUnit
		{
			get	{	return m_PressureUnit;	}
			set	{	m_PressureUnit = value;}
		}

		[XmlAttribute()]
		public eFinalResultsCalc FinalResultsCalc
		{
			get {	return m_FinalResultsCalc;}
			set {	m_FinalResultsCalc = value;}
		}

		[XmlAttribute()]
		public eVCParameter VCParameter
		{
			get {	return m_VCParameter;}
			set {	m_VCParameter = value;}
		}
		public PredictionClass Prediction 
		{
			get { return m_Prediction;}
			set { m_Prediction = value;}
		}
		public EffortsClass Efforts 
		{
			get { return m_Efforts;}
			set { m_Efforts = value;}
		}
		public FinalResultsClass FinalResults 
		{
			get { return m_FinalResults;}
			set { m_FinalResults = value;}
		}

		/// <summary>
		/// Fills Prediction, Efforts and FinalResults from m_T in a fixed order. The unit settings
		/// are read first because m_FlowFactor must be set before any flow value is scaled. Each
		/// value comes from the source through Scale, using m_FlowFactor for flow parameters (PEF,
		/// FEF, MEF, PIF, FIF) and 1 for the rest.
		/// </summary>
		private void LoadValues()
		{			
			if (m_T == null)
			{				
				return;
			}

			m_FlowUnit		= RegSettingClass.FlowUnit;
			// Lm makes every flow parameter below 60 times larger; any other unit leaves them
			// unchanged.
			m_FlowFactor	= m_FlowUnit == SPROTestClass.eFlowUnit.Lm ? 60 : 1;
			m_PressureUnit		= RegSettingClass.PressureUnit;
			m_FinalResultsCalc	= RegSettingClass.FinalResultsCalc;
			m_VCParameter		= RegSettingClass.VCParameter;

			//prediction 
			m_Prediction = new PredictionClass (	
				m_T.PredictedValues.PredictionName,
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FVC),1,NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEV1),1,NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEV1p),1, 1),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEV_05),1, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEV_05p),1, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.PEF),m_FlowFactor, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEF_25),m_FlowFactor, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEF_50),m_FlowFactor, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEF_75),m_FlowFactor, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FEF_2575),m_FlowFactor, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FIVC),1, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FIV1),1, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.FIV05),1, NULLVAL),
				Scale(m_T.PredictedValues.GetParameter(SpiroRevisited.ParameterType.PIF),m_FlowFactor, NULLVAL));

			//Efforts
			m_T.Efforts.ReversSort();	// Revised 17feb05
			// Efforts are visited in the order left by ReversSort, so m_Efforts keeps that order.
			// Each one is appended, so running this again would add the efforts a second time.
			foreach(SpiroRevisited.Effort e in m_T.Efforts)
			{
				// Create .NET wrapper
				SpiroRevisited.EffortClass ec = (SpiroRevisited.EffortClass)
					Marshal.CreateWrapperOfType(e, typeof(SpiroRevisited.EffortClass));
	
				// Index and StageType are copied straight from the source effort. Only the
				// parameter object that matches the effort type is created; the other two stay
				// null.
				Effort newEffort = new Effort();
				newEffort.Index = e.EffIndex ;
				newEffort.StageType = e.Stage; 
				// An effort type other than FVC, SVC or MVV still gets added, with an empty Type
				// string and all three parameter objects left null.
				switch ( e.EffortType )
				{
					case SpiroRevisited.EffortType.FVC:
						newEffort.Type = "FVC";
						// The arguments go to FVCClass by position, so their order must match its
						// constructor's parameter list.
						newEffort.FVC = new FVCClass(
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FVC),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV1),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV1p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV_05),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV_075),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV2),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV3),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV6),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV_05p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV_075p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV_1075),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEV_1075p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEVa),1,NULLVAL),

							Scale(e.GetParameter(SpiroRevisited.ParameterType.PEF),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_25),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_50),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_75),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.MEF25),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.MEF50),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.MEF75),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_2575),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_1575),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_0212),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEVap),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIVC),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIV1),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIV1p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIV05),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.PIF),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIF_25),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIF_50),m_FlowFactor,NULLVAL)
							);
					break;
					case SpiroRevisited.EffortType.SVC:
						newEffort.Type = "SVC";
						// Values are passed by position, so their order must match the SVCClass
						// constructor. FIF_75 is the only flow-scaled value here.
						newEffort.SVC = new SVCClass(
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIF_75),m_FlowFactor,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIV_05),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FIV_05p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_25p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_50p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_75p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FEF_2575p),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.EOT),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.FET),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.VPEF),1,NULLVAL)
							);
					break;
					case SpiroRevisited.EffortType.MVV:
						newEffort.Type = "MVV";
						// All MVV values are scaled with factor 1, so the chosen flow unit has no
						// effect on them.
						newEffort.MVV = new MVVClass(
							Scale(e.GetParameter(SpiroRevisited.ParameterType.MVV),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.MINV),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.MAXV),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.RR),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.VT),1,NULLVAL),
							Scale(e.GetParameter(SpiroRevisited.ParameterType.TV),1,NULLVAL)
							);
					break;
				}
				// Add returns the new item's index, but nothing here uses that return value.
				m_Efforts.Add(newEffort);
			}

			// Final
			m_FinalResults = new FinalResultsClass(
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FVC,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV1,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV1p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV_05,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV_075,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV2,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV3,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV6,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV_05p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV_075p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV_1075,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEV_1075p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEVa,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.PEF,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_25,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_50,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_75,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.MEF25,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.MEF50,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.MEF75,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_2575,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_1575,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_0212,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEVap,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIVC,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIV1,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIV1p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIV05,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.PIF,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIF_25,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIF_50,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIF_75,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),m_FlowFactor,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIV_05,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FIV_05p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_25p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_50p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_75p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FEF_2575p,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.EOT,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.FET,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.VPEF,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.MVV,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.MINV,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.MAXV,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.RR,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.VT,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL),
				Scale(m_T.Efforts.GetFinalResult(SpiroRevisited.ParameterType.TV,m_FinalResultsCalc == eFinalResultsCalc.BestComposite),1,NULLVAL)
				);
		}

		/// <summary>
		/// Returns nullval unchanged when val equals it. Otherwise it multiplies by factor and
		/// rounds to one decimal by formatting with "#0.0" and parsing the text back. Both steps
		/// use the current culture, so the decimal separator survives the round trip. Examples:
		/// 2.345 with factor 1 gives 2.3; 1.5 with factor 60 gives 90.0; -999999 with nullval
		/// -999999 and factor 60 stays -999999. For predicted FEV1p the caller passes 1 as nullval,
		/// so an exact 1 comes back as is.
		/// </summary>
		private double Scale(double val, double factor, double nullval)
		{			
			double result = nullval;
			if (val != nullval)
			{
				// Values closer to zero than 0.05 come back as 0, because only one decimal place
				// is kept.
				result = double.Parse((val * factor).ToString("#0.0"));
			}
			return result;
		}
	}

	/// <summary>
	/// Predicted values, already scaled and rounded by SPROTestClass.Scale. Flow fields (PEF,
	/// FEF25, FEF50, FEF75, FEF25_75, PIF) are in L/min when the flow unit was Lm.
	/// </summary>
	public class PredictionClass
	{
		private string m_Name = "";
		private double m_FVC ;
		private double m_FEV1 ;
		private double m_FEV1p ;
		private double m_FEV0_5 ;
		private double m_FEV0_5p ;
		private double m_PEF ;
		private double m_FEF25 ;
		private double m_FEF50 ;
		private double m_FEF75 ;
		private double m_FEF25_75 ;
		private double m_FIVC ;
		private double m_FIV1 ;
		private double m_FIV0_5 ;
		private double m_PIF ;
		/// <summary>
		/// Lets XmlSerializer create an instance; the name starts as an empty string and every
		/// value starts at 0.
		/// </summary>
		public PredictionClass () { }

		/// <summary>
		/// Parameters are assigned by position, and the caller in SPROTestClass.LoadValues passes
		/// them in this exact order.
		/// </summary>
		public PredictionClass(string name,double fvc, double fev1, double fev1p, double fev0_5,double fev0_5p,
			double pef, double fef25, double fef50, double fef75, double fef25_75,
			double fivc, double fiv1, double fiv0_5, double pif)
		{
			m_Name 	 = name;
			m_FVC 	 = fvc;
			m_FEV1 = fev1;
			m_FEV1p = fev1p;
			m_FEV0_5 = fev0_5;
			m_FEV0_5p = fev0_5p;
			m_PEF = pef;
			m_FEF25 = fef25;
			m_FEF50 = fef50;
			m_FEF75 = fef75;
			m_FEF25_75 = fef25_75;
			m_FIVC = fivc;
			m_FIV1 = fiv1;
			m_FIV0_5 = fiv0_5;
			m_PIF = pif;
		}

		public string Name {
			get {return m_Name;}
			set {m_Name = value;}
		}
		public double FVC {
			get {return m_FVC;}
			set {m_FVC = value;}
		}
		public double FEV1 {
			get {return m_FEV1;}
			set {m_FEV1 = value;}
		}
		public double FEV1p {
			get {return m_FEV1p;}
			set {m_FEV1p = value;}
		}
		public double FEV0_5 {
			get {return m_FEV0_5;}
			set {m_FEV0_5 = value;}
		}
		public double FEV0_5p {
			get {return m_FEV0_5p;}
			set {m_FEV0_5p = value;}
		}
		public double PEF {
			get {return m_PEF;}
			set {m_PEF = value;}
		}
		public double FEF25 {
			get {return m_FEF25;}
			set {m_FEF25 = value;}
		}
		public double FEF50 {
			get {return m_FEF50;}
			set {m_FEF50 = value;}
		}
		public double FEF75 {
			get {return m_FEF75;}
			set {m_FEF75 = value;}
		}
		public double FEF25_75 {
			get {return m_FEF25_75;}
			set {m_FEF25_75 = value;}
		}
		public double FIVC {
			get {return m_FIVC;}
			set {m_FIVC = value;}
		}
		public double FIV1 {
			get {return m_FIV1;}
			set {m_FIV1 = value;}
		}
		public double FIV0_5 {
			get {return m_FIV0_5;}
			set {m_FIV0_5 = value;}
		}
		public double PIF {
			get {return m_PIF;}
			set {m_PIF = value;}
		}
	}
	/// <summary>
	/// One measured effort. Type holds "FVC", "SVC", "MVV" or an empty string, and only the
	/// matching parameter property is set by LoadValues.
	/// </summary>
	public class Effort
	{
		private int m_Index ;
		private string m_Type = "";
		private SpiroRevisited.StageType m_StageType;
		private FVCClass m_FVC;
		private SVCClass m_SVC;
		private MVVClass m_MVV;
		/// <summary>
		/// Public so XmlSerializer can create an Effort; the three parameter objects start as null.
		/// </summary>
		public Effort () { }

		public int Index {
			get {return m_Index;}
			set {m_Index = value;}
		}
		public string Type {
			get {return m_Type;}
			set {m_Type = value;}
		}
		public SpiroRevisited.StageType StageType {
			get {return m_StageType;}
			set {m_StageType = value;}
		}
		public FVCClass FVC {
			get {return m_FVC;}
			set {m_FVC = value;}
		}
		public SVCClass SVC {
			get {return m_SVC;}
			set {m_SVC = value;}
		}
		public MVVClass MVV {
			get {return m_MVV;}
			set {m_MVV = value;}
		}

	}
	/// <summary>
	/// Typed list over CollectionBase, so callers get Effort objects without casting and
	/// XmlSerializer can treat it as a collection.
	/// </summary>
	public class EffortsClass : CollectionBase
	{
		/// <summary>
		/// Reads and writes go through List, so an index outside 0 to Count-1 throws
		/// ArgumentOutOfRangeException, and the getter casts the stored item back to Effort.
		/// </summary>
		public Effort this[int index] 
		{
			get {return ((Effort)List[index]);}
			set {List[index]=value;}
		}
		/// <summary>
		/// Returns the position of the new item, which equals Count minus one after the call;
		/// adding the same Effort twice stores it twice.
		/// </summary>
		public int Add(Effort value)
		{			
			return(List.Add (value));
		}

	}
}

/*
 * Holds measurement results as plain mutable records of double values. FVCClass, SVCClass and
 * MVVClass each carry one group, and FinalResultsClass carries all three groups side by side in
 * one flat object. No member computes anything: every value enters through a constructor parameter
 * or a property setter and leaves unchanged through the matching getter. The classes share no
 * state and do not reference one another, so filling a FinalResultsClass from the three smaller
 * records means copying each value across by hand. The parameterless constructors leave every
 * value at 0.0, which cannot be told apart from a stored zero.
 */
using System.IO.Pipes;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Record of 31 doubles, with one private backing field and one public get/set property per
    /// value. Values such as FEV1p, FEF25_75 and FEF50_FIF50 are kept exactly as given. Nothing
    /// here ties them to FEV1, FEF25, FEF75, FEF50 or FIF50, so setting one never updates another,
    /// and the caller decides whether they agree.
    /// </summary>
    public class FVCClass
    {
        #region Fields (31) 

        /// <summary>
        /// Backing fields are listed in the same order as the constructor parameters. This order
        /// has no effect at run time, but keeping the two lists matched makes a missing assignment
        /// easy to spot when a value is added.
        /// </summary>
        private double m_FVC;
        private double m_FEV1;
        private double m_FEV1p;
        private double m_FEV0_5;
        private double m_FEV2;
        private double m_FEV3;
        private double m_FEV5;
        private double m_FEV6;
        private double m_FEV0_5p;
        private double m_FEV2p;
        private double m_FEV3p;
        private double m_FEV5p;
        private double m_FEV6p;
        private double m_PEF;
        private double m_FEF25;
        private double m_FEF50;
        private double m_FEF75;
        private double m_MEF25;
        private double m_MEF50;
        private double m_MEF75;
        private double m_FEF25_75;
        private double m_FEF75_85;
        private double m_FEF2_12;
        private double m_FET;
        private double m_FIVC;
        private double m_FIV1;
        private double m_FIV1p;
        private double m_FIV0_5;
        private double m_PIF;
        private double m_FIF50;
        private double m_FEF50_FIF50;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Leaves all 31 fields at the default 0.0 so the object can be filled one setter at a
        /// time. Any value never set reads back as 0.0, not as missing.
        /// </summary>
        public FVCClass() { }

        /// <summary>
        /// Takes every value positionally as a double, in this order: FVC, FEV1, FEV1p, then
        /// FEV0_5, FEV2, FEV3, FEV5 and FEV6, then their p-suffixed values, then PEF, the FEF and
        /// MEF values, FET, the FIV values, PIF, FIF50 and FEF50_FIF50. Because all 31 parameters
        /// share one type, two swapped arguments still compile and each value is silently stored
        /// under the other's name. For example, passing fev0_5 where fev1p belongs puts the FEV0_5
        /// value into FEV1p. Named arguments make such calls checkable against this order.
        /// </summary>
        public FVCClass(double fvc,
           double fev1,
           double fev1p,
           double fev0_5,
           double fev2,
           double fev3,
           double fev5,
           double fev6,
           double fev0_5p,
           double fev2p,
           double fev3p,
           double fev5p,
           double fev6p,
           double pef,
           double fef25,
           double fef50,
           double fef75,
           double mef25,
           double mef50,
           double mef75,
           double fef25_75,
           double fef75_85,
           double fef2_12,
           double fet,
           double fivc,
           double fiv1,
           double fiv1p,
           double fiv0_5,
           double pif,
           double fif50,
           double fef50_fif50)
        {
            // Each line copies one argument straight into its field with no range check, so
            // negative, NaN or infinite values are stored as given.
            this.m_FVC = fvc;
            this.m_FEV1 = fev1;
            this.m_FEV1p = fev1p;
            this.m_FEV0_5 = fev0_5;
            this.m_FEV2 = fev2;
            this.m_FEV3 = fev3;
            this.m_FEV5 = fev5;
            this.m_FEV6 = fev6;
            this.m_FEV0_5p = fev0_5p;
            this.m_FEV2p = fev2p;
            this.m_FEV3p = fev3p;
            this.m_FEV5p = fev5p;
            this.m_FEV6p = fev6p;
            this.m_PEF = pef;
            this.m_FEF25 = fef25;
            this.m_FEF50 = fef50;
            this.m_FEF75 = fef75;
            this.m_MEF25 = mef25;
            this.m_MEF50 = mef50;
            this.m_MEF75 = mef75;
            this.m_FEF25_75 = fef25_75;
            this.m_FEF75_85 = fef75_85;
            this.m_FEF2_12 = fef2_12;
            this.m_FET = fet;
            this.m_FIVC = fivc;
            this.m_FIV1 = fiv1;
            this.m_FIV1p = fiv1p;
            this.m_FIV0_5 = fiv0_5;
            this.m_PIF = pif;
            this.m_FIF50 = fif50;
            this.m_FEF50_FIF50 = fef50_fif50;
        }

        #endregion Constructors 

        #region Properties (31) 

        /// <summary>
        /// Properties appear in an order unrelated to the field order. Each one reads or writes its
        /// own field directly, with no validation and no change notification, so a value can be
        /// overwritten at any time after construction.
        /// </summary>
        public double FEV0_5
        {
            get { return this.m_FEV0_5; }
            set { this.m_FEV0_5 = value; }
        }


        public double FEV0_5p
        {
            get { return this.m_FEV0_5p; }
            set { this.m_FEV0_5p = value; }
        }


        public double FEV1
        {
            get { return this.m_FEV1; }
            set { this.m_FEV1 = value; }
        }


        /// <summary>
        /// Stored independently of FEV1: writing FEV1 leaves this value as it was, and the reverse
        /// also holds.
        /// </summary>
        public double FEV1p
        {
            get { return this.m_FEV1p; }
            set { this.m_FEV1p = value; }
        }


        public double FEV2
        {
            get { return this.m_FEV2; }
            set { this.m_FEV2 = value; }
        }


        public double FEV2p
        {
            get { return this.m_FEV2p; }
            set { this.m_FEV2p = value; }
        }


        public double FEV3
        {
            get { return this.m_FEV3; }
            set { this.m_FEV3 = value; }
        }


        public double FEV3p
        {
            get { return this.m_FEV3p; }
            set { this.m_FEV3p = value; }
        }


        public double FEV5
        {
            get { return this.m_FEV5; }
            set { this.m_FEV5 = value; }
        }


        public double FEV5p
        {
            get { return this.m_FEV5p; }
            set { this.m_FEV5p = value; }
        }


        public double FEV6
        {
            get { return this.m_FEV6; }
            set { this.m_FEV6 = value; }
        }


        public double FEV6p
        {
            get { return this.m_FEV6p; }
            set { this.m_FEV6p = value; }
        }


        public double FEF75_85
        {
            get { return this.m_FEF75_85; }
            set { this.m_FEF75_85 = value; }
        }


        /// <summary>
        /// Kept as its own value rather than computed from FEF50 and FIF50. After changing either
        /// of those, the caller must also set this one if the three are meant to match.
        /// </summary>
        public double FEF50_FIF50
        {
            get { return this.m_FEF50_FIF50; }
            set { this.m_FEF50_FIF50 = value; }
        }


        public double FEF75
        {
            get { return this.m_FEF75; }
            set { this.m_FEF75 = value; }
        }


        public double FEF50
        {
            get { return this.m_FEF50; }
            set { this.m_FEF50 = value; }
        }


        public double FEF25_75
        {
            get { return this.m_FEF25_75; }
            set { this.m_FEF25_75 = value; }
        }


        public double FEF25
        {
            get { return this.m_FEF25; }
            set { this.m_FEF25 = value; }
        }


        public double FEF2_12
        {
            get { return this.m_FEF2_12; }
            set { this.m_FEF2_12 = value; }
        }


        public double FET
        {
            get { return this.m_FET; }
            set { this.m_FET = value; }
        }


        public double FIF50
        {
            get { return this.m_FIF50; }
            set { this.m_FIF50 = value; }
        }


        public double FIV0_5
        {
            get { return this.m_FIV0_5; }
            set { this.m_FIV0_5 = value; }
        }


        public double FIV1
        {
            get { return this.m_FIV1; }
            set { this.m_FIV1 = value; }
        }


        public double FIV1p
        {
            get { return this.m_FIV1p; }
            set { this.m_FIV1p = value; }
        }


        public double FIVC
        {
            get { return this.m_FIVC; }
            set { this.m_FIVC = value; }
        }


        /// <summary>
        /// A default-constructed FVCClass returns 0.0 here until the setter runs, the same as every
        /// other property of the class.
        /// </summary>
        public double FVC
        {
            get { return this.m_FVC; }
            set { this.m_FVC = value; }
        }


        public double MEF25
        {
            get { return this.m_MEF25; }
            set { this.m_MEF25 = value; }
        }


        public double MEF50
        {
            get { return this.m_MEF50; }
            set { this.m_MEF50 = value; }
        }


        public double MEF75
        {
            get { return this.m_MEF75; }
            set { this.m_MEF75 = value; }
        }


        public double PEF
        {
            get { return this.m_PEF; }
            set { this.m_PEF = value; }
        }


        public double PIF
        {
            get { return this.m_PIF; }
            set { this.m_PIF = value; }
        }

        #endregion Properties 
    }

    /// <summary>
    /// Record of 10 doubles built on the same pattern as FVCClass: a private field per value, a
    /// full constructor that stores its arguments in order, and a get/set property for each.
    /// </summary>
    public class SVCClass
    {
        #region Fields (10) 

        private double m_SVC;
        private double m_VTsvc;
        private double m_BFsvc;
        private double m_MVsvc;
        private double m_IC;
        private double m_ERV;
        private double m_IRV;
        private double m_Tin;
        private double m_Tex;
        private double m_Tin_Tex;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Leaves all 10 values at 0.0 until they are set individually.
        /// </summary>
        public SVCClass() { }

        /// <summary>
        /// The parameter order SVC, VTsvc, BFsvc, MVsvc, IC, ERV, IRV, Tin, Tex, Tin_Tex matches
        /// the SVC block of the FinalResultsClass constructor. The same argument list can therefore
        /// be reused there, placed right after the 31 FVC values.
        /// </summary>
        public SVCClass(double svc,
           double vtsvc,
           double bfsvc,
           double mvsvc,
           double ic,
           double erv,
           double irv,
           double tin,
           double tex,
           double tin_tex)
        {
            // Stores each argument as given, and no value is checked against another.
            this.m_SVC = svc;
            this.m_VTsvc = vtsvc;
            this.m_BFsvc = bfsvc;
            this.m_MVsvc = mvsvc;
            this.m_IC = ic;
            this.m_ERV = erv;
            this.m_IRV = irv;
            this.m_Tin = tin;
            this.m_Tex = tex;
            this.m_Tin_Tex = tin_tex;
        }

        #endregion Constructors 

        #region Properties (10) 

        public double BFsvc
        {
            get { return this.m_BFsvc; }
            set { this.m_BFsvc = value; }
        }


        public double ERV
        {
            get { return this.m_ERV; }
            set { this.m_ERV = value; }
        }


        public double IC
        {
            get { return this.m_IC; }
            set { this.m_IC = value; }
        }


        public double IRV
        {
            get { return this.m_IRV; }
            set { this.m_IRV = value; }
        }


        public double MVsvc
        {
            get { return this.m_MVsvc; }
            set { this.m_MVsvc = value; }
        }


        public double SVC
        {
            get { return this.m_SVC; }
            set { this.m_SVC = value; }
        }


        public double Tex
        {
            get { return this.m_Tex; }
            set { this.m_Tex = value; }
        }


        public double Tin
        {
            get { return this.m_Tin; }
            set { this.m_Tin = value; }
        }


        /// <summary>
        /// A separate stored value that is not derived from Tin and Tex, so changing either of
        /// those leaves Tin_Tex unchanged.
        /// </summary>
        public double Tin_Tex
        {
            get { return this.m_Tin_Tex; }
            set { this.m_Tin_Tex = value; }
        }


        public double VTsvc
        {
            get { return this.m_VTsvc; }
            set { this.m_VTsvc = value; }
        }

        #endregion Properties 
    }

    /// <summary>
    /// Record of 6 doubles that follows the same field, constructor and property pattern as the
    /// other result classes in this file.
    /// </summary>
    public class MVVClass
    {
        #region Fields (6) 

        private double m_MVV;
        private double m_VTmvv;
        private double m_BFmvv;
        private double m_MVmvv;
        private double m_DRFC;
        private double m_Time;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Leaves all six values at 0.0.
        /// </summary>
        public MVVClass() { }


        /// <summary>
        /// The parameter order MVV, VTmvv, BFmvv, MVmvv, DRFC, Time matches the last six parameters
        /// of the FinalResultsClass constructor, in the same sequence.
        /// </summary>
        public MVVClass(double mvv,
           double vtmvv,
           double bfmvv,
           double mvmvv,
           double drfc,
           double time)
        {
            this.m_MVV = mvv;
            this.m_VTmvv = vtmvv;
            this.m_BFmvv = bfmvv;
            this.m_MVmvv = mvmvv;
            this.m_DRFC = drfc;
            this.m_Time = time;
        }

        #endregion Constructors 

        #region Properties (6) 

        public double BFmvv
        {
            get { return this.m_BFmvv; }
            set { this.m_BFmvv = value; }
        }


        public double DRFC
        {
            get { return this.m_DRFC; }
            set { this.m_DRFC = value; }
        }


        public double MVmvv
        {
            get { return this.m_MVmvv; }
            set { this.m_MVmvv = value; }
        }


        public double MVV
        {
            get { return this.m_MVV; }
            set { this.m_MVV = value; }
        }


        /// <summary>
        /// Held as a double, unlike the int Time fields of the records in MaxVariable.cs. This code
        /// does not fix a unit for it.
        /// </summary>
        public double Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }


        public double VTmvv
        {
            get { return this.m_VTmvv; }
            set { this.m_VTmvv = value; }
        }

        #endregion Properties 
    }

    /// <summary>
    /// Flat record holding the 31 FVCClass values, the 10 SVCClass values and the 6 MVVClass
    /// values, 47 in all, under the same names and types. Every property of the three smaller
    /// classes therefore has a same-named counterpart here. It keeps no references to those
    /// objects. Because the values are doubles, copying them in takes a snapshot: later changes to
    /// an FVCClass, SVCClass or MVVClass instance do not show here, and changes made here do not
    /// show there.
    /// </summary>
    public class FinalResultsClass
    {
        #region Fields (47) 

        /// <summary>
        /// Fields are grouped in FVCClass, then SVCClass, then MVVClass order. Keeping each block
        /// aligned with its source class makes it easier to confirm that a value added to one of
        /// those classes has also been added here, in the constructor and as a property.
        /// </summary>
        private double m_FVC;
        private double m_FEV1;
        private double m_FEV1p;
        private double m_FEV0_5;
        private double m_FEV2;
        private double m_FEV3;
        private double m_FEV5;
        private double m_FEV6;
        private double m_FEV0_5p;
        private double m_FEV2p;
        private double m_FEV3p;
        private double m_FEV5p;
        private double m_FEV6p;
        private double m_PEF;
        private double m_FEF25;
        private double m_FEF50;
        private double m_FEF75;
        private double m_MEF25;
        private double m_MEF50;
        private double m_MEF75;
        private double m_FEF25_75;
        private double m_FEF75_85;
        private double m_FEF2_12;
        private double m_FET;
        private double m_FIVC;
        private double m_FIV1;
        private double m_FIV1p;
        private double m_FIV0_5;
        private double m_PIF;
        private double m_FIF50;
        private double m_FEF50_FIF50;
        private double m_SVC;
        private double m_VTsvc;
        private double m_BFsvc;
        private double m_MVsvc;
        private double m_IC;
        private double m_ERV;
        private double m_IRV;
        private double m_Tin;
        private double m_Tex;
        private double m_Tin_Tex;
        private double m_MVV;
        private double m_VTmvv;
        private double m_BFmvv;
        private double m_MVmvv;
        private double m_DRFC;
        private double m_Time;

        #endregion Fields 
        #region Constructors (2) 
        /// <summary>
        /// Leaves all 47 values at 0.0 so a result can be filled piecewise through the setters. For
        /// example, if only the FVC group is set, every SVC and MVV property still reads 0.0.
        /// </summary>
        public FinalResultsClass() { }

        /// <summary>
        /// Takes 47 doubles: positions 1 to 31 follow the FVCClass constructor order, 32 to 41 the
        /// SVCClass order, and 42 to 47 the MVVClass order. Because every parameter is a double, an
        /// argument list with two values swapped still compiles, and so does one where a value is
        /// dropped and another added further on. In that case each value between the two points
        /// lands in its neighbouring field.
        /// </summary>
        public FinalResultsClass(double fvc,
           double fev1,
           double fev1p,
           double fev0_5,
           double fev2,
           double fev3,
           double fev5,
           double fev6,
           double fev0_5p,
           double fev2p,
           double fev3p,
           double fev5p,
           double fev6p,
           double pef,
           double fef25,
           double fef50,
           double fef75,
           double mef25,
           double mef50,
           double mef75,
           double fef25_75,
           double fef75_85,
           double fef2_12,
           double fet,
           double fivc,
           double fiv1,
           double fiv1p,
           double fiv0_5,
           double pif,
           double fif50,
           double fef50_fif50,
           double svc,
           double vtsvc,
           double bfsvc,
           double mvsvc,
           double ic,
           double erv,
           double irv,
           double tin,
           double tex,
           double tin_tex,
           double mvv,
           double vtmvv,
           double bfmvv,
           double mvmvv,
           double drfc,
           double time)
        {
            // The assignments follow the parameter order block by block, each storing its argument
            // unchanged.
            this.m_FVC = fvc;
            this.m_FEV1 = fev1;
            this.m_FEV1p = fev1p;
            this.m_FEV0_5 = fev0_5;
            this.m_FEV2 = fev2;
            this.m_FEV3 = fev3;
            this.m_FEV5 = fev5;
            this.m_FEV6 = fev6;
            this.m_FEV0_5p = fev0_5p;
            this.m_FEV2p = fev2p;
            this.m_FEV3p = fev3p;
            this.m_FEV5p = fev5p;
            this.m_FEV6p = fev6p;
            this.m_PEF = pef;
            this.m_FEF25 = fef25;
            this.m_FEF50 = fef50;
            this.m_FEF75 = fef75;
            this.m_MEF25 = mef25;
            this.m_MEF50 = mef50;
            this.m_MEF75 = mef75;
            this.m_FEF25_75 = fef25_75;
            this.m_FEF75_85 = fef75_85;
            this.m_FEF2_12 = fef2_12;
            this.m_FET = fet;
            this.m_FIVC = fivc;
            this.m_FIV1 = fiv1;
            this.m_FIV1p = fiv1p;
            this.m_FIV0_5 = fiv0_5;
            this.m_PIF = pif;
            this.m_FIF50 = fif50;
            this.m_FEF50_FIF50 = fef50_fif50;
            // Start of the SVC block, mirroring the assignments in the SVCClass constructor one
            // for one.
            this.m_SVC = svc;
            this.m_VTsvc = vtsvc;
            this.m_BFsvc = bfsvc;
            this.m_MVsvc = mvsvc;
            this.m_IC = ic;
            this.m_ERV = erv;
            this.m_IRV = irv;
            this.m_Tin = tin;
            this.m_Tex = tex;
            this.m_Tin_Tex = tin_tex;
            // Start of the MVV block, mirroring the assignments in the MVVClass constructor one
            // for one.
            this.m_MVV = mvv;
            this.m_VTmvv = vtmvv;
            this.m_BFmvv = bfmvv;
            this.m_MVmvv = mvmvv;
            this.m_DRFC = drfc;
            this.m_Time = time;
        }
        #endregion
        #region Properties (46) 

        /// <summary>
        /// Properties are listed in an order that mixes all three groups and does not follow the
        /// field blocks. Each reads or writes exactly one field, with no check.
        /// </summary>
        public double BFmvv
        {
            get { return this.m_BFmvv; }
            set { this.m_BFmvv = value; }
        }


        public double BFsvc
        {
            get { return this.m_BFsvc; }
            set { this.m_BFsvc = value; }
        }


        public double DRFC
        {
            get { return this.m_DRFC; }
            set { this.m_DRFC = value; }
        }


        public double ERV
        {
            get { return this.m_ERV; }
            set { this.m_ERV = value; }
        }


        public double FEF25
        {
            get { return this.m_FEF25; }
            set { this.m_FEF25 = value; }
        }


        public double FEF25_75
        {
            get { return this.m_FEF25_75; }
            set { this.m_FEF25_75 = value; }
        }


        public double FEF2_12
        {
            get { return this.m_FEF2_12; }
            set { this.m_FEF2_12 = value; }
        }


        public double FEF50
        {
            get { return this.m_FEF50; }
            set { this.m_FEF50 = value; }
        }


        /// <summary>
        /// As in FVCClass, this is stored rather than computed from FEF50 and FIF50, so setting
        /// those two leaves it unchanged.
        /// </summary>
        public double FEF50_FIF50
        {
            get { return this.m_FEF50_FIF50; }
            set { this.m_FEF50_FIF50 = value; }
        }


        public double FEF75
        {
            get { return this.m_FEF75; }
            set { this.m_FEF75 = value; }
        }


        public double FEF75_85
        {
            get { return this.m_FEF75_85; }
            set { this.m_FEF75_85 = value; }
        }


        public double FET
        {
            get { return this.m_FET; }
            set { this.m_FET = value; }
        }


        public double FEV0_5
        {
            get { return this.m_FEV0_5; }
            set { this.m_FEV0_5 = value; }
        }


        public double FEV0_5p
        {
            get { return this.m_FEV0_5p; }
            set { this.m_FEV0_5p = value; }
        }


        public double FEV1
        {
            get { return this.m_FEV1; }
            set { this.m_FEV1 = value; }
        }


        public double FEV1p
        {
            get { return this.m_FEV1p; }
            set { this.m_FEV1p = value; }
        }


        public double FEV2
        {
            get { return this.m_FEV2; }
            set { this.m_FEV2 = value; }
        }


        public double FEV2p
        {
            get { return this.m_FEV2p; }
            set { this.m_FEV2p = value; }
        }


        public double FEV3
        {
            get { return this.m_FEV3; }
            set { this.m_FEV3 = value; }
        }


        public double FEV3p
        {
            get { return this.m_FEV3p; }
            set { this.m_FEV3p = value; }
        }


        public double FEV5
        {
            get { return this.m_FEV5; }
            set { this.m_FEV5 = value; }
        }


        public double FEV5p
        {
            get { return this.m_FEV5p; }
            set { this.m_FEV5p = value; }
        }


        public double FEV6
        {
            get { return this.m_FEV6; }
            set { this.m_FEV6 = value; }
        }


        public double FEV6p
        {
            get { return this.m_FEV6p; }
            set { this.m_FEV6p = value; }
        }


        public double FIF50
        {
            get { return this.m_FIF50; }
            set { this.m_FIF50 = value; }
        }


        public double FIV0_5
        {
            get { return this.m_FIV0_5; }
            set { this.m_FIV0_5 = value; }
        }


        public double FIV1
        {
            get { return this.m_FIV1; }
            set { this.m_FIV1 = value; }
        }


        public double FIV1p
        {
            get { return this.m_FIV1p; }
            set { this.m_FIV1p = value; }
        }


        public double FIVC
        {
            get { return this.m_FIVC; }
            set { this.m_FIVC = value; }
        }


        public double FVC
        {
            get { return this.m_FVC; }
            set { this.m_FVC = value; }
        }


        public double IC
        {
            get { return this.m_IC; }
            set { this.m_IC = value; }
        }


        public double IRV
        {
            get { return this.m_IRV; }
            set { this.m_IRV = value; }
        }


        public double MEF25
        {
            get { return this.m_MEF25; }
            set { this.m_MEF25 = value; }
        }


        public double MEF50
        {
            get { return this.m_MEF50; }
            set { this.m_MEF50 = value; }
        }


        public double MEF75
        {
            get { return this.m_MEF75; }
            set { this.m_MEF75 = value; }
        }


        public double MVmvv
        {
            get { return this.m_MVmvv; }
            set { this.m_MVmvv = value; }
        }


        public double MVsvc
        {
            get { return this.m_MVsvc; }
            set { this.m_MVsvc = value; }
        }


        public double MVV
        {
            get { return this.m_MVV; }
            set { this.m_MVV = value; }
        }


        public double PEF
        {
            get { return this.m_PEF; }
            set { this.m_PEF = value; }
        }


        public double PIF
        {
            get { return this.m_PIF; }
            set { this.m_PIF = value; }
        }


        public double SVC
        {
            get { return this.m_SVC; }
            set { this.m_SVC = value; }
        }


        public double Tex
        {
            get { return this.m_Tex; }
            set { this.m_Tex = value; }
        }


        public double Tin
        {
            get { return this.m_Tin; }
            set { this.m_Tin = value; }
        }


        public double Tin_Tex
        {
            get { return this.m_Tin_Tex; }
            set { this.m_Tin_Tex = value; }
        }


        /// <summary>
        /// Belongs to the MVV block and matches MVVClass.Time. It is separate from the FVC and SVC
        /// values FET, Tin and Tex.
        /// </summary>
        public double Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }


        public double VTmvv
        {
            get { return this.m_VTmvv; }
            set { this.m_VTmvv = value; }
        }
        #endregion
        #region Properties (1) 
        /// <summary>
        /// Belongs to the SVC block even though it is declared after the MVV properties. Its
        /// position has no effect on behaviour.
        /// </summary>
        public double VTsvc
        {
            get { return this.m_VTsvc; }
            set { this.m_VTsvc = value; }
        }
        #endregion Properties 
    }
}

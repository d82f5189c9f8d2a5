using Midmark.IQconnect;
using Midmark.IQconnect.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using Neo.Core;
using System.Xml.Linq;
using cyviRix.Framework.Xml;
using Neo.Core.Qualifiers;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.BusinessObject.Interfaces;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Class for performing a Midmark Spirometry test.
    /// Will perform the Spirometry test and return the report.
    /// </summary>
    public class MidmarkSpiroControl : IDisposable
    {
        #region  Instance Fields
        protected AxSPIROACTIVEXLib.AxSpiroActiveX spiro = null;
        protected System.Windows.Forms.Control parent;
        protected bool done = false;
        #endregion

        public byte[] Report
		{
			get
			{
				return report;
			}
			set
			{
				report = value;
			}
		}

        protected byte[] report = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MidmarkSpiroControl( System.Windows.Forms.Control parent )
        {
            this.parent = parent;
        }

        /// <summary>
        /// Starts the spirometry test.
        /// </summary>
        /// <returns>Whether the report was obtained successfully or not.</returns>
        public bool Start( Patient patient, Visit visit, bool preBD )
        {
            if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version8)
			{
                return ver8_Start( patient, visit, preBD );
            }
			else if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version10)
			{
                return ver10_Start( patient, visit, preBD );
            }
			else
			{
                System.Windows.Forms.MessageBox.Show( "The Midmark Spiro control could not be created.  Please make sure you have installed their software." );
            }
            return false;
        }

        private bool ver8_Start( Patient patient, Visit visit, bool preBD )
        {
            try
            {
                spiro = new AxSPIROACTIVEXLib.AxSpiroActiveX();
                parent.Controls.Add( spiro );
            }
            catch (System.Exception)
            {
                System.Windows.Forms.MessageBox.Show( parent, "The Midmark Spirometry control could not be created.  Please make sure you have installed their software." );
                return false;
            }

            cyviRix.Prm.BusinessObject.Person person = patient.Person;

            String LastName = person.LastName;
            String FirstName = person.FirstName;
            String MiddleName = person.MiddleName;
            String PatientID = patient.ExternalID;
            String DOB = person.Birthdate.ToString("MM/dd/yyyy");
            int Gender = MidmarkUtil.GetSex( person.Gender );
            double Weight = 0;
            double Height = 0;
            if (visit != null && visit.Vital != null)
            {
                visit.Vital.Weight(out Weight);
                visit.Vital.Height(ref Height);
            }

            int EthnicGroup = 0;
            if (person.PrimaryRace != null)
                EthnicGroup = person.PrimaryRace.MidmarkCode;
            int Age = 0;

            // the values of EthnicGroup have changed in version 6.1
            // 0 = Not Set, 1 = Other, 2 = Caucasian, 3 = Afro-American, 4 = Asian, 5 = SE Asian, 6 = Hispanic
            int hresult = spiro.SetPatientData( LastName, FirstName, MiddleName, PatientID, DOB, Gender, (float)Weight, (float)Height, EthnicGroup, Age );
            if (hresult != 0)
                MidmarkUtil.MidmarkException( hresult, "SetPatientData" );

            // Verify that DOB, gender, race, weight and height are set.  If not, returns false
            List<String> missingFields = new List<string>();
            if (String.IsNullOrEmpty( person.Birthdate.ToString() ))
                missingFields.Add( "birthdate" );
			if (MidmarkUtil.GetSex( person.Gender ) == 0)
				missingFields.Add( "gender" );
			if (EthnicGroup == 0)
				missingFields.Add( "race" );
			if (Weight == 0)
				missingFields.Add( "weight" );
			if (Height == 0)
				missingFields.Add( "height" );
			if(missingFields.Count > 0)
			{
                System.Windows.Forms.MessageBox.Show( String.Format( "Required patient data: {0} " + (missingFields.Count == 1 ? "is" : "are") + " missing. Please ensure patient data is saved before running Midmark Spirometry.", String.Join( ", ", missingFields ) ), "Data Missing", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
			}

            // Smoking Status 1 = smoking, 0 = not smoking
            // Quit Smoking 1 = not smoking now, 0 = currently smoking

            int smokHist;
            int noofcigrates;
            int smokingSince;
            int quitSmoking;
            int quitSince;

            GetPatientSmokingStatus( patient, visit, out smokHist, out noofcigrates, out smokingSince, out quitSmoking, out quitSince );
            if (noofcigrates > 0 || smokingSince > 0)
                smokHist = 1; // do not call Ongoing...there is a serious error in the Midmark code

            spiro.SetPatSmokingHistory( smokHist, noofcigrates, smokingSince, quitSmoking, quitSince );

            // This block of code overrides the default technician name and uses the one set in the user profile.
            spiro.SetTechnicianName( PrmApplication.ApplicationContext.CurrentUser.Name );
            String inst_Name;
            String inst_Address;
            if (!MidmarkUtil.PracticeSettings( out inst_Name, out inst_Address ))
                System.Diagnostics.Debug.WriteLine( "There is no practice setting to update." );
            else
                spiro.SetInstNameAddress( inst_Name, inst_Address );


            // Code to wait and test if the Midmark control has completed its task            
            spiro.SpiroEnding += new EventHandler( spiro_SpiroEnding );
            spiro.SpiroReportReady += new EventHandler( spiro_SpiroReportReady );
            spiro.RequestSensorCalibration += new EventHandler( spiro_RequestSensorCalibration );
            spiro.CalReportReady += new EventHandler( spiro_CalReportReady );

            // Set optional values.
            if (preBD)
                spiro.StartInPreBd();

            if (report != null)
            {
                int result = spiro.SetSpiroReportDirect( report );
            }

            // Start the test.
            done = false;
            hresult = spiro.StartSpiro();
            if (hresult != 0)
                MidmarkUtil.MidmarkException( hresult, "StartSpiro" );

            while (!done)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            return true;
        }

        private bool ver10_Start( Patient patient, Visit visit, bool preBD )
        {
            // Load the Spirometry object
            var devices = Midmark.IQconnect.EMRSDK.GetInstalledDevices();
            if (!devices.Select( d => d.DeviceId ).Contains( MidmarkUtil.spiroId ))
            {
                System.Windows.Forms.MessageBox.Show( parent, "The Midmark Spirometry control could not be created.  Please make sure you have installed their software." );
                return false;
            }

            PatientInfo pi = GetPatientInfo( patient, visit );

            Person person = patient.Person;
            double Weight = 0;
            double Height = 0;
            if (visit != null && visit.Vital != null)
            {
                visit.Vital.Weight(out Weight);
                visit.Vital.Height(ref Height);
            }
            int EthnicGroup = 0;
            if (person.PrimaryRace != null)
                EthnicGroup = person.PrimaryRace.MidmarkCode;

            // Verify that DOB, gender, race, weight and height are set.  If not, returns false
            List<String> missingFields = new List<string>();
            if (String.IsNullOrEmpty( person.Birthdate.ToString() ))
                missingFields.Add( "birthdate" );
            if (MidmarkUtil.GetSex( person.Gender ) == 0)
                missingFields.Add( "gender" );
            if (EthnicGroup == 0)
                missingFields.Add( "race" );
            if (Weight == 0)
                missingFields.Add( "weight" );
            if (Height == 0)
                missingFields.Add( "height" );
            if (missingFields.Count > 0)
            {
                System.Windows.Forms.MessageBox.Show( String.Format( "Required patient data: {0} " + (missingFields.Count == 1 ? "is" : "are") + " missing. Please ensure patient data is saved before running Midmark Spirometry.", String.Join( ", ", missingFields ) ), "Data Missing", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }

            ReportInfo ri = new ReportInfo();
            ri.Technician = PrmApplication.ApplicationContext.CurrentUser.Name;
            EMRSDK.evEndTest += SpiroEnding;
            EMRSDK.evReportReady += SpiroReportReady;
            done = false;
            EMRSDK.StartTest( MidmarkUtil.spiroId, pi, ri, null );
            while (!done) // waits for the spirometry to complete
            {
                Application.DoEvents();
            }
            EMRSDK.evEndTest -= SpiroEnding;
            EMRSDK.evReportReady -= SpiroReportReady;
            return true;
        }

		public static PatientInfo GetPatientInfo(Patient patient, Visit visit)
		{
            // This code needs to match the code above initializing the values for the same fields
            // Redundant code is ugly but it's a good safety feature
            Person person = patient.Person;

			double Weight = 0;
			double Height = 0;

			if(visit != null && visit.Vital != null)
			{
				visit.Vital.Weight(out Weight);
				visit.Vital.Height(ref Height);
			}

			int EthnicGroup = 0;

			if(person.PrimaryRace != null)
				EthnicGroup = person.PrimaryRace.MidmarkCode;

            PatientInfo pi = new PatientInfo()
            {
                LastName = person.LastName,
                FirstName = person.FirstName,
                MiddleName = person.MiddleName,
                PatientId = patient.ExternalID,
                DOB = person.Birthdate,
                PatientSex = MidmarkUtil.ver10_GetSex( person.Gender ),
                WeightInKg = (float)Weight,
                HeightInCm = (float)Height,
                PatientRaceCode = MidmarkUtil.GetRace( EthnicGroup )
            };

            // Smoking Status 1 = smoking, 0 = not smoking
            // Quit Smoking 1 = not smoking now, 0 = currently smoking
            // Note: Not certain about SS < 100 case. Version 10 code says that in this case older smokers are
            // asked a second time in the work flow about number of years.

            int Smoker;
            int NoOfCigrates;
            int SmokingSince;
            int QuitSmoking;
            int QuitSince;

            GetPatientSmokingStatus( patient, visit, out Smoker, out NoOfCigrates, out SmokingSince, out QuitSmoking, out QuitSince );
			if(NoOfCigrates > 0 || SmokingSince > 0)
				Smoker = 1;	// do not call Ongoing...there is a serious error in the Midmark code

            
            switch (Smoker)
            {
                case 0:
                    // patient is not a smoker so don't bother passing anything
                    break;
                default:
                    // patient is a smoker, or have smoked in the past
                    pi.SmokingQuantity = NoOfCigrates;
                    int currentYear = DateTime.Now.Year;
                    // SmokingSince is the age at which smoking started, or else the calendar year.
                    int startYear = SmokingSince >= pi.DOB.Year ? SmokingSince : pi.DOB.Year + SmokingSince;
                    switch (QuitSmoking)
                    {
                        default:
                            // this is an error
                            throw new ApplicationException( "Invalid Recipe: Don't understand value of QuitSmoking" );
                        case 1:
                            // Smorker has quit!

                            // Use SmokingSince.
                            pi.SmokingStartYear = SmokingSince > 0 ? startYear : currentYear - QuitSince;
                            pi.SmokingQuitYear = currentYear - QuitSince;
                            break;
                        case 0:
                            // smoker has NOT quit

                            pi.SmokingStartYear = SmokingSince > 0 ? startYear : currentYear;
                            pi.SmokingQuitYear = 0;
                            break;
                    }
                    break;
            }
            return pi;
		}

        /// <summary>
        /// Lookup the patient's smoking history.
        /// </summary>
        /// 
        /// questions:
        //        Do you currently have any of the following?    Atopy    Asthma    Allergies
        //        Have you had to use any of these medications in the past year due to breathing problems? Inhalers   Nebulizer    Advair   Oxygen
        //        Do you smoke? Do you chew?
        //
        /// <param name="Smoker">1 for Yes, 0 for No (never smoked)</param>
        /// <param name="NoOfCigrates">0 (for questionaire answers over 2 packs per day)</param>
        /// <param name="SmokingSince">The smoking since box is automatically populated in the EMR based on the “How old were you when you first started smoking?” question. </param>
        /// <param name="QuitSmoking">1 or greater for smokers who quit</param>
        /// <param name="QuitSince">1 if less than a year, else rounded number of years</param> 
        private static void GetPatientSmokingStatus( Patient patient, Visit visit, out int Smoker, out int NoOfCigrates, out int SmokingSince, out int QuitSmoking, out int QuitSince )
        {
            //PatientHistoryGroup: Smoking Habits
            Guid smokingHabitsUid = new Guid( "00000000-0000-0000-0000-000000000106" );
            Guid doyou_smoke_anyguid = new Guid( "00000000-0000-0000-0000-000000000008" );

            //2.)
            Guid howmucheveryday_smokeguid = new Guid( "00000000-0000-0000-0000-000000000010" );

            //3.)
            Guid howoldstartsmokeguid = new Guid( "00000000-0000-0000-0000-000000000009" );

            //4.)
            Guid howoldyouquitsmokeguid = new Guid( "9D58EE9C-2471-4522-A7C4-9B9EBFAACE86" );

            Smoker = 0;
            NoOfCigrates = 0;
            SmokingSince = 0;
            QuitSmoking = 0;
            QuitSince = 0;

            // The Smoking answer should be on the same visit as the reading...or maybe a day before.
            DateTime limit = DateTime.Now.AddDays( 1 );
            DateTime after = DateTime.Now;
            if (visit != null)
            {
                limit = visit.VisitDate.AddDays( 1 ); // order is switched since we want answers after this
                after = visit.VisitDate;
            }


            // You have to do a query on the Patient's collection
            // of PatientHistory objects to find their answers.
            PatientHistoryRelation personpatient = patient.PatientHistoryPatient;

            // the answers to the questions.
            /* smoking habits
             - current everyday smoker
             - tobacco smoker 2-3 day
             - some days
             - never
             - current everyday smoker
             - current some days
             - former smoker
             - others?*/
            IEntityObjectList<PatientHistory> hs = personpatient.Find( "HistoryGroupUid = {0} and ActiveDate <= {1} and (InactiveDate = {2} or InactiveDate > {3})", smokingHabitsUid, limit, null, after );
            if (hs != null && hs.Count > 0)
            {
                foreach (PatientHistory h in hs)
                {
                    // a set of questions may have multiple answers, but here we loop until we have an answer for the question.
                    foreach (PatientHistoryDetail hd in h.PatientHistoryDetailPatientHistory.Find( "QuestionUid = {0}", doyou_smoke_anyguid ))
                    {
                        if (!String.IsNullOrEmpty( hd.AnswerName ))
                        {
                            CheckSmkAnswer( hd.AnswerName, out Smoker, out QuitSmoking );
                            break;
                        }
                    }
                    foreach (PatientHistoryDetail hd in h.PatientHistoryDetailPatientHistory.Find( "QuestionUid = {0}", howmucheveryday_smokeguid ))
                    {
                        if (!String.IsNullOrEmpty( hd.AnswerName ))
                        {
                            CheckCigrateAnswer( hd.AnswerName, out NoOfCigrates );
                            break;
                        }
                    }

                    foreach (PatientHistoryDetail hd in h.PatientHistoryDetailPatientHistory.Find( "QuestionUid = {0}", howoldstartsmokeguid ))
                    {
                        if (String.IsNullOrEmpty( hd.AnswerName ))
                            break;
                        Int32.TryParse( hd.AnswerName.Trim(), out SmokingSince );
                        break;
                    }
                    foreach (PatientHistoryDetail hd in h.PatientHistoryDetailPatientHistory.Find( "QuestionUid = {0}", howoldyouquitsmokeguid ))
                    {
                        if (!String.IsNullOrEmpty( hd.AnswerName ))
                        {
                            CheckQuitSinceAnswer( hd.AnswerName, out QuitSince );
                            break;
                        }
                    }
                }
            }
            else
            {
                // We have seen a crash here enough to try doing the same thing as above using ViewPatientHistory
                // and does avoid what appears to be a cache corruption from lower levels when we run in all situations

                String filterSmkHabits = String.Format( "<filters SearchBy=\"HistoryGroup\">\r\n" +
                            "\t<filter name=\"PatientUid\" value=\"{0}\" />\r\n" +
                            "\t<filter name=\"HistoryGroupUid\" value=\"{1}\" />\r\n" +
                            "\t<filter name=\"QuestionUid\" value=\"{2}\" />\r\n" +
                            "\t<filter name=\"ActiveDate\" value=\"{3}\" />\r\n" +
                            "\t<filter name=\"InactiveDate\" value=\"{4}\" />\r\n" +
                            "</filters>", patient.PersonUid, smokingHabitsUid, doyou_smoke_anyguid, limit, after );

                XElement filterFields = XElement.Parse( filterSmkHabits );
                var filter = filterFields.Elements().FirstOrDefault( s => XUtil.GetAttributeValue<String>( s, "name", String.Empty ) == "QuestionUid" );
                foreach (ViewPatientHistory hd in (patient.Context.GetObjects( "LoadViewPatientHistory", "@filter", filterFields.ToString() ) as IEntityObjectList<ViewPatientHistory>))
                {
                    if (String.IsNullOrEmpty( hd.AnswerName ))
                        continue;
                    CheckSmkAnswer( hd.AnswerName, out Smoker, out QuitSmoking );
                    break;    // expect only one
                }
                XUtil.SetAttributeValue<String>( filter, "value", howmucheveryday_smokeguid.ToString(), false );
                foreach (ViewPatientHistory hd in (patient.Context.GetObjects( "LoadViewPatientHistory", "@filter", filterFields.ToString() ) as IEntityObjectList<ViewPatientHistory>))
                {
                    if (String.IsNullOrEmpty( hd.AnswerName ))
                        continue;
                    CheckCigrateAnswer( hd.AnswerName, out NoOfCigrates );
                    break;    // expect only one
                }
                XUtil.SetAttributeValue<String>( filter, "value", howoldstartsmokeguid.ToString(), false );
                foreach (ViewPatientHistory hd in (patient.Context.GetObjects( "LoadViewPatientHistory", "@filter", filterFields.ToString() ) as IEntityObjectList<ViewPatientHistory>))
                {
                    if (String.IsNullOrEmpty( hd.AnswerName ))
                        break;
                    Int32.TryParse( hd.AnswerName.Trim(), out SmokingSince );
                    break;    // expect only one
                }
                XUtil.SetAttributeValue<String>( filter, "value", howoldyouquitsmokeguid.ToString(), false );
                foreach (ViewPatientHistory hd in (patient.Context.GetObjects( "LoadViewPatientHistory", "@filter", filterFields.ToString() ) as IEntityObjectList<ViewPatientHistory>))
                {
                    CheckQuitSinceAnswer( hd.AnswerName, out QuitSince );
                    break;    // expect only one
                }
            }

            if ((Smoker == 1) && (QuitSmoking == 1) && (QuitSince == 0))
                QuitSince = 1;
        }

        private static void CheckSmkAnswer( String answer, out int Smoker, out int QuitSmoking )
        {
            switch (answer.ToLower())
            {
                case "currently smokes tobacco":
                    Smoker = 1;
                    QuitSmoking = 0;
                    break;
                case "nonsmoker": // donothing
                case "never smoker": // donothing
                case "has never smoked or chewed tobacco":
                case "unknown if ever smoked":
                    Smoker = 0;
                    QuitSmoking = 0;
                    break;
                case "quit over 10 years ago":
                case "former smoker":
                case "quit less than 5 years ago":
                case "quit less than 10 years ago":
                    Smoker = 1;
                    QuitSmoking = 1;
                    break;
                case "current every day smoker":
                case "current some days smoker":
                case "heavy tobacco smoker":
                case "light tobacco smoker":
                case "currently uses smokeless tobacco":
                    Smoker = 1;
                    QuitSmoking = 0;
                    break;
                case "smoker, current status unknown":
                    Smoker = 1;
                    QuitSmoking = 0;
                    break;
                default:
                        Smoker = 1;
                        QuitSmoking = 1;
                        break;
            }
        }

        private static void CheckCigrateAnswer( String answer, out int NoOfCigrates )
        {
            if (answer.Trim().StartsWith( "10" ))
                NoOfCigrates = 10;
            else if (answer.Trim().StartsWith( "20" ))
                NoOfCigrates = 20;
            else if (answer.Trim().StartsWith( "30" ))
                NoOfCigrates = 30;
            else if (answer.Trim().StartsWith( "40" ))
                NoOfCigrates = 40;
            else
                NoOfCigrates = 0; // Questionaire: over 2 packs a day.
        }

        private static void CheckQuitSinceAnswer( String answer, out int QuitSince )
        {
            // The value recorded should be the number of years Smoker has quit smoking.  If less then one year then record it as 1.
            DateTime quitDate;
            if (DateTime.TryParse( answer, out quitDate ))  // sometimes they answer with a quit date
            {
                DateTime today = DateTime.Now;
                TimeSpan ts = today - quitDate;
                int totaldays = ts.Days;
                int totalyears = (int)Math.Round( totaldays / 365.0 );
                QuitSince = totalyears;
                if (QuitSince == 0) // one year
                    QuitSince = 1;
            }
            else
                QuitSince = 1; // lazy because something should be there and know one validates the answer here.
        }


        public void Dispose()
        {
            if (spiro != null)
            {
                spiro.Parent.Controls.Remove( spiro ); // otherwise it stays around
                spiro.Dispose();
                spiro = null;
            }
        }

        /// <summary>
        /// Event that is fired when the test is complete.
        /// </summary>
        private void spiro_SpiroEnding( object sender, System.EventArgs e )
        {
            done = true;
        }

        private void SpiroEnding()
        {
            done = true;
        }

        private void spiro_CalReportReady( object sender, System.EventArgs e )
        {
            long Result;
            string FileName = System.Windows.Forms.Application.StartupPath + @"\CalibrationFile.Cal";

            Result = spiro.GetSensorSerialNumber();
            Result = spiro.GetCalReportToFile( FileName );
        }

        private void spiro_RequestSensorCalibration( object sender, System.EventArgs e )
        {
            string FileName;
            long SensorSerialNumber = spiro.GetSensorSerialNumber();

            FileName = System.Windows.Forms.Application.StartupPath + @"\CalibrationFile.Cal";

            long Result;
            Result = spiro.SetCalReportFromFile( FileName );

            if (Result != 0)
            {
                spiro.NoCalReport();
            }
        }

        /// <summary>
        /// Event that is fired when the Spirometry report is ready to be read.
        /// writes the report to memory buffer
        /// </summary>
        private void spiro_SpiroReportReady( object sender, System.EventArgs e )
        {
            // Get the report.
            int hresult;
            String tempFile = Path.GetTempFileName();

            hresult = spiro.GetSpiroReportToFile( tempFile );
            if (hresult != 0)
                MidmarkUtil.MidmarkException( hresult, "GetSpiroReportToFile" );

            // Note the specific FileStream constructor we're using here specifies FileShare.Read, which means
            // we can open the same file again to open the data stream again.
            using (FileStream fStream = new FileStream( tempFile, FileMode.Open, FileAccess.Read, FileShare.Read ))
            {
                int numBytesToRead = (int)fStream.Length;
                report = new byte[numBytesToRead];
                int bytesRead = fStream.Read( report, 0, numBytesToRead );
            }

            // Done with tempFile - delete it
            System.IO.FileInfo tempFileI = new System.IO.FileInfo( tempFile );
            tempFileI.Delete();
        }

        private void SpiroReportReady( Midmark.IQconnect.Models.DeviceReport devRpt )
        {
            report = devRpt.ReportData;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AppService.Core.Models.AddIn;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.AddIns.Configuration;
using cyviRix.Prm.AddIns.Configuration.CaseRequiredProcedureCodesAddIn;
using cyviRix.Prm.AddIns.NoteProcessor;
using cyviRix.Prm.AddIns.Samples;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Spread;
using cyviRix.Prm.Client.UI.Messaging;
using FarPoint.Win.Spread;
using Neo.Core;
using Xunit;
using Message = cyviRix.Prm.ApproveAttachmentMessage.Message;

namespace AddIns.Tests {
	/// <summary>Configuration editors, note-processor settings, samples and the Approve Attachment message type.</summary>
	public class ConfigurationTests {
		readonly ObjectContext context = new ObjectContext();

		/// <summary>Runs the editor's dialog on <paramref name="data"/>: <paramref name="edit"/> acts on the open form, then OK (or Cancel) is pressed.</summary>
		static string Configure<T>(IAddInConfiguration editor, string data, Action<T> edit, bool ok = true) where T : Form {
			editor.Init(new ListAddIn { Name = "Test add-in" }, null);
			editor.ConfigurationData = data;
			Ui.WhenShown<T>(form => {
				edit(form);
				if (ok) Ui.All(form).OfType<Button>().First(b => b.Text == "OK").PerformClick();
				else form.DialogResult = DialogResult.Cancel;
			});
			DialogResult result = editor.ShowDialog(null);
			Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, result);
			return editor.ConfigurationData;
		}

		static T Find<T>(Control form, string name) where T : Control => Ui.All(form).OfType<T>().First(c => c.Name == name);

		static SelectedItemsCollection Items(params string[] names) {
			SelectedItemsCollection items = new SelectedItemsCollection();
			items.AddRange(names.Select(n => new SelectedItem { GuidKey = Guid.NewGuid(), Name = n, ExternalId = n + "-code" }));
			return items;
		}

		[Fact]
		public void ImoEditorShowsSavedValuesAndSavesTheChangedOnes() {
			string saved = Configure<FormEdit>(new ControlIMOConfiguration(), null, form => {
				Find<NumericUpDown>(form, "numMax").Value = 50;
				Find<CheckBox>(form, "checkUseIMODescription").Checked = true;
			});
			string again = Configure<FormEdit>(new ControlIMOConfiguration(), saved, form => {
				Assert.Equal(50, Find<NumericUpDown>(form, "numMax").Value);
				Assert.Equal(5, Find<NumericUpDown>(form, "numAliasDepth").Value);
				Assert.True(Find<CheckBox>(form, "checkUseIMODescription").Checked);
				Find<NumericUpDown>(form, "numAliasDepth").Value = 9;
			});
			string cancelled = Configure<FormEdit>(new ControlIMOConfiguration(), again, form => Find<NumericUpDown>(form, "numMax").Value = 1, ok: false);
			Assert.Equal(again, cancelled);
			Assert.Contains(">9<", again);
			Assert.Contains(">50<", again);
		}

		[Fact]
		public void BeaconEditorKeepsTheTestFlagAndShowsBadDataAsAnError() {
			string saved = Configure<FormEdit>(new ControlBeaconPDSConfiguration(), null, form => Find<CheckBox>(form, "prmCheckBoxTestFlag").Checked = true);
			Configure<FormEdit>(new ControlBeaconPDSConfiguration(), saved, form => Assert.True(Find<CheckBox>(form, "prmCheckBoxTestFlag").Checked), ok: false);
			string shown = null;
			Ui.WhenShown<Form>(box => { shown = box.Text; box.DialogResult = DialogResult.OK; }, "Error");
			Assert.Equal("not xml", Configure<FormEdit>(new ControlBeaconPDSConfiguration(), "not xml", form => { }, ok: false));
			Assert.Equal("Error", shown);
		}

		[Fact]
		public void VitalBPEditorSavesExcludeAndThePayerPlans() {
			string saved = Configure<FormEdit>(new ControlVitalBPPediatricsConfiguration(), null, form => {
				Find<RadioButton>(form, "prmRadioButtonExclude").Checked = true;
				Find<FindTextControl>(form, "_findTextInsurancePayerPlan").SetSelectedItemsCollection(Items("Blue PPO", "Aetna HMO"));
			});
			Configure<FormEdit>(new ControlVitalBPPediatricsConfiguration(), saved, form => {
				Assert.True(Find<RadioButton>(form, "prmRadioButtonExclude").Checked);
				Assert.False(Find<RadioButton>(form, "prmRadioButtonInclude").Checked);
				Assert.Equal(new[] { "Blue PPO", "Aetna HMO" }, Find<FindTextControl>(form, "_findTextInsurancePayerPlan").SelectedItems.Select(i => i.Name));
			});
		}

		[Fact]
		public void SampleConfigurationSavesTextCheckboxAndTheCheckedRadioValue() {
			string saved = Configure<SampleConfiguration>(new SampleConfiguration(), null, form => {
				Assert.Equal("Configuration for Test add-in", form.Text);
				Find<TextBox>(form, "text").Text = "hello";
				Find<RadioButton>(form, "radioNo").Checked = true;
			});
			Assert.Contains("<value key=\"Radio\">No</value>", saved);
			Configure<SampleConfiguration>(new SampleConfiguration(), saved, form => {
				Assert.Equal("hello", Find<TextBox>(form, "text").Text);
				Assert.True(Find<RadioButton>(form, "radioNo").Checked);
				Assert.False(Find<RadioButton>(form, "radioYes").Checked);
			});
		}

		[Fact]
		public void FhirEditorSavesCustomAndPredefinedParametersAndLoadsThemBack() {
			ListFhirLaunchParameterField field = context.Add(new ListFhirLaunchParameterField { Name = "PatientId" + Guid.NewGuid().ToString("N"), ContextType = "Patient" });
			string saved = Configure<FormEdit>(new ControlFHIRClientConfiguration(), null, form => {
				Find<TextBox>(form, "txtClientUrl").Text = "https://fhir.test/launch";
				Find<CheckBox>(form, "chkVisitContext").Checked = true;
				Find<TextBox>(form, "txtCustomName").Text = "iss";
				Find<TextBox>(form, "txtCustomValue").Text = "https://ehr.test";
				Find<Button>(form, "btnCustom").PerformClick();
				ComboBox fields = Find<ComboBox>(form, "cbPreconfiguredFields");
				Find<TextBox>(form, "txtCustomName").Text = "patient";
				fields.SelectedItem = fields.Items.Cast<string>().First(i => i.Contains(field.Name));
				Find<CheckBox>(form, "chkLaunchContext").Checked = true;
				Find<Button>(form, "btnCustom").PerformClick();
			});
			FHIRClientConfiguration config = (FHIRClientConfiguration)new System.Xml.Serialization.XmlSerializer(typeof(FHIRClientConfiguration)).Deserialize(new System.IO.StringReader(saved));
			Assert.Equal("https://fhir.test/launch", config.ClientUrl);
			Assert.True(config.VisitContext && config.PatientContext);
			Assert.Equal("Test add-in", config.Name);
			Assert.Equal(new[] { "iss=https://ehr.test", "patient= {{ " + field.Name + " - Patient }} " }, config.Items.Select(i => i.CustomKey + "=" + i.Value));
			Assert.Equal(field.FhirLaunchParameterFieldUid.ToString(), config.Items[1].PredefinedKeyId);
			Assert.True(config.Items[1].IsLaunchContext);
			Configure<FormEdit>(new ControlFHIRClientConfiguration(), saved, form => {
				Assert.Equal("https://fhir.test/launch", Find<TextBox>(form, "txtClientUrl").Text);
				Assert.Equal(2, Find<DataGridView>(form, "dgFields").Rows.Count);
			}, ok: false);
		}

		[Fact]
		public void BmiProcessorSettingsRoundTripWithTheDefaultCptFollowingAssignCpt() {
			BmiProcessorConfiguration start = new BmiProcessorConfiguration { EnableCpt = true, EnableIcd = true, UseDefaultCpt = true, InsurancePlans = new List<InsurancePlanDto> { new InsurancePlanDto { Id = Guid.NewGuid(), Name = "Blue PPO" } } };
			string saved = Configure<FormEdit>(new ControlBmiProcessorConfiguration(), Serialize(start), form => {
				CheckBox useDefault = Find<CheckBox>(form, "checkBoxUseDefaultCpt");
				Assert.True(useDefault.Checked && useDefault.Enabled);
				Find<CheckBox>(form, "checkboxAssignCPT").Checked = false;
				Assert.False(useDefault.Enabled);
				Find<RadioButton>(form, "radioButtonExclude").Checked = true;
				Find<FindTextControl>(form, "_findTextInsurancePayerPlan").SelectedItems.AddRange(Items("Aetna HMO"));
			});
			BmiProcessorConfiguration end = Deserialize<BmiProcessorConfiguration>(saved);
			Assert.False(end.EnableCpt);
			Assert.True(end.EnableIcd && end.IsExclude && end.UseDefaultCpt);
			Assert.Equal(new[] { "Blue PPO", "Aetna HMO" }, end.InsurancePlans.Select(p => p.Name));
			Assert.Equal(start.InsurancePlans[0].Id, end.InsurancePlans[0].Id);
		}

		[Fact]
		public void ResultsProcessorSettingsRoundTripTheLoincListAndKeepIcdAsLoaded() {
			ListLOINC a1c = context.Add(new ListLOINC { Name = "Hemoglobin A1c", Code = "4548-4" });
			context.Add(new ListLOINC { Name = "LDL", Code = "13457-7" });
			ResultsProcessorConfiguration start = new ResultsProcessorConfiguration { EnableIcd = true, ResultLOINCList = new List<ResultLOINC> { new ResultLOINC { LOINCUid = a1c.RowUid, Name = a1c.Name, Code = a1c.Code } } };
			string saved = Configure<FormEdit>(new ControlResultsProcessorConfiguration(), Serialize(start), form => {
				Assert.False(Find<CheckBox>(form, "checkboxAssignICD").Visible);
				Find<CheckBox>(form, "checkboxAssignCPT").Checked = true;
				FindTextControl find = Find<FindTextControl>(form, "_findLOINC");
				Ui.WhenShown<FormFind>(dialog => {
					ListBox rows = Ui.All(dialog).OfType<ListBox>().Single();
					Assert.Equal(new[] { "Hemoglobin A1c" }, rows.SelectedItems.Cast<string>());
					rows.SetSelected(rows.Items.IndexOf("LDL"), true);
					dialog.AcceptButton.PerformClick();
				});
				find.ShowFind();
				Assert.Equal("Hemoglobin A1c; LDL", Ui.All(find).OfType<TextBox>().Single().Text);
			});
			ResultsProcessorConfiguration end = Deserialize<ResultsProcessorConfiguration>(saved);
			Assert.True(end.EnableCpt && end.EnableIcd && !end.IsExclude);
			Assert.Empty(end.InsurancePlans);
			Assert.Equal(new[] { "Hemoglobin A1c/4548-4", "LDL/13457-7" }, end.ResultLOINCList.Select(l => l.Name + "/" + l.Code));
		}

		static string Serialize<T>(T value) {
			System.IO.StringWriter writer = new System.IO.StringWriter();
			new System.Xml.Serialization.XmlSerializer(typeof(T)).Serialize(writer, value);
			return writer.ToString();
		}

		static T Deserialize<T>(string xml) => (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(new System.IO.StringReader(xml));

		const string TwoRules = "<CaseRequiredProcedureCodesRows>"
			+ "<CaseRequiredProcedureCodesRow DisplayOrder=\"0\"><CaseType FindTableName=\"cyviRix.CaseType\" SelectedItem=\"1\" Uid0=\"11111111-0000-0000-0000-000000000001\" Name0=\"Workers Comp\" /><VisitNumber Value=\"1-3;5\" /><ProcedureCode FindTableName=\"cyviRix.ListProcedure\" SelectedItem=\"2\" Uid0=\"33333333-0000-0000-0000-000000000001\" Name0=\"99213\" Uid1=\"33333333-0000-0000-0000-000000000002\" Name1=\"99214\" /><OnMatch Value=\"1\" /><MatchFailedMessage Value=\"WC needs &amp; codes\" /></CaseRequiredProcedureCodesRow>"
			+ "<CaseRequiredProcedureCodesRow DisplayOrder=\"1\"><CaseType FindTableName=\"cyviRix.CaseType\" SelectedItem=\"1\" Uid0=\"11111111-0000-0000-0000-000000000002\" Name0=\"Auto\" /><AccountType FindTableName=\"cyviRix.AccountType\" SelectedItem=\"1\" Uid0=\"22222222-0000-0000-0000-000000000001\" Name0=\"Medicare\" /><ProcedureCode FindTableName=\"cyviRix.ListProcedure\" SelectedItem=\"1\" Uid0=\"33333333-0000-0000-0000-000000000003\" Name0=\"97110\" /><OnMatch Value=\"0\" /><MatchFailedMessage Value=\"Auto needs therapy\" /></CaseRequiredProcedureCodesRow>"
			+ "</CaseRequiredProcedureCodesRows>";

		/// <summary>Picks the find table's row in a find-control cell of the active row, as a pick in the find dialog does.</summary>
		static void Pick(PrmSpreadSingleSheet sheet, string column, EntityObject row) {
			((FindTextControl)((PrmColumnFindControl)sheet.Columns[sheet.GetColumnIndex(column)].CellType).FindControl).LoadData(row.RowUid);
		}

		/// <summary>Types text into a cell of the active row through the grid's editor.</summary>
		static void Type(PrmSpreadSingleSheet sheet, string column, string text) {
			DataGridView grid = Ui.All(sheet).OfType<DataGridView>().Single();
			grid.CurrentCell = grid[sheet.GetColumnIndex(column), sheet.ActiveRowIndex];
			grid.BeginEdit(true);
			grid.EditingControl.Text = text;
			grid.EndEdit();
		}

		[Fact]
		public void CaseRequiredRulesAreLoadedAddedReorderedDeletedAndSaved() {
			CaseType caseType = context.Add(new CaseType { Name = "Sports" + Guid.NewGuid().ToString("N") });
			ListProcedure procedure = context.Add(new ListProcedure { Name = "P" + Guid.NewGuid().ToString("N"), Code = "97530" });
			string saved = Configure<FormEdit>(new ControlCaseRequiredProcedureCodesConfiguration(), TwoRules, form => {
				PrmSpreadSingleSheet sheet = Ui.All(form).OfType<PrmSpreadSingleSheet>().Single();
				Assert.Equal(3, sheet.RowCount);
				sheet.ActiveRowIndex = 2;
				Pick(sheet, "CaseType", caseType);
				Assert.Equal(4, sheet.RowCount);
				Pick(sheet, "ProcedureCode", procedure);
				Type(sheet, "VisitNumber", "2");
				Type(sheet, "MatchFailedMessage", "Sports rule");
				sheet.ActiveRowIndex = 2;
				Find<Button>(form, "buttonUp").PerformClick();
				sheet.Spread.RaiseCellClick(2, sheet.ColumnCount - 1);
				Assert.Equal(3, sheet.RowCount);
			});
			SortedList<int, cyviRix.FrameworkBO.AddIns.FncCompleteNoteValidator.CaseRequiredProcedureCodes.CaseRequiredProcedureCodeAddInData> rules =
				new cyviRix.FrameworkBO.AddIns.FncCompleteNoteValidator.CaseRequiredProcedureCodes.CaseRequiredProcedureCodesAddInCofigurationDataLoader().LoadDataFromXml(saved);
			Assert.Equal(new[] { "Workers Comp", caseType.Name }, rules.Values.Select(r => r.CaseType.Name));
			Assert.Equal(new[] { "99213", "99214" }, rules.Values[0].ProcedureCodeUids.Select(p => p.Name));
			Assert.Equal("WC needs & codes", rules.Values[0].MatchFailedMessage);
			Assert.Equal(procedure.RowUid, rules.Values[1].ProcedureCodeUids.Single().Uid);
			Assert.Equal("2", rules.Values[1].VisitNumbersAsString);
			Assert.Equal(1, rules.Values[1].OnMatchOption);
			Assert.Equal(saved, Configure<FormEdit>(new ControlCaseRequiredProcedureCodesConfiguration(), saved, form => { }));
		}

		[Fact]
		public void CaseRequiredRuleMissingCaseTypeMessageOrCodeIsRefusedWithItsErrors() {
			string bad = TwoRules.Replace("</CaseRequiredProcedureCodesRows>", "<CaseRequiredProcedureCodesRow DisplayOrder=\"2\"><VisitNumber Value=\"4-2\" /><OnMatch Value=\"1\" /></CaseRequiredProcedureCodesRow></CaseRequiredProcedureCodesRows>");
			string message = null;
			bool refused = false;
			string result = Configure<FormEdit>(new ControlCaseRequiredProcedureCodesConfiguration(), bad, form => {
				Ui.WhenShown<Form>(box => { message = Ui.All(box).OfType<TextBox>().Single().Text; box.DialogResult = DialogResult.OK; }, "Case Required Procedure Codes - Validation Errors");
				Ui.All(form).OfType<Button>().First(b => b.Text == "OK").PerformClick();
				refused = form.Visible && form.DialogResult != DialogResult.OK;
			}, ok: false);
			Assert.True(refused);
			Assert.Equal(bad, result);
			Assert.Contains("Row 3: Case Type must be specified.", message);
			Assert.Contains("Row 3: Message text is required.", message);
			Assert.Contains("Row 3: At least one procedure code must be specified.", message);
			Assert.Contains("Row 3: Visit Number - '4-2' is not an ascending range.", message);
			Assert.DoesNotContain("Row 1", message);
			Assert.DoesNotContain("Row 2", message);
		}

		[Fact]
		public void AppointmentTypeFilterAndServicesListsGiveTheirCodes() {
			IAddInAppointmentTypeFilter filter = (IAddInAppointmentTypeFilter)Activator.CreateInstance(typeof(ControlIMOConfiguration).Assembly.GetType("cyviRix.Prm.AddIns.Samples.SampleAppointmentTypeFilterAddIn"));
			filter.Appointment = new Appointment();
			Assert.Equal(new[] { "fu", "np", "ov" }, filter.AppointmentTypeIDs);
			Assert.Null(filter.Appointment);
			SampleFNCSOSP sosp = new SampleFNCSOSP();
			Assert.Equal(new[] { "99211", "99212", "99213", "99214", "99215" }, sosp.ServicesPerformed);
			Assert.Equal(new[] { "99201", "99202", "99203", "99204", "99205" }, sosp.ServicesOrdered);
		}

		Superbill Superbill(params string[] codes) {
			foreach (string code in new[] { "99204", "99205", "99213", "99214", "99215" })
				if (new ListProcedureFactory(context).FindFirst("Code={0}", code) == null) context.Add(new ListProcedure { Code = code });
			Superbill superbill = context.Add(new Superbill());
			foreach (string code in codes)
				context.Add(new SuperbillProcedure { SuperbillUid = superbill.SuperbillUid, Procedure = new ListProcedureFactory(context).FindFirst("Code={0}", code), ProcedureServiceDateStart = new DateTime(2026, 3, 4), Units = 2 });
			return superbill;
		}

		[Fact]
		public void SuperbillProcessorAdds99204For99214AndSwaps99215For99205() {
			SampleSuperbillChargeProcessor processor = new SampleSuperbillChargeProcessor { Superbill = Superbill("99213", "99214", "99215") };
			Assert.True(processor.ProcessCharges());
			List<SuperbillProcedure> lines = processor.Superbill.SuperbillProcedureSuperbill.ToList();
			Assert.Equal(new[] { "99213", "99214", "99205", "99204" }, lines.Select(l => l.Procedure.Code));
			Assert.Equal(new DateTime(2026, 3, 4), (DateTime)lines[3].ProcedureServiceDateStart);
			Assert.Equal(1, lines[3].Units);
		}

		[Fact]
		public void SuperbillProcessorLeavesOtherChargesAndAnExisting99204Alone() {
			SampleSuperbillChargeProcessor processor = new SampleSuperbillChargeProcessor { Superbill = Superbill("99214", "99204", "99213") };
			Assert.False(processor.ProcessCharges());
			Assert.Equal(new[] { "99214", "99204", "99213" }, processor.Superbill.SuperbillProcedureSuperbill.Select(l => l.Procedure.Code));
			Assert.False(new SampleSuperbillChargeProcessor { Superbill = Superbill("99213") }.ProcessCharges());
		}

		Visit Visit(string gender) {
			Person person = context.Add(new Person { FirstName = "Ann", LastName = "Lee", Gender = new ListGender { RowUid = gender == "M" ? SystemGuid.ListGenderMale : SystemGuid.ListGenderFemale } });
			return context.Add(new Visit { Patient = context.Add(new Patient { Person = person }) });
		}

		[Fact]
		public void AssessmentFormSavesItsDataAndRefusesWithoutTheRequiredBox() {
			SampleAssessmentForm form = new SampleAssessmentForm();
			form.InitParams(new VisitNote { Visit = Visit("M") }, context, null);
			VisitAssessmentForm vaf = new VisitAssessmentForm { Data = "<data text=\"old\" yesno=\"False\"/>" };
			form.LoadData(vaf);
			Assert.True(Find<RadioButton>(form, "radioMale").Checked);
			Assert.True(Find<RadioButton>(form, "radioNo").Checked);
			Find<TextBox>(form, "textField").Text = "knee pain";
			Find<RadioButton>(form, "radioYes").Checked = true;
			Assert.True(form.SaveData(false, vaf));
			Assert.Equal("<data text=\"knee pain\" yesno=\"True\" />", vaf.Data);
			Assert.Equal("The text was knee pain.  The result is Yes.", vaf.Text);

			SampleAssessmentForm empty = new SampleAssessmentForm();
			empty.InitParams(new VisitNote { Visit = Visit("F") }, context, null);
			empty.LoadData(new VisitAssessmentForm());
			Assert.True(Find<RadioButton>(empty, "radioFemale").Checked);
			string shown = null;
			Ui.WhenShown<Form>(box => { shown = box.Text; box.DialogResult = DialogResult.OK; }, "Required Field Missing");
			Assert.True(empty.SaveData(true, new VisitAssessmentForm()));  // the caller bypasses the required check
			Assert.Null(shown);
			Assert.False(empty.SaveData(false, new VisitAssessmentForm()));
			Assert.Equal("Required Field Missing", shown);
		}

		[Fact]
		public void SliderSummarisesPatientEmployerAppointmentAndAccount() {
			Visit visit = Visit("F");
			visit.Patient.Person.PersonEmployerPerson.Add(new PersonEmployer { Employer = new Employer { Corporation = new Corporation { Name = "Acme" } } });
			Appointment appointment = new Appointment { AppointmentType = new AppointmentType { Name = "Follow up" }, StartDateTime = new DateTime(2026, 5, 6), Account = new Account { Name = "Blue" }, Patient = visit.Patient };
			SampleFNCAddInSlider slider = new SampleFNCAddInSlider { Appointment = appointment };
			string date = new DateTime(2026, 5, 6).ToShortDateString();
			Assert.Equal("Patient: Ann Lee<br>Employer: Acme<br>Appointment: Follow up " + date + "<br>Account: Blue", slider.Html);
			Assert.Equal("Patient: Ann Lee", new SampleFNCAddInSlider { Patient = Visit("M").Patient }.Html);
		}

		/// <summary>An Approve Attachment message for a patient with two attachments (changed by <paramref name="setup"/>); <paramref name="answer"/> acts on the open message window before OK.</summary>
		Message OpenMessage(Action<FormMessage> answer, out cyviRix.Prm.BusinessObject.MessageAA aa, Action<Message, cyviRix.Prm.BusinessObject.MessageAA> setup = null) {
			ListMessageType type = context.Add(new ListMessageType { MessageTypeUid = cyviRix.Prm.BusinessObject.MessageAA.MessageType, ImplementationFactoryClass = typeof(cyviRix.Prm.ApproveAttachmentMessage.MessageImplementationFactory).AssemblyQualifiedName });
			Visit visit = Visit("F");
			RelAttachmentGroup group = context.Add(new RelAttachmentGroup { PersonUid = visit.Patient.PersonUid, Visit = visit, AttachmentGroup = context.Add(new AttachmentGroup()) });
			foreach (string name in new[] { "lab.pdf", "xray.png" })
				group.AttachmentGroup.AttachmentAttachmentGroup.Add(context.Add(new AttachmentAttachmentGroup { Attachment = context.Add(new Attachment { FileName = name }) }));
			Message message = context.Add(new Message { MessageType = type, PersonUid = visit.Patient.PersonUid, Header = "Approve" });
			aa = (cyviRix.Prm.BusinessObject.MessageAA)type.ImplementationFactory.CreateObject(context, message.MessageUid);
			aa.RelAttachmentGroup = group;
			aa.Notes = "Please review";
			setup?.Invoke(message, aa);
			Ui.WhenShown<FormMessage>(form => { answer(form); Find<Button>(form, "buttonOK").PerformClick(); });
			using (FormMessage form = new FormMessage(context, message)) Assert.Equal(DialogResult.OK, form.ShowDialog());
			return message;
		}

		[Fact]
		public void TranscriptionIsMergedIntoTheVisitNoteAndTheNoteCompletedOnApproval() {
			Guid user = PrmApplication.RuntimeContext.CurrentUserGuid;
			if (new ProviderFactory(context).FindObject(user) == null) context.Add(new Provider { RowUid = user, AutoCheckNoteComplete = true });
			Visit visit = Visit("M");
			visit.ProviderUid = user;
			visit.NoteText = "Exam. ";
			Message message = OpenMessage(form => {
				Assert.IsType<cyviRix.Prm.ApproveAttachmentMessage.EditMessageAAControlTranscription>(form.EditControls[1]);
				Find<CheckBox>(form, "prmCheckBoxApprove").Checked = true;
				Assert.True(Find<CheckBox>(form, "prmCheckBoxComplete").Checked);
			}, out cyviRix.Prm.BusinessObject.MessageAA aa, (m, a) => {
				a.RelAttachmentGroup = null;
				a.VoiceAttachment = context.Add(new VoiceAttachment { Transcription = "Knee stable." });
				a.VoiceAttachment.VisitVoiceAttachment.Add(visit);
			});
			Assert.True(aa.Approved);
			Assert.Equal("Exam. Knee stable.", visit.NoteText);
			Assert.True(visit.IsCompleted);
			Assert.NotNull(visit.CompletedDate);
			Assert.Equal(new[] { "The attachment was merged and approved." }, message.Notes.Select(n => n.Note));
		}

		[Fact]
		public void DirectMailWithoutPatientLocksThePatientOnceReconciled() {
			OpenMessage(form => {
				form.Reconcile(AttachmentReconciledArgs.ReconcileType.Medication);
				Assert.True(Find<FindTextControl>(form, "_findTextPatient").ReadOnly);
			}, out cyviRix.Prm.BusinessObject.MessageAA aa, (m, a) => {
				m.PersonUid = Guid.Empty;
				m.MessageSubTypeUid = SystemGuid.DirectMailWithAttachmentMessageSubType;
				a.HasClinicalDocument = a.ElectronicSummaryOfCareReceived = true;
			});
			Assert.NotNull(aa.MedicationsReconciledDate);
			Assert.Null(aa.ProblemsReconciledDate);
		}

		[Fact]
		public void ApprovedAttachmentMessageIsSavedWithItsNote() {
			Message message = OpenMessage(form => {
				Assert.Equal("Attachments", form.Controls.Find("_tabPageAttachment", true).Single().Text);
				Assert.Equal("Please review", Find<TextBox>(form, "_textBoxReason").Text);
				Find<CheckBox>(form, "prmCheckBoxApprove").Checked = true;
				Find<Button>(form, "prmButtonSendDocument").PerformClick();
			}, out cyviRix.Prm.BusinessObject.MessageAA aa);
			Assert.Contains(cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Service.SendDocumentManagementDocuments.Outbox, d => d.AttachmentUid == aa.RelAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup[1].AttachmentUid);
			Assert.True(aa.Approved);
			Assert.False(aa.Rejected);
			Assert.Equal(new[] { "The attachment was approved." }, message.Notes.Select(n => n.Note));
			Assert.Equal("Please review", message.MessageType.ImplementationFactory.GetMessageDetail(message));
			Assert.Contains("<li>xray.png</li>", message.MessageType.ImplementationFactory.GetMessageContent(message));
		}

		[Fact]
		public void RejectedAttachmentMessageMovesTheAttachmentOutAndNotesIt() {
			Message message = OpenMessage(form => Find<CheckBox>(form, "prmCheckBoxReject").Checked = true, out cyviRix.Prm.BusinessObject.MessageAA aa);
			Assert.True(aa.Rejected);
			Assert.Equal(new[] { "xray.png" }, aa.RelAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup.Select(l => l.Attachment.FileName));
			Assert.Equal(new[] { "The attachment was rejected." }, message.Notes.Select(n => n.Note));
		}

		[Fact]
		public void MessageWhoseAttachmentGroupWasDeletedOpensAndNotesTheDeletion() {
			ListMessageType type = context.Add(new ListMessageType { MessageTypeUid = cyviRix.Prm.BusinessObject.MessageAA.MessageType, ImplementationFactoryClass = typeof(cyviRix.Prm.ApproveAttachmentMessage.MessageImplementationFactory).AssemblyQualifiedName });
			Message message = context.Add(new Message { MessageType = type, PersonUid = Visit("F").Patient.PersonUid, Header = "Approve" });
			cyviRix.Prm.BusinessObject.MessageAA aa = (cyviRix.Prm.BusinessObject.MessageAA)type.ImplementationFactory.CreateObject(context, message.MessageUid);
			aa.RelAttachmentGroup = context.Add(new RelAttachmentGroup { PersonUid = message.PersonUid, AttachmentGroup = context.Add(new AttachmentGroup()) });
			using (FormMessage form = new FormMessage(context, message)) {
				aa.RelAttachmentGroup = null;  // deleted after the message window was made
				Ui.WhenShown<FormMessage>(f => Find<Button>(f, "buttonOK").PerformClick());
				Assert.Equal(DialogResult.OK, form.ShowDialog());
			}
			Assert.Equal(new[] { "The attachment was deleted." }, message.Notes.Select(n => n.Note));
		}

		[Fact]
		public void MessageFactoryRefusesOtherMessageTypes() {
			ListMessageType other = context.Add(new ListMessageType { MessageTypeUid = Guid.NewGuid(), Name = "Other", ImplementationFactoryClass = typeof(cyviRix.Prm.ApproveAttachmentMessage.MessageImplementationFactory).AssemblyQualifiedName });
			Assert.Throws<ApplicationException>(() => other.ImplementationFactory.CreateObject(context, Guid.NewGuid()));
			Assert.Throws<ApplicationException>(() => other.ImplementationFactory.GetEditControl(null));
		}
	}
}

// Stand-in for the EHR client's messaging system and the parts of its attachment handling that the
// Approve Attachment message type uses (cyviRix.Prm.BusinessObject, cyviRix.Prm.Client.UI.Messaging,
// .Attachments, .PrmGeneralControls.*): the message and MessageAA rows, message types with their
// implementation factory, message notes, attachment groups, FormMessage (the message window hosting
// a type's edit control and update pages), ControlMessage, ControlAttachmentViewer, document linking,
// the transcription merge, the phone control and the outbound document send. Plain and in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Message = cyviRix.Prm.ApproveAttachmentMessage.Message;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.DocumentLinking;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Domain;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.Interfaces
{
    public partial interface IMessage
    {
        string Header { get; }
        ObjectContext Context { get; }
        Guid MessageUid { get; }
    }

    /// <summary>The row of a message type's own table (one per message, sharing the message's uid).</summary>
    public partial interface IMessageImpl
    {
        string GetContentAsHtml();
    }

    /// <summary>What the client asks of a message type's implementation.</summary>
    public partial interface IMessageImplementationFactory
    {
        IMessageImpl CreateObject(ObjectContext context, Guid pk);
        void DeleteObject(Message msg);
        object GetEditControl(Message m);
        IList GetMesageUpdatePages(Message m);
        string GetMessageDetail(IMessage m);
        string GetMessageContent(IMessage m);
        IEntityObject GetMessageTypeEO(IMessage m);
        IMessageImpl GetMessageTypeObject(IMessage m);
    }
}

namespace cyviRix.Prm.ApproveAttachmentMessage
{
    /// <summary>A message in the client's messaging system (named here, where the add-in's files find it without clashing with System.Windows.Forms.Message).</summary>
    public partial class Message : EntityObject, IMessage
    {
        public Guid MessageUid { get { return RowUid; } set { RowUid = value; } }
        public ListMessageType MessageType { get; set; }
        public Guid MessageSubTypeUid { get; set; }
        public Guid PersonUid { get; set; }
        public string Header { get; set; }
        /// <summary>The message's Approve Attachment row (same uid).</summary>
        public MessageAA MessageAAMessage { get { return Context.GetObjectFromTable<MessageAA>(MessageUid, ObjectContext.LoadRules.TableAndView); } }
        public List<MessageNote> Notes { get { return Context.All<MessageNote>().Where(n => n.MessageUid == MessageUid).ToList(); } }
    }
}

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>A message type: its uid and the class (type name) that implements it.</summary>
    public partial class ListMessageType : EntityObject
    {
        private IMessageImplementationFactory factory;
        public Guid MessageTypeUid { get; set; }
        public string Name { get; set; }
        public string ImplementationFactoryClass { get; set; }

        /// <summary>The implementing class, created by type name with this type as its argument, as the client loads it.</summary>
        public IMessageImplementationFactory ImplementationFactory
        {
            get { return factory ?? (factory = (IMessageImplementationFactory)Activator.CreateInstance(Type.GetType(ImplementationFactoryClass, true), this)); }
        }

        public override string ToString() { return Name ?? MessageTypeUid.ToString(); }
    }

    /// <summary>The Approve Attachment part of a message: the attachment group (or voice attachment) to approve.</summary>
    public partial class MessageAA : EntityObject, IMessageImpl
    {
        public static readonly Guid MessageType = new Guid("6a1f3c52-0000-4000-8000-0000000000aa");

        public Guid MessageAAUid { get { return RowUid; } }
        public Message Message { get { return Context.GetObjectFromTable<Message>(RowUid, ObjectContext.LoadRules.TableAndView); } }
        public RelAttachmentGroup RelAttachmentGroup { get; set; }
        public Guid RelAttachmentGroupUid { get { return RelAttachmentGroup == null ? Guid.Empty : RelAttachmentGroup.RowUid; } }
        public VoiceAttachment VoiceAttachment { get; set; }
        public bool Approved { get; set; }
        public bool Rejected { get; set; }
        public string Notes { get; set; }
        public string Phone { get; set; }
        public bool HasClinicalDocument { get; set; }
        public bool ElectronicSummaryOfCareReceived { get; set; }
        public DateTime? MedicationAllergiesReconciledDate { get; set; }
        public DateTime? MedicationsReconciledDate { get; set; }
        public DateTime? ProblemsReconciledDate { get; set; }

        public void SetMedicationAllergiesReconciledDateIfNotSet() { if (MedicationAllergiesReconciledDate == null) MedicationAllergiesReconciledDate = DateTime.Now; }
        public void SetMedicationsReconciledDateIfNotSet() { if (MedicationsReconciledDate == null) MedicationsReconciledDate = DateTime.Now; }
        public void SetProblemsReconciledDateIfNotSet() { if (ProblemsReconciledDate == null) ProblemsReconciledDate = DateTime.Now; }

        public string GetContentAsHtml()
        {
            string html = "<p>" + System.Net.WebUtility.HtmlEncode(Notes ?? "") + "</p>";
            if (RelAttachmentGroup != null)
                html += "<ul>" + string.Concat(RelAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup.Select(a => "<li>" + System.Net.WebUtility.HtmlEncode(a.Attachment.FileName) + "</li>")) + "</ul>";
            return html;
        }
    }

    public partial class MessageAAFactory : EntityFactory<MessageAA>
    {
        public MessageAAFactory(ObjectContext context) : base(context) { }
    }

    public partial class MessageNote : EntityObject
    {
        public Guid MessageUid { get; set; }
        public Guid CreatedByUid { get; set; }
        public string Note { get; set; }
    }

    public partial class MessageNoteFactory : EntityFactory<MessageNote>
    {
        public MessageNoteFactory(ObjectContext context) : base(context) { }
    }

    public partial class Provider : EntityObject
    {
        public string Name { get; set; }
        public bool AutoCheckNoteComplete { get; set; }
    }

    public partial class ProviderFactory : EntityFactory<Provider>
    {
        public ProviderFactory(ObjectContext context) : base(context) { }
    }

    /// <summary>The group's visit and the order it is linked to.</summary>
    public partial class RelAttachmentGroup
    {
        public Visit Visit { get; set; }
        public Guid OrderUid { get; set; }
    }

    /// <summary>A group's attachment link read as the attachment itself (foreach (Attachment a in group.AttachmentAttachmentGroup)).</summary>
    public partial class AttachmentAttachmentGroup
    {
        public static explicit operator Attachment(AttachmentAttachmentGroup link) { return link.Attachment; }
    }

    public partial class Attachment
    {
        public bool Approved { get; set; }
        public bool Rejected { get; set; }
    }

    /// <summary>A dictated (transcribed) note waiting to be merged into its visits' notes.</summary>
    public partial class VoiceAttachment : EntityObject
    {
        public string Transcription { get; set; }
        public bool Merged { get; set; }
        public List<Visit> VisitVoiceAttachment { get; } = new List<Visit>();
    }

    public partial class Visit
    {
        public bool IsCompleted { get; set; }
        public DateTime? CompletedDate { get; set; }
        public Guid ProviderUid { get; set; }
        public Guid RenderingProviderUid { get; set; }
        /// <summary>Set while another user edits the visit note; a locked note cannot be merged into.</summary>
        public bool IsLocked { get; set; }
        public string NoteText { get; set; }
    }

    public partial class ViewOutstandingOrders : EntityObject
    {
        public Guid PatientUid { get; set; }
        public int ForeignKeyIndex { get; set; }
        public NeoDate OrderDate { get; set; }
        public string Name { get; set; }
    }

    public partial class ViewOutstandingOrdersFactory : EntityFactory<ViewOutstandingOrders>
    {
        public ViewOutstandingOrdersFactory(ObjectContext context) : base(context) { }
    }

    /// <summary>A document of the document-management view: one attachment of an attachment group.</summary>
    public partial class ViewDocumentManagement : EntityObject, IViewDocumentManagement
    {
        public Guid RelAttachmentGroupUid { get; set; }
        public Guid AttachmentUid { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>The document-management view: one row per attachment of each attachment group, filtered by the condition.</summary>
    public partial class ViewDocumentManagementFactory : EntityFactory<ViewDocumentManagement>
    {
        public ViewDocumentManagementFactory(ObjectContext context) : base(context) { }

        public new EntityObjectList<ViewDocumentManagement> Find(string where, params object[] args)
        {
            return new EntityObjectList<ViewDocumentManagement>(context.All<RelAttachmentGroup>().Where(g => g.AttachmentGroup != null)
                .SelectMany(g => g.AttachmentGroup.AttachmentAttachmentGroup.Select(l => new ViewDocumentManagement { RelAttachmentGroupUid = g.RowUid, AttachmentUid = l.AttachmentUid, FileName = l.Attachment.FileName, Context = context }))
                .Where(v => Condition.Matches(v, where, args)));
        }
    }

    public partial class RelVisitMedication : EntityObject { }
    public partial class UnlinkedDocumentLinkingLock : EntityObject { }

    public static partial class SystemGuid
    {
        public static readonly Guid DirectMailWithAttachmentMessageSubType = new Guid("6a1f3c52-0000-4000-8000-000000000a01");
    }
}

namespace cyviRix.Prm.BusinessObject.Administration
{
    public static partial class ClinicalDelegateSecurity
    {
        /// <summary>Whether the signed-in user may complete notes for the provider: only the provider (the user's own provider row) may.</summary>
        public static bool CanCompleteNoteAsEmrProvider(Guid providerUid)
        {
            return providerUid != Guid.Empty && providerUid == PrmApplication.RuntimeContext.CurrentUserGuid;
        }
    }
}

namespace cyviRix.Prm.Client.Data
{
    public partial class PrmApplicationContext
    {
        public ApplicationNotificationFactory ApplicationNotificationFactory { get; } = new ApplicationNotificationFactory();
    }

    /// <summary>Tells the client's open windows that rows of a business-object type changed.</summary>
    public partial class ApplicationNotificationFactory
    {
        public event EventHandler<BusinessObjectUpdateEventArgs> BusinessObjectUpdated;
        public void NotifyBusinessObjectUpdate(Type type) { if (BusinessObjectUpdated != null) BusinessObjectUpdated(this, new BusinessObjectUpdateEventArgs(type)); }
    }

    public partial class BusinessObjectUpdateEventArgs : EventArgs
    {
        public BusinessObjectUpdateEventArgs(Type type) { Type = type; }
        public Type Type { get; private set; }
    }
}

namespace Neo.Core.Util
{
    /// <summary>While it lives, rows of the given types are read again from the tables.</summary>
    public partial class ObjectContextUnloadType : IDisposable
    {
        public ObjectContextUnloadType(ObjectContext context, Type[] types) { foreach (Type type in types) context.UnMarkAsLoaded(type); }
        public void Dispose() { }
    }
}

namespace cyviRix.Prm.Client.UI.BaseControls
{
    public partial interface IPrmForm
    {
        ObjectContext ObjectContext { get; }
    }

    public partial class PrmTabPage : TabPage { }

    public partial class PrmDOUserControl
    {
        partial void LoadBoundValues();
        partial void SaveBoundValues();

        /// <summary>Shows the data object's values in the controls bound to them by ColumnName (a property path of the object).</summary>
        partial void LoadBoundValues()
        {
            if (DataObject == null || DataObject.GO == null) return;
            foreach (Control control in BoundControls(Controls))
            {
                object value = Condition.Value(DataObject.GO, ColumnOf(control));
                if (control is CheckBox) ((CheckBox)control).Checked = value is bool && (bool)value;
                else control.Text = Convert.ToString(value);
            }
        }

        /// <summary>Writes the bound controls' values back into the data object.</summary>
        partial void SaveBoundValues()
        {
            if (DataObject == null || DataObject.GO == null) return;
            foreach (Control control in BoundControls(Controls))
            {
                string path = ColumnOf(control);
                int dot = path.LastIndexOf('.');
                object owner = dot < 0 ? DataObject.GO : Condition.Value(DataObject.GO, path.Substring(0, dot));
                System.Reflection.PropertyInfo property = owner == null ? null : owner.GetType().GetProperty(path.Substring(dot + 1));
                if (property == null || !property.CanWrite) continue;
                property.SetValue(owner, control is CheckBox ? (object)((CheckBox)control).Checked : control.Text, null);
            }
        }

        private static string ColumnOf(Control control)
        {
            PropertyDescriptor column = TypeDescriptor.GetProperties(control)["ColumnName"];
            return column == null ? null : (string)column.GetValue(control);
        }

        /// <summary>Check boxes, text boxes and phone controls with a ColumnName, not inside another data-object control.</summary>
        private static IEnumerable<Control> BoundControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control is PrmDOUserControl) continue;
                if ((control is CheckBox || control is TextBoxBase || control is cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ControlPhone) && ColumnOf(control) != null) yield return control;
                else foreach (Control child in BoundControls(control.Controls)) yield return child;
            }
        }
    }
}

namespace cyviRix.Prm.Client.UI.Messaging
{
    public partial class MessagePatientChangedEventArgs : EventArgs
    {
        public MessagePatientChangedEventArgs(Guid personUid) { PersonUid = personUid; }
        public Guid PersonUid { get; private set; }
    }

    public partial class AttachmentReconciledArgs : EventArgs
    {
        public enum ReconcileType { MedicationAllergy, Medication, Problem }
        public AttachmentReconciledArgs(ReconcileType type) { Type = type; }
        public ReconcileType Type { get; private set; }
    }

    /// <summary>
    /// The message window: the type's edit control (header, reason, patient) above its update pages. Each
    /// control is initialised with the message as its data object and loaded when the window opens; OK
    /// saves every control (a false return keeps the window open), saves the context and closes.
    /// </summary>
    public partial class FormMessage : PrmDOForm, IPrmForm
    {
        public delegate void PatientChangeDisabledHandler(object sender, EventArgs e);

        private readonly Message message;
        private readonly List<PrmDOUserControl> editControls = new List<PrmDOUserControl>();
        private readonly PrmButton buttonOK = new PrmButton { Text = "OK", Name = "buttonOK" };
        private readonly PrmButton buttonCancel = new PrmButton { Text = "Cancel", Name = "buttonCancel", DialogResult = DialogResult.Cancel };

        public event PatientChangeDisabledHandler PatientChangeDisabled;
        public event EventHandler PatientChanged;
        public event EventHandler<AttachmentReconciledArgs> AttachmentReconciled;

        public FormMessage(ObjectContext context, Message message)
        {
            this.message = message;
            ObjectContext = context;
            Text = message.Header ?? message.MessageType.ToString();
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(920, 560);
            IMessageImplementationFactory factory = message.MessageType.ImplementationFactory;
            TabControl tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };
            foreach (TabPage page in factory.GetMesageUpdatePages(message))
            {
                tabs.TabPages.Add(page);
                editControls.AddRange(page.Controls.OfType<PrmDOUserControl>());
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            toolStripContainer.ContentPanel.Controls.Add(tabs);
            PrmDOUserControl header = factory.GetEditControl(message) as PrmDOUserControl;
            if (header != null)
            {
                header.Dock = DockStyle.Top;
                toolStripContainer.ContentPanel.Controls.Add(header);
                editControls.Insert(0, header);
            }
            toolStripContainer.ContentPanel.Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonOK.Click += (s, e) => Save();
        }

        public Message Message { get { return message; } }
        public IList<PrmDOUserControl> EditControls { get { return editControls; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            PrmDataObject dataObject = new PrmDataObject(message, ObjectContext);
            foreach (PrmDOUserControl control in editControls) control.InitDOControl(dataObject);
            foreach (PrmDOUserControl control in editControls) control.LoadData();
        }

        /// <summary>The patient picked for the message; tells the pages.</summary>
        public void ChangePatient(Guid personUid)
        {
            message.PersonUid = personUid;
            if (PatientChanged != null) PatientChanged(this, new MessagePatientChangedEventArgs(personUid));
        }

        /// <summary>The attachment's clinical data was reconciled into the chart; from then on the patient cannot change.</summary>
        public void Reconcile(AttachmentReconciledArgs.ReconcileType type)
        {
            if (AttachmentReconciled != null) AttachmentReconciled(this, new AttachmentReconciledArgs(type));
            if (PatientChangeDisabled != null) PatientChangeDisabled(this, EventArgs.Empty);
        }

        public bool Save()
        {
            foreach (PrmDOUserControl control in editControls) if (!control.SaveData(false)) return false;
            ObjectContext.SaveChanges(true, 30);
            OnClosingAfterSave(EventArgs.Empty);
            DialogResult = DialogResult.OK;
            return true;
        }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Messages.MessagePropertyEditControls
{
    using cyviRix.Prm.Client.UI.Messaging;

    /// <summary>The message header pane of the message window: patient, recipients, subtype, urgency, reason, due date.</summary>
    public partial class ControlMessage : PrmDOUserControl
    {
        protected Message _message;
        protected FindTextControl _findTextPatient = new FindTextControl { Name = "_findTextPatient", FindTableName = "Patient" };
        protected FindTextControl _findViewUserPrmUserGroup = new FindTextControl { Name = "_findViewUserPrmUserGroup", FindTableName = "ViewFindUserAndUserGroup" };
        protected PrmTextBox _textBoxReason = new PrmTextBox { Name = "_textBoxReason" };
        protected FindTextControl _findMessageSubType = new FindTextControl { Name = "_findMessageSubType", FindTableName = "ListMessageSubType" };
        protected FindTextControl _findUrgency = new FindTextControl { Name = "_findUrgency", FindTableName = "ListUrgency" };
        protected PrmTextBox _textPracticeProvider = new PrmTextBox { Name = "_textPracticeProvider" };
        protected PrmLabel _labelPracticeProvider = new PrmLabel { Name = "_labelPracticeProvider", Text = "Provider" };
        protected PrmLabel _labelDueDate = new PrmLabel { Name = "_labelDueDate", Text = "Due" };
        protected DateTimePicker _findDueDate = new DateTimePicker { Name = "_findDueDate" };

        public ControlMessage()
        {
            Height = 150;
            int y = 4;
            foreach (Control control in new Control[] { _findTextPatient, _findViewUserPrmUserGroup, _findMessageSubType, _findUrgency, _textBoxReason, _labelPracticeProvider, _textPracticeProvider, _labelDueDate, _findDueDate })
            {
                control.Location = new Point(control is Label ? 4 : 100, y);
                control.Width = 300;
                if (!(control is Label)) y += 26;
                Controls.Add(control);
            }
            _findTextPatient.SelectionChanged += (s, e) =>
            {
                FormMessage form = ParentForm as FormMessage;
                if (form != null) form.ChangePatient(_findTextPatient.SelectedGuid);
            };
        }

        public override void LoadData()
        {
            base.LoadData();
            _message = (Message)DataObject.GO;
            Person person = _message.Context.GetObjectFromTable<Person>(_message.PersonUid, ObjectContext.LoadRules.TableAndView);
            if (person != null) _findTextPatient.SetSelectedItemsCollection(new cyviRix.Prm.Client.Data.SelectedItemsCollection { new cyviRix.Prm.Client.Data.SelectedItem { GuidKey = person.PersonUid, Name = person.Name } });
        }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>A phone number with its type; Text is the number.</summary>
    public partial class ControlPhone : UserControl
    {
        private readonly TextBox number = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox type = new ComboBox { Dock = DockStyle.Right, Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };

        public ControlPhone()
        {
            Height = 22;
            type.Items.AddRange(new object[] { "Home", "Work", "Cell" });
            Controls.Add(number);
            Controls.Add(type);
        }

        public string ColumnName { get; set; }
        public string ControlContextKey { get; set; }
        public bool NeverShowInkButton { get; set; }
        public bool RequireBothPhoneTextAndType { get; set; }
        public bool Required { get; set; }

        [Browsable(true)]
        public override string Text { get { return number.Text; } set { number.Text = value; } }
    }
}

namespace cyviRix.Prm.Client.UI.Attachments
{
    /// <summary>Lists an attachment group's attachments with their names, warnings above; saves the name edits.</summary>
    public partial class ControlAttachmentViewer : PrmDOUserControl
    {
        public enum LoadUidType { RelAttachmentGroupUid, AttachmentUid }

        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly TextBox name = new TextBox { Dock = DockStyle.Bottom };
        private readonly Label warnings = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40, ForeColor = Color.DarkRed };
        private readonly Dictionary<string, string> warningTexts = new Dictionary<string, string>();
        private LoadUidType loadType;
        private Guid loadUid;
        private ObjectContext context;

        public ControlAttachmentViewer()
        {
            Controls.Add(list);
            Controls.Add(name);
            Controls.Add(warnings);
            list.SelectedIndexChanged += (s, e) => name.Text = CurrentAttachment == null ? "" : CurrentAttachment.FileName;
            name.TextChanged += (s, e) => { if (CurrentAttachment != null && !IsReadOnly) Modified = true; };
        }

        public RelAttachmentGroup RelAttachmentGroup { get; private set; }
        public Attachment CurrentAttachment { get { return list.SelectedItem as Attachment ?? (list.Items.Count > 0 ? (Attachment)list.Items[0] : null); } }
        public bool IsReadOnly { get { return name.ReadOnly; } set { name.ReadOnly = value; } }
        public bool AllowApproval { get; set; }
        public bool SetTextNameRequired { get; set; } = true;
        public bool SetFindAttachmentTypeRequired { get; set; } = true;
        public bool SaveWhenModified { get; set; }
        public string Warnings { get { return warnings.Text; } }

        public void AttachControlsToForm(IPrmForm form) { context = form == null ? context : form.ObjectContext; }

        public void LoadAttachment(LoadUidType type, Guid uid) { loadType = type; loadUid = uid; }

        /// <summary>Reads the group (or the attachment's group) named by LoadAttachment from the context.</summary>
        public void LoadDataFromAppServer(ObjectContext objectContext, out object dataModel)
        {
            context = objectContext;
            dataModel = loadType == LoadUidType.RelAttachmentGroupUid
                ? objectContext.GetObjectFromTable<RelAttachmentGroup>(loadUid, ObjectContext.LoadRules.TableAndView)
                : objectContext.All<RelAttachmentGroup>().FirstOrDefault(g => g.AttachmentGroup != null && g.AttachmentGroup.AttachmentAttachmentGroup.Any(a => a.AttachmentUid == loadUid));
        }

        public void InitEntityObject(IEntityObject entityObject)
        {
            RelAttachmentGroup = entityObject as RelAttachmentGroup;
            ReloadAttachment();
        }

        protected void ReloadAttachment()
        {
            list.Items.Clear();
            if (RelAttachmentGroup == null) return;
            foreach (AttachmentAttachmentGroup link in RelAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup) list.Items.Add(link.Attachment);
            list.DisplayMember = "FileName";
            if (list.Items.Count > 0) list.SelectedIndex = 0;
        }

        public void AddToWarning(string key, string text)
        {
            if (string.IsNullOrEmpty(text)) warningTexts.Remove(key); else warningTexts[key] = text;
            warnings.Text = string.Join(Environment.NewLine, warningTexts.Values);
        }

        /// <summary>Writes the edited name into the current attachment; a required name left blank refuses.</summary>
        public override bool SaveData(bool bBypassRequiredCheck)
        {
            if (CurrentAttachment == null || IsReadOnly) return true;
            if (SetTextNameRequired && !bBypassRequiredCheck && name.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "The attachment name is required.", "Required Field Error");
                return false;
            }
            CurrentAttachment.FileName = name.Text;
            return base.SaveData(bBypassRequiredCheck);
        }

        public void CheckIfNoAttachments()
        {
            if (RelAttachmentGroup != null && RelAttachmentGroup.AttachmentGroup.AttachmentAttachmentGroup.Count == 0) AddToWarning("NoAttachments", "The message has no attachments left.");
        }

        /// <summary>Keeps the viewer's layout under the given key in the user's settings.</summary>
        public void SaveConfiguration(string key)
        {
            PrmApplication.ApplicationContext.CurrentUser.SetSetting("AttachmentViewer", key, Width + "," + Height, true);
        }

        /// <summary>Links the group to the patient's oldest outstanding order; false when the patient has none.</summary>
        public static bool MoveLinkToAttachment(Form parent, RelAttachmentGroup group, object order, object referral)
        {
            ViewOutstandingOrders first = new ViewOutstandingOrdersFactory(group.Context).Find("PatientUid = {0}", group.PersonUid).OrderBy(o => (DateTime)o.OrderDate).FirstOrDefault();
            if (first == null) return false;
            group.OrderUid = first.RowUid;
            return true;
        }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.DocumentLinking
{
    public enum DocumentLinkingAttachToType { None, PatientAttachment, PatientResultAttachment, PatientProfileImage, VisitAttachment, OrderAttachment, ReferralAttachment, ProviderPatientAttachment }

    public partial class DocumentLinkingDetail
    {
        /// <summary>What the group is attached to: an order, else a visit, else the patient.</summary>
        public static DocumentLinkingAttachToType GetDocumentLinkingAttachToType(RelAttachmentGroup group)
        {
            if (group == null) return DocumentLinkingAttachToType.None;
            if (group.OrderUid != Guid.Empty) return DocumentLinkingAttachToType.OrderAttachment;
            if (group.Visit != null) return DocumentLinkingAttachToType.VisitAttachment;
            return group.PersonUid != Guid.Empty ? DocumentLinkingAttachToType.PatientAttachment : DocumentLinkingAttachToType.None;
        }
    }

    /// <summary>Moves an attachment out of its group into the rejected documents.</summary>
    public partial class MoveAttachmentToRejected : DocumentLinkingDetail
    {
        public MoveAttachmentToRejected(IWin32Window owner, ObjectContext context, Guid attachmentUid)
        {
            foreach (RelAttachmentGroup group in context.All<RelAttachmentGroup>())
            {
                AttachmentAttachmentGroup link = group.AttachmentGroup == null ? null : group.AttachmentGroup.AttachmentAttachmentGroup.FirstOrDefault(a => a.AttachmentUid == attachmentUid);
                if (link == null) continue;
                link.Attachment.Rejected = true;
                group.AttachmentGroup.AttachmentAttachmentGroup.Remove(link);
            }
        }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    public partial class ControlVisitCheckout
    {
        /// <summary>Whether the visit's note may be marked complete: it needs a provider and must not be locked by another user.</summary>
        public static DialogResult OKToMarkCompleted(Control owner, Visit visit, bool showMessages, bool checkRequired)
        {
            if (visit.IsLocked || visit.ProviderUid == Guid.Empty && visit.RenderingProviderUid == Guid.Empty) return DialogResult.No;
            return DialogResult.Yes;
        }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.Voice
{
    /// <summary>Shows a voice attachment's transcription; MergeAndApprove appends it to its visits' notes.</summary>
    public partial class ControlEditTranscriptedInNote : UserControl
    {
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };
        private VoiceAttachment voiceAttachment;

        public ControlEditTranscriptedInNote() { Controls.Add(text); }

        public string ColumnName { get; set; }
        public string ControlContextKey { get; set; }
        public bool ReadOnly { get; set; }

        public VoiceAttachment VoiceAttachment
        {
            get { return voiceAttachment; }
            set
            {
                voiceAttachment = value;
                text.Text = value == null ? "" : value.Transcription;
                if (value != null) ReadOnly = value.Merged;
            }
        }

        /// <summary>False when a visit note is locked by another user; nothing is merged then.</summary>
        public bool MergeAndApprove(bool showMessages, bool complete)
        {
            if (voiceAttachment.VisitVoiceAttachment.Any(v => v.IsLocked)) return false;
            foreach (Visit visit in voiceAttachment.VisitVoiceAttachment) visit.NoteText = (visit.NoteText ?? "") + voiceAttachment.Transcription;
            voiceAttachment.Merged = true;
            return true;
        }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Domain
{
    public partial interface IViewDocumentManagement
    {
        Guid AttachmentUid { get; }
        string FileName { get; }
    }

    public enum SendType { SendDocument, Fax, DirectMail }

    public partial class SendAttachmentErrorMessage
    {
        public SendType SendType { get; set; }
        public string FileName { get; set; }
        public string ErrorText { get; set; }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Infrastructure
{
    public static partial class SendTypeExtensions
    {
        public static string AsText(this SendType type) { return type == SendType.DirectMail ? "Direct Mail" : type.ToString(); }
    }
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.SendDocuments.Service
{
    /// <summary>The client's outbound document send (a server's job): here each document is put in an outbox; one without a file name is reported as an error.</summary>
    public static partial class SendDocumentManagementDocuments
    {
        public static readonly List<IViewDocumentManagement> Outbox = new List<IViewDocumentManagement>();

        public static void SendDocument(IEnumerable<IViewDocumentManagement> documents, Form parent, Guid personUid, Action<SendAttachmentErrorMessage> onError)
        {
            foreach (IViewDocumentManagement document in documents)
            {
                if (string.IsNullOrEmpty(document.FileName)) onError(new SendAttachmentErrorMessage { SendType = SendType.SendDocument, FileName = document.FileName, ErrorText = "The document has no file." });
                else Outbox.Add(document);
            }
        }
    }
}

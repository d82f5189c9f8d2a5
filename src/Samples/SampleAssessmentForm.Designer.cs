using System;
using System.Xml;
using Neo.Core;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Framework.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns.Samples
{
    public class SampleAssessmentForm : System.Windows.Forms.UserControl, cyviRix.Prm.Client.Interfaces.IAssessmentForm, System.IDisposable, cyviRix.Prm.Client.Interfaces.IControl, System.ComponentModel.IComponent
    {
        protected cyviRix.Prm.Client.Interfaces.IVisitNote visitNote;
        protected Neo.Core.ObjectContext readOnlyContext;
        
        #region Form Designer code (Designer created)
        // NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.
		// Do not modify it using the code editor.
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelTextField;
		private System.Windows.Forms.TextBox textField;
		private System.Windows.Forms.GroupBox group;
		private System.Windows.Forms.RadioButton radioNo;
		private System.Windows.Forms.RadioButton radioYes;
		private System.Windows.Forms.GroupBox groupGender;
		private System.Windows.Forms.RadioButton radioFemale;
		private System.Windows.Forms.RadioButton radioMale;
		private System.Windows.Forms.CheckBox checkRequired;
		
		// Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.labelTextField = new System.Windows.Forms.Label();
			this.textField = new System.Windows.Forms.TextBox();
			this.group = new System.Windows.Forms.GroupBox();
			this.radioNo = new System.Windows.Forms.RadioButton();
			this.radioYes = new System.Windows.Forms.RadioButton();
			this.groupGender = new System.Windows.Forms.GroupBox();
			this.radioFemale = new System.Windows.Forms.RadioButton();
			this.radioMale = new System.Windows.Forms.RadioButton();
			this.checkRequired = new System.Windows.Forms.CheckBox();
			this.group.SuspendLayout();
			this.groupGender.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTextField
			// 
			this.labelTextField.AutoSize = true;
			this.labelTextField.Location = new System.Drawing.Point(4, 14);
			this.labelTextField.Name = "labelTextField";
			this.labelTextField.Size = new System.Drawing.Size(70, 13);
			this.labelTextField.TabIndex = 0;
			this.labelTextField.Text = "My Text Field";
			// 
			// textField
			// 
			this.textField.Location = new System.Drawing.Point(101, 11);
			this.textField.Name = "textField";
			this.textField.Size = new System.Drawing.Size(346, 20);
			this.textField.TabIndex = 1;
			// 
			// group
			// 
			this.group.Controls.Add(this.radioNo);
			this.group.Controls.Add(this.radioYes);
			this.group.Location = new System.Drawing.Point(7, 44);
			this.group.Name = "group";
			this.group.Size = new System.Drawing.Size(440, 58);
			this.group.TabIndex = 2;
			this.group.TabStop = false;
			this.group.Text = "Yes or No Question";
			// 
			// radioNo
			// 
			this.radioNo.AutoSize = true;
			this.radioNo.Location = new System.Drawing.Point(163, 22);
			this.radioNo.Name = "radioNo";
			this.radioNo.Size = new System.Drawing.Size(39, 17);
			this.radioNo.TabIndex = 1;
			this.radioNo.TabStop = true;
			this.radioNo.Text = "No";
			this.radioNo.UseVisualStyleBackColor = true;
			// 
			// radioYes
			// 
			this.radioYes.AutoSize = true;
			this.radioYes.Location = new System.Drawing.Point(62, 22);
			this.radioYes.Name = "radioYes";
			this.radioYes.Size = new System.Drawing.Size(43, 17);
			this.radioYes.TabIndex = 0;
			this.radioYes.TabStop = true;
			this.radioYes.Text = "Yes";
			this.radioYes.UseVisualStyleBackColor = true;
			// 
			// groupGender
			// 
			this.groupGender.Controls.Add(this.radioFemale);
			this.groupGender.Controls.Add(this.radioMale);
			this.groupGender.Enabled = false;
			this.groupGender.Location = new System.Drawing.Point(7, 108);
			this.groupGender.Name = "groupGender";
			this.groupGender.Size = new System.Drawing.Size(440, 58);
			this.groupGender.TabIndex = 3;
			this.groupGender.TabStop = false;
			this.groupGender.Text = "Gender";
			// 
			// radioFemale
			// 
			this.radioFemale.AutoSize = true;
			this.radioFemale.Location = new System.Drawing.Point(163, 21);
			this.radioFemale.Name = "radioFemale";
			this.radioFemale.Size = new System.Drawing.Size(59, 17);
			this.radioFemale.TabIndex = 3;
			this.radioFemale.TabStop = true;
			this.radioFemale.Text = "Female";
			this.radioFemale.UseVisualStyleBackColor = true;
			// 
			// radioMale
			// 
			this.radioMale.AutoSize = true;
			this.radioMale.Location = new System.Drawing.Point(62, 21);
			this.radioMale.Name = "radioMale";
			this.radioMale.Size = new System.Drawing.Size(48, 17);
			this.radioMale.TabIndex = 2;
			this.radioMale.TabStop = true;
			this.radioMale.Text = "Male";
			this.radioMale.UseVisualStyleBackColor = true;
			// 
			// checkRequired
			// 
			this.checkRequired.AutoSize = true;
			this.checkRequired.Location = new System.Drawing.Point(7, 173);
			this.checkRequired.Name = "checkRequired";
			this.checkRequired.Size = new System.Drawing.Size(202, 17);
			this.checkRequired.TabIndex = 4;
			this.checkRequired.Text = "You must check me before you leave";
			this.checkRequired.UseVisualStyleBackColor = true;
			// 
			// SampleAssessmentForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.checkRequired);
			this.Controls.Add(this.groupGender);
			this.Controls.Add(this.group);
			this.Controls.Add(this.textField);
			this.Controls.Add(this.labelTextField);
			this.Name = "SampleAssessmentForm";
			this.Size = new System.Drawing.Size(450, 380);
			this.group.ResumeLayout(false);
			this.group.PerformLayout();
			this.groupGender.ResumeLayout(false);
			this.groupGender.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

        #region IAssessmentForm Members
        public SampleAssessmentForm()
		{
            InitializeComponent();
		}

        public void InitParams(IVisitNote visitNote, ObjectContext readOnlyContext, string formLayoutData)
        {
            this.visitNote = visitNote;
            this.readOnlyContext = readOnlyContext;
        }

        public void LoadData(IVisitAssessmentForm vaf)
        {
            // Check for Gender
            if (visitNote.Patient.Person.GenderUid == SystemGuid.ListGenderMale)
            {
                this.radioMale.Checked = true;
            }
            else if(visitNote.Patient.Person.GenderUid == SystemGuid.ListGenderFemale)
            {
                this.radioFemale.Checked = true;
            }
            
            XmlDocument xmlData = vaf.XmlData;
            if (xmlData.DocumentElement != null)
            {
                XmlElement node = (XmlElement) xmlData.SelectSingleNode("//data");
                this.textField.Text = node.GetAttribute("text");
                bool yesno = XmlUtil.GetAttributeValue(node, "yesno", false);
                if (yesno)
                {
                    this.radioYes.Checked = true;
                }
                else
                {
                    this.radioNo.Checked = true;
                }
                this.checkRequired.Checked = true;
            }
        }

        public bool SaveData(bool bBypassRequiredCheck, VisitAssessmentForm vaf)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("data");
            xmlDoc.AppendChild(root);
            root.SetAttribute("text", this.textField.Text);
            root.SetAttribute("yesno", this.radioYes.Checked ? "True" : "False");

            vaf.Data = xmlDoc.OuterXml;
            vaf.Text = String.Format("The text was {0}.  The result is {1}.", this.textField.Text, this.radioYes.Checked ? "Yes" : "No");

            if (!bBypassRequiredCheck && !this.checkRequired.Checked)
            {
                MessageBox.Show(this, "You must check the required checbox", "Required Field Missing");
                return false;
            }
            return true;
            
        }

        [Description("Get or set readonly.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get;
            set;
        }

        public void LoadAddendum(XmlElement addendum)
        {
        }

        #region IControl Members
        #region IControl Members

        string cyviRix.Prm.Client.Interfaces.IControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        #endregion
        #endregion
        #endregion
    }
}

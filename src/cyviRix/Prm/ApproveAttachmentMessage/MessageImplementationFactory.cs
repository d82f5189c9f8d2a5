/*
 * Provides objects, edit controls and text for the message type given to the constructor, and
 * handles only the approve-attachment type whose uid equals MessageAA.MessageType. CreateObject,
 * GetEditControl and GetMessageTypeObject throw ApplicationException for any other type. Deletion,
 * update pages, detail and content all go through GetMessageTypeObject, so they throw as well.
 * That lookup loads the MessageAA that has the message's MessageUid, in the message's own object
 * context.
 */
using System;
using System.Collections;

using Neo.Core;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;

namespace cyviRix.Prm.ApproveAttachmentMessage
{
	public class MessageImplementationFactory : IMessageImplementationFactory
	{
		/// <summary>
		/// Fixed at construction; every method compares its MessageTypeUid with
		/// MessageAA.MessageType.
		/// </summary>
		private ListMessageType		oMessageType;

		public MessageImplementationFactory(ListMessageType oType)
		{
			oMessageType = oType;
		}

		public IMessageImpl CreateObject(ObjectContext context,Guid pk)
		{
			IMessageImpl ret = null;

			if(MessageAA.MessageType.Equals(oMessageType.MessageTypeUid))
			{
				// The new MessageAA gets the given primary key, and GetMessageTypeObject later
				// finds it by MessageUid.
				ret = (IMessageImpl)context.CreateObject(typeof(MessageAA),pk);
			}
			else
			{
				throw new ApplicationException(GetType().AssemblyQualifiedName + " does not implement messages of type: " + oMessageType.ToString());
			}

			return ret;
		}

		public void DeleteObject(Message msg)
		{
			// When no MessageAA is found for the message, nothing is deleted and no error is
			// raised.
			GetMessageTypeEO(msg)?.Delete();
		}

		public object GetEditControl(Message m)
		{
			object ret = null;

			if(MessageAA.MessageType.Equals(oMessageType.MessageTypeUid))
			{
				ret = new ControlMessageAA();
			}
			else
			{
				throw new ApplicationException(GetType().AssemblyQualifiedName + " does not implement messages of type: " + oMessageType.ToString());
			}


			return ret;
		}

		public IList GetMesageUpdatePages(Message m)
		{
			ArrayList ret = new ArrayList();

			MessageAA msg = (MessageAA)GetMessageTypeEO(m);
			if(msg != null)
			{
				// The Attachment Group takes precedence
				if(msg.RelAttachmentGroup != null)
				{
					EditMessageAAControl control = new EditMessageAAControl();
					Client.UI.BaseControls.PrmTabPage tabPage = new Client.UI.BaseControls.PrmTabPage();
					// Both branches use the same tab name and title, so callers see one
					// Attachments tab whichever control it holds.
					tabPage.Name = "_tabPageAttachment";
					tabPage.Text = "Attachments";
					control.Dock = System.Windows.Forms.DockStyle.Fill;
					tabPage.Controls.Add(control);
					ret.Add(tabPage);
				}
				else if(msg.VoiceAttachment != null)
				{
					EditMessageAAControlTranscription control = new EditMessageAAControlTranscription();
					Client.UI.BaseControls.PrmTabPage tabPage = new Client.UI.BaseControls.PrmTabPage();
					tabPage.Name = "_tabPageAttachment";
					tabPage.Text = "Attachments";
					control.Dock = System.Windows.Forms.DockStyle.Fill;
					tabPage.Controls.Add(control);
					ret.Add(tabPage);
				}
			}

			return ret;
		}

		public string GetMessageDetail(IMessage m)
		{
			IEntityObject eo = GetMessageTypeEO(m);
			if(eo == null)
			{
				// Without a MessageAA, the detail falls back to the message header.
				return m.Header;
			}

			// Reads Notes through the generic property accessor on the entity object.
			return (string)eo.GetProperty("Notes");
		}

		public string GetMessageContent(IMessage m)
		{
			IEntityObject eo = GetMessageTypeEO(m);
			if(eo == null)
			{
				return "";
			}

			// Looks up the MessageAA a second time to get its HTML content.
			return GetMessageTypeObject(m).GetContentAsHtml();
		}

		public IEntityObject GetMessageTypeEO(IMessage m)
		{
			return (IEntityObject)GetMessageTypeObject(m);
		}

		public IMessageImpl GetMessageTypeObject(IMessage m)
		{
			if(MessageAA.MessageType.Equals(oMessageType.MessageTypeUid))
			{
				MessageAAFactory factory = new MessageAAFactory(m.Context);
				// The MessageAA is found by the same key as its message, MessageUid, in the
				// message's context.
				return (IMessageImpl)factory.FindObject(m.MessageUid);
			}

			throw new ApplicationException(GetType().AssemblyQualifiedName + " does not implement messages of type: " + oMessageType.ToString());
		}	
	}
}

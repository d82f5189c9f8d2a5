/*
 * Imports a document through the shared SOCDocument import, after choosing the C-CDA section
 * identifier on the inherited CdaSectionUid.
 */
using System;
using System.Windows.Forms;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.AddIns
{
	public class CCDA_CCD : SOCDocument
	{
		public override bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out System.Collections.Generic.Dictionary<string, object> structuredData) 
		{
			// Set first so base.Import runs with the C-CDA section value and not the C32 one.
			CdaSectionUid = SystemGuid.CdaSectionCcda;
			return base.Import (out attachmentInfos, ref attachmentTypeUid, out includeInSummary, out structuredData);
		}
	}
}

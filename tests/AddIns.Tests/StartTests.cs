using System;
using System.Collections.Generic;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Xunit;

namespace AddIns.Tests {
	public class StartTests {
		[Fact]
		public void VoiceCaptureGivesOneDictationAttachment() {
			IAddInAttachment addIn = new VoiceCapture();
			addIn.Init(new ListAddIn(), null);
			Guid type = Guid.Empty;
			Assert.True(addIn.Import(out IAddIn_AttachmentInfo[] infos, ref type, out bool summary, out Dictionary<string, object> data));
			Assert.Equal(SystemGuid.AttachmentType_Dictation, type);
			Assert.Equal(new[] { "voice/wav" }, Array.ConvertAll(infos, i => i.filename + "/" + i.contentType));
		}
	}
}

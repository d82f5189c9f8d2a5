// Stand-in for the EHR client's list tables that the TWAIN scan dialog picks from: the attachment
// types and the miscellaneous lists (the image formats are the ListMisc rows of ListType "ImageFormat",
// whose Tag is the format: jpg, bmp, gif, png, tif, pdf).
using Neo.Core;

namespace cyviRix.Prm.BusinessObject {
	public partial class ListAttachmentType : EntityObject {
		public string Name { get; set; }
	}

	public partial class ListMisc : EntityObject {
		public string ListType { get; set; }
		public string Name { get; set; }
		public string Tag { get; set; }
	}
}

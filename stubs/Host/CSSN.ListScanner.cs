// Stand-in for the EHR client's scanner list table (cyviRix.Prm.BusinessObject.ListScanner: the
// scanners installed on each workstation) and the dynamic-object base its rows convert to.
using Neo.Core;
using Neo.Core.DynamicObject;

namespace Neo.Core.DynamicObject {
	public partial class GeneralObject : EntityObject { }
}

namespace cyviRix.Prm.BusinessObject {
	public partial class ListScanner : GeneralObject {
		public string Name { get; set; }
		public string MachineName { get; set; }
	}

	public partial class ListScannerFactory : EntityFactory<ListScanner> {
		public ListScannerFactory(ObjectContext context) : base(context) { }
	}
}

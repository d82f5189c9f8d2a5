// Stand-in for the EHR client's HL7 interface rows the Canfield Mirror add-in links patients with
// (HL7Partner, HL7IdMap and their factories) and for the framework's object-context factory
// (cyviRix.Framework.NeoWrapper.ObjectContextFactory), over the in-memory Neo stand-in.
using System;
using cyviRix.Framework.Context;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject {
	/// <summary>An outside system the client exchanges ids with, e.g. ExternalId "Canfield".</summary>
	public partial class HL7Partner : EntityObject {
		public Guid HL7PartnerUid { get => RowUid; set => RowUid = value; }
		public string ExternalId { get; set; }
		public string Name { get; set; }
	}

	public partial class HL7PartnerFactory : EntityFactory<HL7Partner> {
		public HL7PartnerFactory(ObjectContext context) : base(context) { }
	}

	/// <summary>Links a client row (InternalUid) to its id in a partner's system.</summary>
	public partial class HL7IdMap : EntityObject {
		public string ExternalId { get; set; }
		public string MapType { get; set; }
		public Guid InternalUid { get; set; }
		public HL7Partner HL7Partner { get; set; }
		public Guid HL7PartnerUid => HL7Partner?.HL7PartnerUid ?? Guid.Empty;
	}

	public partial class HL7IdMapFactory : EntityFactory<HL7IdMap> {
		public HL7IdMapFactory(ObjectContext context) : base(context) { }
	}
}

namespace cyviRix.Framework.NeoWrapper {
	public static partial class ObjectContextFactory {
		public static ObjectContext CreateDefaultObjectContext(PrmServer server, object options) { return new ObjectContext(); }
	}
}

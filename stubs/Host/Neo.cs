// Stand-in for the client's Neo object framework (Neo.Core): an in-memory object context with
// factories over one table per entity type, shared by every context as a database would be.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Neo.Core {
	public partial interface IEntityObject {
		ObjectContext Context { get; }
	}

	/// <summary>Base of every stand-in business object: a row with a uid in a context.</summary>
	public partial class EntityObject : IEntityObject {
		public Guid RowUid { get; set; } = Guid.NewGuid();
		public ObjectContext Context { get; set; }
		public virtual void Delete() { Context?.Delete(this); }
	}

	public partial interface IEntityObjectList<T> : IEnumerable<T> {
		int Count { get; }
		T this[int index] { get; }
	}

	public partial class EntityObjectList<T> : List<T>, IEntityObjectList<T> {
		public EntityObjectList() { }
		public EntityObjectList(IEnumerable<T> items) : base(items) { }
	}

	public partial class ObjectContext : IDisposable {
		public enum LoadRules { TableAndView, Optimistic }

		static readonly Dictionary<Type, List<EntityObject>> tables = new Dictionary<Type, List<EntityObject>>();

		/// <summary>The rows of one entity type (the stand-in's "table").</summary>
		public static List<EntityObject> Table(Type type) {
			lock (tables) {
				if (!tables.TryGetValue(type, out List<EntityObject> rows)) tables[type] = rows = new List<EntityObject>();
				return rows;
			}
		}

		public IEnumerable<T> All<T>() where T : EntityObject {
			foreach (EntityObject row in Table(typeof(T)).ToList()) { row.Context = row.Context ?? this; yield return (T)row; }
		}

		public T Add<T>(T row) where T : EntityObject {
			row.Context = this;
			Table(row.GetType()).Add(row);
			return row;
		}

		public void Delete(EntityObject row) { Table(row.GetType()).Remove(row); }

		public T CreateObject<T>(Guid uid) where T : EntityObject, new() {
			return Add(new T { RowUid = uid == Guid.Empty ? Guid.NewGuid() : uid });
		}

		public T GetObjectFromTable<T>(Guid uid, LoadRules rules) where T : EntityObject {
			return All<T>().FirstOrDefault(o => o.RowUid == uid);
		}

		public int SaveChanges() { return 0; }
		public int SaveChanges(bool a, int timeout, object b, object c) { return SaveChanges(); }
		public void Dispose() { }
	}

	/// <summary>Factory over one entity table: find by uid, by a Neo condition such as "Name={0} and MachineName={1}", or create.</summary>
	public partial class EntityFactory<T> where T : EntityObject, new() {
		protected readonly ObjectContext context;
		public EntityFactory(ObjectContext context) { this.context = context ?? new ObjectContext(); }

		public T FindObject(Guid uid) { return context.GetObjectFromTable<T>(uid, ObjectContext.LoadRules.TableAndView); }
		public EntityObjectList<T> FindAllObjects() { return new EntityObjectList<T>(context.All<T>()); }
		public EntityObjectList<T> Find(string where, params object[] args) { return new EntityObjectList<T>(context.All<T>().Where(o => Condition.Matches(o, where, args))); }
		public T FindFirst(string where, params object[] args) { return Find(where, args).FirstOrDefault(); }
		public T CreateObject() { return context.CreateObject<T>(Guid.Empty); }
	}

	/// <summary>
	/// Evaluates a Neo find condition on one row: comparisons (=, !=, &lt;, &lt;=, &gt;, &gt;=) of dotted
	/// property paths with {n} parameters or literals, joined by and/or, with parentheses.
	/// </summary>
	public static partial class Condition
	{
		public static bool Matches(object row, string where, object[] args)
		{
			if (string.IsNullOrWhiteSpace(where)) return true;
			List<string> tokens = Regex.Matches(where, @"\(|\)|!=|<=|>=|=|<|>|'[^']*'|[^\s()=<>!]+").Cast<Match>().Select(m => m.Value).ToList();
			int position = 0;
			return Or(row, tokens, ref position, args);
		}

		public static object Value(object row, string path)
		{
			object value = row;
			foreach (string name in path.Split('.'))
			{
				if (value == null) return null;
				PropertyInfo property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				value = property == null ? null : property.GetValue(value, null);
			}
			return value;
		}

		private static bool Or(object row, List<string> tokens, ref int position, object[] args)
		{
			bool result = And(row, tokens, ref position, args);
			while (position < tokens.Count && tokens[position].Equals("or", StringComparison.OrdinalIgnoreCase))
			{
				position++;
				result |= And(row, tokens, ref position, args);
			}
			return result;
		}

		private static bool And(object row, List<string> tokens, ref int position, object[] args)
		{
			bool result = Term(row, tokens, ref position, args);
			while (position < tokens.Count && tokens[position].Equals("and", StringComparison.OrdinalIgnoreCase))
			{
				position++;
				result &= Term(row, tokens, ref position, args);
			}
			return result;
		}

		private static bool Term(object row, List<string> tokens, ref int position, object[] args)
		{
			if (tokens[position] == "(")
			{
				position++;
				bool inner = Or(row, tokens, ref position, args);
				position++;
				return inner;
			}
			object left = Value(row, tokens[position]);
			string op = tokens[position + 1];
			object right = Operand(tokens[position + 2], args);
			position += 3;
			int order = Compare(left, right);
			switch (op)
			{
				case "=": return order == 0;
				case "!=": return order != 0;
				case "<": return order < 0;
				case "<=": return order <= 0;
				case ">": return order > 0;
				default: return order >= 0;
			}
		}

		private static object Operand(string token, object[] args)
		{
			Match parameter = Regex.Match(token, @"^\{(\d+)\}$");
			if (parameter.Success) return args[int.Parse(parameter.Groups[1].Value)];
			return token.Trim('\'');
		}

		private static int Compare(object left, object right)
		{
			if (left is NeoDate) left = ((NeoDate)left).HasValue ? (object)((NeoDate)left).Value : null;
			if (right is NeoDate) right = ((NeoDate)right).HasValue ? (object)((NeoDate)right).Value : null;
			if (left == null || right == null) return left == null && right == null ? 0 : left == null ? -1 : 1;
			decimal l, r;
			if (left is DateTime || right is DateTime) return Convert.ToDateTime(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDateTime(right, CultureInfo.InvariantCulture));
			if (decimal.TryParse(Convert.ToString(left, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out l)
				&& decimal.TryParse(Convert.ToString(right, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out r)) return l.CompareTo(r);
			return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>A nullable date as the client's business objects carry it.</summary>
	[Serializable]
	public partial struct NeoDate : IConvertible {
		readonly DateTime? value;
		public NeoDate(DateTime? value) { this.value = value; }
		public bool HasValue => value.HasValue;
		public DateTime Value => value.Value;
		public static NeoDate Today => new NeoDate(DateTime.Today);
		public string ToShortDateString() => value.HasValue ? value.Value.ToShortDateString() : "";
		public string ToString(string format) => value.HasValue ? value.Value.ToString(format) : "";
		public override string ToString() => value.HasValue ? value.Value.ToString() : "";
		public static implicit operator NeoDate(DateTime? d) => new NeoDate(d);
		public static implicit operator NeoDate(DateTime d) => new NeoDate(d);
		public static implicit operator DateTime(NeoDate d) => d.value ?? DateTime.MinValue;
		public static implicit operator DateTime?(NeoDate d) => d.value;

		TypeCode IConvertible.GetTypeCode() => TypeCode.DateTime;
		DateTime IConvertible.ToDateTime(IFormatProvider provider) => value ?? DateTime.MinValue;
		string IConvertible.ToString(IFormatProvider provider) => ToString();
		object IConvertible.ToType(Type conversionType, IFormatProvider provider) => conversionType == typeof(string) ? ToString() : (object)(value ?? DateTime.MinValue);
		bool IConvertible.ToBoolean(IFormatProvider provider) => throw new InvalidCastException();
		byte IConvertible.ToByte(IFormatProvider provider) => throw new InvalidCastException();
		char IConvertible.ToChar(IFormatProvider provider) => throw new InvalidCastException();
		decimal IConvertible.ToDecimal(IFormatProvider provider) => throw new InvalidCastException();
		double IConvertible.ToDouble(IFormatProvider provider) => throw new InvalidCastException();
		short IConvertible.ToInt16(IFormatProvider provider) => throw new InvalidCastException();
		int IConvertible.ToInt32(IFormatProvider provider) => throw new InvalidCastException();
		long IConvertible.ToInt64(IFormatProvider provider) => throw new InvalidCastException();
		sbyte IConvertible.ToSByte(IFormatProvider provider) => throw new InvalidCastException();
		float IConvertible.ToSingle(IFormatProvider provider) => throw new InvalidCastException();
		ushort IConvertible.ToUInt16(IFormatProvider provider) => throw new InvalidCastException();
		uint IConvertible.ToUInt32(IFormatProvider provider) => throw new InvalidCastException();
		ulong IConvertible.ToUInt64(IFormatProvider provider) => throw new InvalidCastException();
	}
}

namespace Neo.Core.Qualifiers {
	/// <summary>A find condition: "a = {0} and b = {1}" with its parameters.</summary>
	public partial class DynamicQualifier {
		readonly List<string> columns = new List<string>();
		readonly List<object> values = new List<object>();
		public string QualifierFormat => string.Join(" and ", columns.Select((c, i) => c + " = {" + i + "}"));
		public object Parameters => values.ToArray();
		public void AppendCondition(string column, object value) { columns.Add(column); values.Add(value); }
	}
}

using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddIns.Tests {
	/// <summary>Answers the dialogs an add-in opens, as the user would, while the add-in's call runs.</summary>
	static class Ui {
		/// <summary>Once a form of type T (with that title, if given) is open, runs <paramref name="answer"/> on it, within the dialog's own message loop.</summary>
		public static void WhenShown<T>(Action<T> answer, string title = null) where T : Form {
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (title == null || f.Text == title));
				if (form == null) return;
				timer.Stop();
				timer.Dispose();
				answer(form);
			};
			timer.Start();
		}

		/// <summary>Calls the add-in's Import as the client does, handing it an attachment type it may change; <paramref name="type"/> is what it handed back.</summary>
		public static bool Import(IAddInAttachment addIn, out IAddIn_AttachmentInfo[] infos, out Guid type) {
			type = Guid.NewGuid();
			return addIn.Import(out infos, ref type, out bool summary, out System.Collections.Generic.Dictionary<string, object> data);
		}

		/// <summary>Calls a method of the object (or, given a type, a static method of the type), whatever its access.</summary>
		public static object Call(object target, string method, params object[] args) {
			Type type = target as Type ?? target.GetType();
			return type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).Invoke(target is Type ? null : target, args);
		}

		/// <summary>The instance field of that name, declared by the type or a base type, whatever its access.</summary>
		public static FieldInfo Field(Type type, string name) {
			for (; type != null; type = type.BaseType) {
				FieldInfo f = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (f != null) return f;
			}
			return null;
		}

		/// <summary>The text of a message box as Mono shows it.</summary>
		public static string MessageText(Form box) { return Convert.ToString(box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box)); }

		/// <summary>The control and all the controls inside it.</summary>
		public static System.Collections.Generic.IEnumerable<Control> All(Control control) {
			foreach (Control child in control.Controls) {
				yield return child;
				foreach (Control inner in All(child)) yield return inner;
			}
		}
	}
}

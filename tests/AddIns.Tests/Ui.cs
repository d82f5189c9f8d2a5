using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddIns.Tests {
	/// <summary>Answers the dialogs an add-in opens, as the user would, while the add-in's call runs.</summary>
	static class Ui {
		/// <summary>Once a form of type T is open, runs <paramref name="answer"/> on it (within the dialog's own message loop).</summary>
		public static void WhenShown<T>(Action<T> answer) where T : Form {
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
				if (form == null) return;
				timer.Stop();
				timer.Dispose();
				answer(form);
			};
			timer.Start();
		}

		/// <summary>Closes the next message box (or any other form of that kind) with its default button.</summary>
		public static void DismissNext(Func<Form, bool> which) {
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && which(f));
				if (form == null) return;
				timer.Stop();
				timer.Dispose();
				form.DialogResult = DialogResult.OK;
			};
			timer.Start();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DalteRia.Tests
{
	/// <summary>
	/// Drives the modal forms a wizard shows, as a user would: each step runs on a timer tick of the
	/// UI thread and is retried until it returns true. Message boxes are answered with their first
	/// button and their texts kept.
	/// </summary>
	sealed class FormDriver : IDisposable
	{
		readonly Timer m_timer = new Timer { Interval = 50 };
		readonly Queue<Func<bool>> m_steps;
		public readonly List<string> Messages = new List<string>();
		readonly DateTime m_deadline = DateTime.Now.AddSeconds(60);
		Form m_top;
		DateTime m_shown;

		/// <summary>What stopped the drive: a step's exception, or the time running out.</summary>
		public Exception Error { get; private set; }

		public FormDriver(params Func<bool>[] steps)
		{
			m_steps = new Queue<Func<bool>>(steps);
			m_timer.Tick += delegate { Tick(); };
			m_timer.Start();
		}

		/// <summary>True when every step ran (the last one may be a click whose form has closed since).</summary>
		public bool Done { get { return m_steps.Count == 0 || (m_steps.Count == 1 && m_steps.Peek()()); } }

		void Tick()
		{
			try
			{
				Step();
			}
			catch (Exception e)
			{
				Stop(e);
			}
			if (DateTime.Now > m_deadline && Error == null)
				Stop(new TimeoutException("Steps left: " + m_steps.Count + "; buttons: " + (Top == null ? "" : string.Join(", ", AllButtons(Top)))));
		}

		/// <summary>Closes every form, so that the wizard returns and the test fails with the error.</summary>
		void Stop(Exception e)
		{
			Error = e;
			m_steps.Clear();
			foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Reverse().ToList())
				f.Close();
		}

		void Step()
		{
			Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
			if (box != null)
			{
				FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Messages.Add(text == null ? box.Text : (string)text.GetValue(box));
				Button btn = box.Controls.OfType<Button>().FirstOrDefault();
				if (btn != null) btn.PerformClick(); else box.Close();
				return;
			}
			// A form is driven once it has been shown for a moment, its Load handlers done.
			Form top = Top;
			if (top != m_top)
			{
				m_top = top;
				m_shown = DateTime.Now;
			}
			if (top != null && DateTime.Now - m_shown > TimeSpan.FromMilliseconds(200) && m_steps.Count > 0 && m_steps.Peek()())
				m_steps.Dequeue();
		}

		public void Dispose() { m_timer.Dispose(); }

		static IEnumerable<string> AllButtons(Control c)
		{
			foreach (Control x in c.Controls)
			{
				if ((x is Button || x.Name.StartsWith("pnlStep")) && x.Visible)
					yield return x.Name + (x.Enabled ? "" : "(disabled)");
				foreach (string s in AllButtons(x))
					yield return s;
			}
		}

		static Form Top { get { return System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible); } }

		public static T Find<T>(string name) where T : Control
		{
			Form top = Top;
			return top == null ? null : top.Controls.Find(name, true).OfType<T>().FirstOrDefault(c => c.Visible);
		}

		public static Func<bool> Set(string name, string text)
		{
			return () => { var c = Find<Control>(name); if (c == null) return false; c.Text = text; return true; };
		}

		public static Func<bool> Click(string name)
		{
			return Press(() => { var b = Find<Button>(name); return b != null && b.Enabled ? b : null; });
		}

		public static Func<bool> Check(string list, params string[] items)
		{
			return () =>
			{
				var l = Find<CheckedListBox>(list);
				if (l == null || l.Items.Count == 0) return false;
				foreach (string i in items)
				{
					// As a click does: the item checked and selected.
					int idx = l.Items.IndexOf(i);
					l.SetItemChecked(idx, true);
					l.SelectedIndex = -1;
					l.SelectedIndex = idx;
				}
				return true;
			};
		}

		/// <summary>Finish: the last page's button, once it reads Finish.</summary>
		public static Func<bool> Finish(string name = "butCancelFinish")
		{
			return Press(() => { var b = Find<Button>(name); return b != null && b.Enabled && b.Text == "&Finish" ? b : null; });
		}

		/// <summary>
		/// Clicks the button once it is there, from the message loop rather than the timer, so that a
		/// dialog the click opens is driven too; the step ends when the click has been handled.
		/// </summary>
		static Func<bool> Press(Func<Button> find)
		{
			bool queued = false, done = false;
			return () =>
			{
				if (queued)
					return done;
				Button b = find();
				if (b == null)
					return false;
				queued = true;
				b.BeginInvoke((Action)(() => { done = true; b.PerformClick(); }));
				return false;
			};
		}

		public static Func<bool> Select(string name, string item)
		{
			return () => { var c = Find<ComboBox>(name); if (c == null || !c.Items.Contains(item)) return false; c.SelectedItem = item; return true; };
		}

		public static Func<bool> Do(Func<bool> action) { return action; }

		/// <summary>Checks a radio button, as a click does.</summary>
		public static Func<bool> Choose(string name)
		{
			return () => { var r = Find<RadioButton>(name); if (r == null || !r.Enabled) return false; r.Checked = true; return true; };
		}

		/// <summary>Asserts that Next is refused on the page that shows the named control.</summary>
		public static Func<bool> NextRefusedWith(string control)
		{
			return () => { if (Find<Control>(control) == null) return false; Xunit.Assert.False((Find<Button>("butNext") ?? Find<Button>("cmdNext")).Enabled); return true; };
		}
	}
}

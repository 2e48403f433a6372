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

		/// <summary>What stopped the drive: a step's exception, or the time running out.</summary>
		public Exception Error { get; private set; }

		public FormDriver(params Func<bool>[] steps)
		{
			m_steps = new Queue<Func<bool>>(steps);
			m_timer.Tick += delegate { Tick(); };
			m_timer.Start();
		}

		public bool Done { get { return m_steps.Count == 0; } }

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
				Stop(new TimeoutException("Steps left: " + m_steps.Count));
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
			if (m_steps.Count > 0 && m_steps.Peek()())
				m_steps.Dequeue();
		}

		public void Dispose() { m_timer.Dispose(); }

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
			return () => { var b = Find<Button>(name); if (b == null || !b.Enabled) return false; b.PerformClick(); return true; };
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
		public static Func<bool> Finish()
		{
			return () => { var b = Find<Button>("butCancelFinish"); if (b == null || b.Text != "&Finish") return false; b.PerformClick(); return true; };
		}

		public static Func<bool> Select(string name, string item)
		{
			return () => { var c = Find<ComboBox>(name); if (c == null || !c.Items.Contains(item)) return false; c.SelectedItem = item; return true; };
		}

		public static Func<bool> Do(Func<bool> action) { return action; }

		/// <summary>Asserts that Next is refused on the page that shows the named control.</summary>
		public static Func<bool> NextRefusedWith(string control)
		{
			return () => { if (Find<Control>(control) == null) return false; Xunit.Assert.False(Find<Button>("butNext").Enabled); return true; };
		}
	}
}

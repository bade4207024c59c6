using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Client.Tests
{
    /// <summary>
    /// Drives the client's windows as a user would: finds a toolbar item by its caption, waits for a condition, and
    /// answers the modal boxes and file dialogs the job opens (in the order given) while the test waits.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly Queue<string> m_answers;
        private readonly HashSet<Form> m_answered = new HashSet<Form>();

        /// <summary>
        /// The texts of the message boxes answered, in order (marked when a box was not shown on the windows' thread)
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        /// <summary>
        /// answers: a button's caption ("Yes", "OK") for a message box, a file path for a file dialog
        /// </summary>
        public FormDriver(params string[] answers)
        {
            m_answers = new Queue<string>(answers);
            m_timer.Tick += delegate { Answer(); };
            m_timer.Start();
        }

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (m_answered.Contains(form) || !form.Visible || m_answers.Count == 0)
                    continue;
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                // the file dialogs are WinForms' own windows; the client's windows have combo boxes of their own
                ComboBox fileName = form.GetType().Assembly != typeof(Form).Assembly ? null : Find<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (text == null && fileName == null)
                    continue;
                m_answered.Add(form);
                string answer = m_answers.Dequeue();
                if (text != null)
                    Messages.Add((form.InvokeRequired ? "(не в потоке окон) " : "") + text.GetValue(form));
                else
                    fileName.Text = answer;
                Find<Button>(form, b => text == null ? b.Text == "Save" || b.Text == "Open" : b.Text == answer).PerformClick();
            }
        }

        private static T Find<T>(Control parent, Predicate<T> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T;
                if (found == null || !match(found))
                    found = Find(control, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The toolbar item (or an item of its drop-downs) with the caption, in the window
        /// </summary>
        public static ToolStripItem Tool(Control parent, string caption)
        {
            ToolStrip strip = Find<ToolStrip>(parent, s => Tool(s.Items, caption) != null);
            return strip == null ? null : Tool(strip.Items, caption);
        }

        private static ToolStripItem Tool(ToolStripItemCollection items, string caption)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripItem found = item.Text == caption ? item
                    : item is ToolStripDropDownItem ? Tool(((ToolStripDropDownItem)item).DropDownItems, caption) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Lets the window work until the condition holds (at most a minute)
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// A timer that, once started, cancels every dictionary picker (FormDictionaryContent) that opens
        /// </summary>
        public static System.Windows.Forms.Timer PickerCanceller()
        {
            System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer { Interval = 100 };
            cancel.Tick += delegate
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    if (open is LanvoNo.SmartBudget.Forms.FormDictionaryContent)
                        open.DialogResult = DialogResult.Cancel;
            };
            return cancel;
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}

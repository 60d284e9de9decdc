using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace voucher.Tests
{
    /// <summary>
    /// Answers the modal dialogs and message boxes that the program opens, as a user would: a timer
    /// on the test's thread finds the open modal form, records its text, and runs the next queued
    /// handler or closes it with Reply.
    /// </summary>
    public static class Dialogs
    {
        public static readonly List<string> Seen = new List<string>();
        public static DialogResult Reply = DialogResult.OK;
        static readonly Queue<Action<Form>> handlers = new Queue<Action<Form>>();
        static Timer timer;

        public static void Start()
        {
            if (timer != null) timer.Dispose();
            Seen.Clear();
            handlers.Clear();
            Reply = DialogResult.OK;
            timer = new Timer { Interval = 50 };
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>The next modal form is handed to this action, which fills it and closes it.</summary>
        public static void Next(Action<Form> handler) { handlers.Enqueue(handler); }

        public static string Last { get { return Seen.Count == 0 ? null : Seen[Seen.Count - 1]; } }

        static void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (!f.Modal || !f.Visible) continue;
                timer.Stop();
                try
                {
                    Seen.Add(TextOf(f));
                    if (handlers.Count > 0) handlers.Dequeue()(f);
                    else { f.DialogResult = Reply; f.Close(); }
                }
                finally { timer.Start(); }
                return;
            }
        }

        /// <summary>A message box's message, or a form's caption and labels.</summary>
        public static string TextOf(Form f)
        {
            var field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) return (string)field.GetValue(f);
            string text = f.Text;
            foreach (Control c in All(f)) if (c is Label) text += "\n" + c.Text;
            return text;
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            foreach (Control c in All(parent)) if (c.Name == name && c is T) return (T)c;
            throw new InvalidOperationException("no control " + name + " on " + parent.Name);
        }

        public static void Click(Control parent, string buttonName) { Find<Button>(parent, buttonName).PerformClick(); }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: while an action runs, a timer on the test's
    /// thread hands each form that opens to a handler once, from the form's own message loop so
    /// that the handler may open dialogs in turn, and answers message boxes with OK, keeping their
    /// texts. A handler's failure closes its form and fails the run.
    /// </summary>
    static class Ui
    {
        public static List<string> Messages = new List<string>();

        public static void Run(Action action, Action<Form> handler = null)
        {
            Messages.Clear();
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            HashSet<Form> seen = new HashSet<Form>();
            Exception failure = null;
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f) && !before.Contains(f)).ToList())
                {
                    seen.Add(form);
                    if (form is FastDupeCheck.Main)
                        continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(form));
                        form.DialogResult = DialogResult.OK;
                    }
                    else if (handler != null)
                        form.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                handler(form);
                            }
                            catch (Exception ex)
                            {
                                failure = failure ?? ex;
                                form.Close();
                            }
                        }));
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
                // Dialogs are disposed while their owner lives: Mono's finalizer would lay out a disposed owner.
                foreach (Form form in seen.Where(f => !(f is FastDupeCheck.Main)))
                    form.Dispose();
            }
            if (failure != null)
                throw new Exception("a dialog's handler failed", failure);
        }

        public static T Control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string name)
        {
            Control<Button>(form, name).PerformClick();
        }

        /// <summary>Calls a private method of the object.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}

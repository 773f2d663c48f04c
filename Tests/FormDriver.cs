using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MireRex.Tests
{
    /// <summary>
    /// Drives a real form as its user does: calls its handlers, and answers the modal message
    /// boxes they show (keeping their texts) so the handler can go on.
    /// </summary>
    public static class FormDriver
    {
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>Runs the action and returns the texts of the message boxes it showed.</summary>
        public static List<string> Run(Action action)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", Members).GetValue(box));
                        box.Close();
                    }
                    // A common dialog (the folder browser) is accepted with its OK button.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                        Descendants(dialog).OfType<Button>().First(button => button.Text == "OK").PerformClick();
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>Calls a handler or method of the form, answering its message boxes.</summary>
        public static List<string> Call(object form, string method, params object[] arguments)
        {
            return Run(() => form.GetType().GetMethod(method, Members).Invoke(form, arguments));
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, Members).GetValue(form);
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// Drives a handler's form as a user would: waits for it to open, then works its controls on the form's own thread.
    /// </summary>
    public static class Ui
    {
        // Mono shows a window before it raises Shown, where the forms list and check the certificates; it marks that in
        // this field. A click before it finds no certificate chosen and opens a message box instead.
        private static readonly System.Reflection.FieldInfo ShownRaised =
            typeof(Form).GetField("shown_raised", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        public static Task<string> SendAsync(this Service service, string path, string message)
        {
            return Task.Run(() => service.Send(path, message));
        }

        public static T WaitForForm<T>() where T : Form
        {
            return (T)WaitForForm(f => f is T, typeof(T).Name);
        }

        /// <summary>An open form by its type's name (for forms that are not public: PdfSigning's, Mono's dialogs).</summary>
        public static Form WaitForForm(string typeName)
        {
            return WaitForForm(f => f.GetType().Name == typeName, typeName);
        }

        private static Form WaitForForm(Func<Form, bool> match, string name)
        {
            Form form = null;
            WaitUntil(() =>
            {
                try
                {
                    form = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => match(f) && f.IsHandleCreated && f.Visible && (bool)ShownRaised.GetValue(f));
                }
                catch (InvalidOperationException)
                {
                }
                return form != null;
            }, name + " to open");
            return form;
        }

        public static TControl Find<TControl>(Form form, string name) where TControl : Control
        {
            return (TControl)On(form, () => form.Controls.Find(name, true).Single());
        }

        /// <summary>A control the form keeps in a field (for controls whose Name comes from the hidden strings).</summary>
        public static TControl Field<TControl>(Form form, string field) where TControl : Control
        {
            return (TControl)form.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Runs the form's handler of a control event that a test can't raise itself (a list opening).</summary>
        public static void Raise(Form form, string handler)
        {
            var method = form.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Do(form, () => method.Invoke(form, new object[] { form, EventArgs.Empty }));
        }

        public static TResult On<TResult>(Form form, Func<TResult> read)
        {
            return (TResult)form.Invoke(read);
        }

        public static void Do(Form form, Action action)
        {
            form.Invoke(action);
        }

        /// <summary>Waits for the button to be enabled (a certificate check may run first), then clicks it.</summary>
        public static void Press(Form form, Button button)
        {
            WaitUntil(() => button.Enabled, button.Name + " to be enabled");
            Do(form, button.PerformClick);
        }

        public static void WaitUntil(Func<bool> done, string what)
        {
            var until = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < until, "timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }
    }
}

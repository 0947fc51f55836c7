using System;
using System.Linq;
using System.Windows.Forms;

namespace TVAMS.Tests
{
    /// <summary>Answers the windows that a click opens modally (they would block the test).</summary>
    static class Ui
    {
        /// <summary>Runs act on the next visible window of type T, once it is open.</summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            Form[] open = Application.OpenForms.Cast<Form>().ToArray();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (f.Modal || !open.Contains(f)));
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        /// <summary>Closes the next modal windows (message boxes, previews) with these results, in turn.</summary>
        public static void Answer(params DialogResult[] results)
        {
            if (results.Length == 0)
                return;
            WhenShown<Form>(f =>
            {
                Answer(results.Skip(1).ToArray());
                f.DialogResult = results[0];
            });
        }
    }
}

/*
 * Keeps one STA thread running a Windows Forms message loop, created on first use and reused for
 * every Run. Run posts the body to that thread and blocks the caller until the body finishes or
 * three minutes pass, then rethrows any exception from the body. A timer on the same thread checks
 * the open forms of the Ui held in s_current and closes the message boxes it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrareLio.Tests
{
    /// <summary>
    /// Runs test bodies on one Windows Forms thread with its message loop, as the program runs,
    /// and answers the message boxes they show, keeping their texts.
    /// </summary>
    public class Ui
    {
        /// <summary>
        /// This is set on the loop thread and then shared by every later Run.
        /// </summary>
        private static SynchronizationContext s_context = null;
        /// <summary>
        /// This is the Ui of the body now running, so the timer records message texts in that Ui.
        /// </summary>
        private static Ui s_current = null;

        public List<string> Messages { get; } = new List<string>();

        /// <summary>The answer to a Yes/No question.</summary>
        public DialogResult Answer { get; set; } = DialogResult.No;

        /// <summary>
        /// The event makes the caller wait until s_context has been set on the new thread before
        /// returning it.
        /// </summary>
        private static SynchronizationContext context()
        {
            if (s_context == null)
            {
                ManualResetEvent started = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    s_context = new WindowsFormsSynchronizationContext();
                    SynchronizationContext.SetSynchronizationContext(s_context);
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
                    // The timer is created on the loop thread, so Tick runs on that thread, where
                    // the forms may be touched.
                    timer.Tick += (s, e) => s_current?.answerMessageBoxes();
                    timer.Start();
                    started.Set();
                    Application.Run(new ApplicationContext());
                });
                // As a background thread, the message loop does not keep the test process alive
                // after the tests end.
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                started.WaitOne();
            }
            return s_context;
        }

        public static Ui Run(Func<Ui, Task> body)
        {
            Ui ui = new Ui();
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // Post runs the async body on the loop thread, and its awaits resume on that thread
            // through the context.
            context().Post(async _ =>
            {
                s_current = ui;
                try
                {
                    await body(ui);
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            }, null);
            if (!done.WaitOne(TimeSpan.FromMinutes(3)))
            {
                // The timeout message lists the message-box texts answered so far.
                throw new TimeoutException(string.Join(" / ", ui.Messages));
            }
            if (error != null)
            {
                // Rethrowing through ExceptionDispatchInfo keeps the stack trace from the body.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return ui;
        }

        private void answerMessageBoxes()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Message boxes are recognised by a private instance field named "msgbox_text".
                // Forms without that field, and hidden ones, are left alone.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null && form.Visible)
                {
                    Messages.Add((string)text.GetValue(form));
                    MessageBoxButtons buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    // Setting DialogResult closes the modal box. Yes/No boxes get Answer, which is
                    // No unless the test changes it, and every other box gets OK.
                    form.DialogResult = buttons == MessageBoxButtons.YesNo ? Answer : DialogResult.OK;
                }
            }
        }

        /// <summary>Waits, with the message loop running, until the condition holds.</summary>
        public static async Task until(Func<Task<bool>> condition)
        {
            // The condition is checked every 300 ms for up to 60 seconds. Task.Delay resumes on
            // the loop thread, so the message loop keeps running between checks.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!await condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException();
                }
                await Task.Delay(300);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace N1_Updater.Tests
{
    /// <summary>
    /// The test profile (HOME, set by test.runsettings) and the ways in: dialogs answered by a
    /// timer, and the program's private steps reached by reflection.
    /// </summary>
    static class Harness
    {
        public static readonly string Home = Environment.GetEnvironmentVariable("HOME");
        public static readonly string Lorlanex = Path.Combine(Home, "ProgramFiles", "Lorlanex");
        public static readonly string WordStartup = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Word", "STARTUP");
        public const string N1Key = @"SOFTWARE\VB and VBA Program Settings\Narrative1\Narrative Software";
        public const string LorlanexKey = @"SOFTWARE\VB and VBA Program Settings\Lorlanex\Narrative Software";

        /// <summary>
        /// Empties the profile: no AppSettings.xml, no registry values, no updated files or templates.
        /// </summary>
        public static void Fresh()
        {
            Assert.StartsWith("/tmp/", Home);
            foreach (string dir in new[] { "AppData", "Narrative1", "ProgramFiles", ".config" })
                if (Directory.Exists(Path.Combine(Home, dir)))
                    Directory.Delete(Path.Combine(Home, dir), true);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\VB and VBA Program Settings", false);
            Directory.CreateDirectory(Lorlanex);
            Directory.CreateDirectory(WordStartup);
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", Path.Combine(Home, "ProgramFiles"));
        }

        /// <summary>
        /// Saves AppSettings.xml as the first start does, one connection per (name, username, password, environment);
        /// a null username is left out.
        /// </summary>
        public static void SaveConnections(params string[][] connections)
        {
            var crypt = (C_DbSetup)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C_DbSetup));
            var root = new System.Xml.Linq.XElement("RootElement", connections.Select(c => new System.Xml.Linq.XElement(c[0],
                c[1] == null ? null : new System.Xml.Linq.XAttribute("UserName", crypt.Encrypt(c[1])),
                new System.Xml.Linq.XAttribute("Password", crypt.Encrypt(c[2])),
                new System.Xml.Linq.XAttribute("Environment", c[3]))));
            Directory.CreateDirectory(Path.Combine(Home, "AppData", "Roaming", "Narrative1"));
            root.Save(Path.Combine(Home, "AppData", "Roaming", "Narrative1", "AppSettings.xml"));
        }

        /// <summary>
        /// Answers the modal dialogs of type T shown on this thread, in turn: a WinForms timer finds
        /// each one once it is shown and runs the next answer on it.
        /// </summary>
        public static Timer Answer<T>(params Action<T>[] answers) where T : Form
        {
            int next = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null)
                    return;
                if (next == answers.Length - 1)
                    timer.Stop();
                answers[next++](form);
            };
            timer.Start();
            return timer;
        }

        public static T Get<T>(this Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Ok(this Form form, string username = null, string password = null)
        {
            if (username != null) form.Get<TextBox>("txtUsername").Text = username;
            if (password != null) form.Get<TextBox>("txtPassword").Text = password;
            form.AcceptButton.PerformClick();
        }

        /// <summary>
        /// Starts the main window as Program does: its Load asks for the connection, answered with OK
        /// on the saved one.
        /// </summary>
        public static F_N1Updater OpenMainWindow(params Action<F_GetDatabaseAndUser>[] answers)
        {
            var main = new F_N1Updater();
            using (Answer(answers.Length > 0 ? answers : new Action<F_GetDatabaseAndUser>[] { f => f.Ok() }))
                main.Show();
            return main;
        }

        public static object Field(this object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void SetField(this object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static object Call(this object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(target is Type ? null : target, args);
        }

        /// <summary>The GetList step, as DoNextStep awaits it.</summary>
        public static Tuple<bool, string> GetList(F_N1Updater main)
        {
            return Await(() => (Task<Tuple<bool, string>>)main.Call("GetList", ""));
        }

        /// <summary>Awaits off this thread, whose WinForms context no message loop serves here.</summary>
        public static T Await<T>(Func<Task<T>> call)
        {
            return Task.Run(call).Result;
        }

        /// <summary>
        /// Clicks GO and pumps the window's messages until the run's steps are done; its
        /// message boxes are answered with OK. Returns the status box.
        /// </summary>
        public static string Go(F_N1Updater main)
        {
            SynchronizationContext before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (Answer(Enumerable.Repeat<Action<Form>>(f => f.DialogResult = DialogResult.OK, 100).ToArray()))
            {
                main.Get<Button>("btnGo").PerformClick();
                for (DateTime end = DateTime.Now.AddSeconds(60); (bool)main.Field("bContinue") && DateTime.Now < end;)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }
            SynchronizationContext.SetSynchronizationContext(before);
            return main.Get<TextBox>("txtStatus").Text;
        }

        public static readonly Type SwUpdate = typeof(F_N1Updater).Assembly.GetType("N1_Updater.SwUpdate");
    }
}

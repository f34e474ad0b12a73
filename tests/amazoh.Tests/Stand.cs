using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AmazonProductLookup;
using Xunit;

// Forms and the static settings are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace amazoh.Tests
{
    /// <summary>
    /// Puts the program's settings on the stand-ins that run.sh starts (stubs/env.sh), and
    /// reaches the forms' private members the way their events do. The program keeps its files
    /// beside the running executable, which under dotnet test is the test host's: Clean
    /// removes them after each test.
    /// </summary>
    static class Stand
    {
        public static string File(string name)
        {
            return Application.StartupPath + @"\" + name;
        }

        public static void Settings()
        {
            System.IO.File.Delete(File("amazoh.ini"));
            Common.LoadAppConfig();
            Common.Proxy = Environment.GetEnvironmentVariable("AMAZOH_PROXY") ?? "127.0.0.1:18080";
            AppLog.logInit(File("amazoh.Log"));
        }

        public static void Clean()
        {
            // Each item lookup starts a picture download of its own into Temp: let them end,
            // since a download whose folder is gone retries for ten seconds.
            System.Threading.Thread.Sleep(500);
            foreach (string name in new[] { "amazoh.ini", "amazoh.Log", "amazoh.bak", "ItemList.xml" })
            {
                System.IO.File.Delete(File(name));
            }
            for (int i = 0; Directory.Exists(File("Temp")); i++)
            {
                try
                {
                    Directory.Delete(File("Temp"), true);
                }
                catch (IOException) when (i < 20)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Acts on each of the next modal windows (a message box or dialog, each with a loop of
        /// its own) in turn, as a user would, once it shows: by its type name.
        /// </summary>
        public static void OnNextForms(params KeyValuePair<string, Action<Form>>[] steps)
        {
            Queue<KeyValuePair<string, Action<Form>>> queue = new Queue<KeyValuePair<string, Action<Form>>>(steps);
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == queue.Peek().Key);
                if (form != null)
                {
                    queue.Dequeue().Value(form);
                    if (queue.Count == 0)
                    {
                        timer.Dispose();
                    }
                }
            };
            timer.Start();
        }

        public static KeyValuePair<string, Action<Form>> Step(string typeName, Action<Form> act)
        {
            return new KeyValuePair<string, Action<Form>>(typeName, act);
        }

        public static KeyValuePair<string, Action<Form>> Answer(DialogResult answer)
        {
            return Step("MessageBoxForm", box => box.DialogResult = answer);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// A key typed into the control, as the keyboard sends it (WM_CHAR).
        /// </summary>
        public static void Type(Control control, char key)
        {
            Message message = Message.Create(control.Handle, 0x0102, (IntPtr)key, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { message });
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static string Item(string asin, string name, string price, string pending, string action, string express)
        {
            return "<Item><ASIN>" + asin + "</ASIN><Name>" + name + "</Name><Price>" + price + "</Price><Count>1</Count>"
                + "<Pending>" + pending + "</Pending><Action>" + action + "</Action><UsePoint>False</UsePoint>"
                + "<UseExpress>" + express + "</UseExpress></Item>";
        }

        public static void WriteItemList(params string[] items)
        {
            System.IO.File.WriteAllText(File("ItemList.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><ItemList>" + string.Join("", items) + "</ItemList>");
        }
    }
}

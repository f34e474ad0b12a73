using System;
using System.IO;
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
            foreach (string name in new[] { "amazoh.ini", "amazoh.Log", "amazoh.bak", "ItemList.xml" })
            {
                System.IO.File.Delete(File(name));
            }
            if (Directory.Exists(File("Temp")))
            {
                Directory.Delete(File("Temp"), true);
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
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

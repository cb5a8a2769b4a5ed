/*
 * Starts the app. Arguments are joined with spaces to rebuild a path that may have been split, and
 * the path is stored in flowMap_Main.startUpFilePath before the main window exists. App then runs
 * a new flowMap_Main.
 */
namespace FlowMap
{
    using System;
    using System.Windows;

    class program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args != null && args.Length > 0)
            {
                string filePath = "";
                for (int i = 0 ; i < args.Length ; i++)
                {
                    filePath += " " + args[i];
                }
                flowMap_Main.startUpFilePath = filePath.Trim();
            }

            App app = new App();
            app.Run(new flowMap_Main());
        }
    }
}

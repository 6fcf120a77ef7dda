/*
 * Starts the main library form, and when settings enable Welratra support it also starts a local
 * web host and passes it to the form. After the form closes, the host is stopped and the shared
 * zone and command-queue state is cleared. Without Welratra support the form runs on its own and
 * there is no cleanup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so that Stop can reach the host after Application.Run returns.
        /// </summary>
        static global::iTunesLibraryManager.Welratra.WebHost.Server server;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Settings are read once, at startup, so WelratraEnabled decides the mode for the
            // whole run.
            ApplicationSettings options = ApplicationSettings.getInstance();

            // The web host runs only when Welratra support is enabled in settings.
            if (options.WelratraEnabled)
            {
                int port = 50405;
                string itemUrl = "/";
                string appPath = Application.StartupPath;

                // The host listens on port 50405 at the root URL and serves from the application's
                // startup folder.
                server = new Welratra.WebHost.Server(port, itemUrl, appPath);
                // The XML session's local path is set from the host's mapping of "." so that both
                // use the same folder.
                WebXML.XmlSession.LocalPath = server.MapPath(".");

                try
                {
                    Application.Run(new iTunesLibraryManager(server));
                }
                finally
                {
                    // The cleanup runs in a finally block, so the host is stopped and the shared
                    // state is cleared even if the form throws. The host is stopped first, before
                    // the zones and the queue are cleared.
                    Stop();
                    global::Welratra.ZoneDiscovery zones = global::Welratra.ZonePlayer.Zones;
                    if (zones != null)
                    {
                        zones.Clear();
                    }
                    global::Welratra.CommandQueue queue = global::Welratra.ZoneCommand.Queue;
                    if (queue != null)
                    {
                        queue.Clear();
                    }
                }
            }
            else
            {
                Application.Run(new iTunesLibraryManager());
            }
        }

        /// <summary>
        /// Any exception from server.Stop is swallowed, so the zone and queue cleared after it
        /// still run.
        /// </summary>
        static void Stop()
        {
            try
            {
                if (server != null)
                {
                    server.Stop();
                }
            }
            catch
            {
            }
        }
    }
}

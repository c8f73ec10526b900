using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

using Microsoft.Win32;

using DalveTra.Core.Diagnostics;
using DalveTra.CoSoG2.ComControls;
using DalveTra.CoSoG2.CoSo;
using DalveTra.WpfCore.WindowPlace;
using System.Diagnostics;

namespace DalveTra.CoSoG2.TEC;
/// <summary>
/// Interaction-Logik für App.xaml
/// </summary>
public partial class App : Application
{

    public App()
    {
        // Sets the language of all controls to the current culture.
        FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
            new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));
        Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);
        AppDomain.CurrentDomain.AssemblyResolve += MyResolveEventHandler;
    }
    private static System.Reflection.Assembly? MyResolveEventHandler(object sender, System.ResolveEventArgs args)
    {
        System.Reflection.AssemblyName an = new(args.Name);

        // Splits the display name by position, so the culture is taken as the third field; a name
        // with fewer than three fields has none.
        string[] split = args.Name.Split(',');
        string name = split[0];
        string? culture = split.Length > 2 ? split[2] : null;
        // Satellite resource lookups for a specific culture are allowed to fail so the runtime
        // falls back to neutral resources; only other misses end the process.
        if (name.EndsWith(".resources") && (culture?.EndsWith("neutral") == false))
            return null;

        string msg = "Assembly not found: \n" + args.Name;
        try
        {
            MessageBox.Show(msg, "TEC Configuration Software");
            TraceLog.Error(msg);
        }
        catch (Exception) { } // may be to early for MessageBox
        // Every other unresolved assembly ends the process immediately, so the return below is
        // never reached.
        Environment.FailFast(msg);
        return null;
    }
    private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Before the main window is loaded no error could be shown in it, so the process is ended
        // instead of continuing in a broken state.
        if (MainWindow == null || !MainWindow.IsLoaded)
        {
            // No messsage would be visible, so show application close
            string msg = "Application crashed before MainWindow was loaded! " + e.Exception.Message;
            try
            {
                MessageBox.Show(msg, "TEC Configuration Software");
                TraceLog.Error(msg + "\n" + e.Exception.StackTrace);
            }
            catch (Exception) { } // may be to early for MessageBox

            Environment.FailFast(msg, e.Exception);
        }
        else
        {
            TraceLog.Error(e.Exception.Message + "\n" + "\n" + "Stack Trace:" + "\n" + e.Exception.StackTrace);
            // Once the window is up, the exception is logged and marked handled so the application
            // keeps running.
            e.Handled = true;
        }
    }

    protected override void OnExit(ExitEventArgs e)
    {
        base.OnExit(e);
        // Window placement is saved after the base exit handling has run.
        WindowPositionHandler.Instance.WindowPlace.Save();
    }
}

// Stand-in for the framework's communication statistics window: the query set's counters.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.BasicWindows
{
    public class ComStatWindow : WindowBase
    {
        private readonly MeComQuerySet querySet;
        private readonly TextBlock text = new() { Margin = new Thickness(12) };

        public ComStatWindow(MeComQuerySet querySet)
        {
            this.querySet = querySet;
            Title = "Communication Statistics";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = text;
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (_, _) => Refresh();
            IsVisibleChanged += (_, _) =>
            {
                timer.IsEnabled = IsVisible;
                if (IsVisible)
                    Refresh();
            };
            Refresh();
        }

        private void Refresh()
        {
            text.Text = $"Sent: {querySet.TxCount}\nReceived: {querySet.RxCount}\nErrors: {querySet.ErrorCount}\n" +
                $"Ready: {querySet.IsReady}\nVersion OK: {querySet.VersionIsOK}";
        }
    }
}

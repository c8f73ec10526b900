// Stand-in for the framework's trace window: lists the trace log.
using System;
using System.Windows.Controls;
using DalveTra.Core.Diagnostics;

namespace DalveTra.CoSoG2.BasicWindows
{
    public class TraceWindow : WindowBase
    {
        public TraceWindow()
        {
            Title = "Trace";
            (Width, Height) = (700, 400);
            var list = new ListBox();
            foreach (string entry in TraceLog.Entries)
                list.Items.Add(entry);
            TraceLog.EntryAdded += entry => Dispatcher.BeginInvoke(new Action(() => list.Items.Add(entry)));
            Content = list;
        }
    }
}

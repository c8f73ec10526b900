// Stand-in for the framework's window places: the position, size and open state of every registered
// window are kept in WindowPlace.xml under the user's local application data and restored at the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;

namespace DalveTra.WpfCore.WindowPlace
{
    public class WindowPositionHandler
    {
        public static WindowPositionHandler Instance { get; } = new();

        public WindowPlace WindowPlace { get; } = new();
    }

    public class WindowPlace
    {
        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TEC-Configuration-Software", "WindowPlace.xml");

        private readonly Dictionary<string, Place> places = Load();
        private readonly Dictionary<string, int> registeredPerType = new();

        /// <summary>
        /// Restores the window's stored place (and shows it once the application is idle if it was open)
        /// and follows its moves. The key is the type name and the number of that type registered before.
        /// </summary>
        public string Register(Window window)
        {
            string typeName = window.GetType().Name;
            registeredPerType.TryGetValue(typeName, out int count);
            registeredPerType[typeName] = count + 1;
            string key = typeName + count;
            if (places.TryGetValue(key, out Place place))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = place.Left;
                window.Top = place.Top;
                // The derived window's XAML sets its own size after this: the stored size goes on once it has loaded.
                (double width, double height) = (place.Width, place.Height);
                window.SourceInitialized += (_, _) =>
                {
                    if (window.SizeToContent is SizeToContent.Manual or SizeToContent.Height)
                        window.Width = width;
                    if (window.SizeToContent is SizeToContent.Manual or SizeToContent.Width)
                        window.Height = height;
                };
                if (place.IsOpen)
                    window.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(window.Show));
            }
            else
                places[key] = place = new Place();

            // RestoreBounds is the normal place, also while the window is minimized or maximized.
            void Follow(object sender, EventArgs e)
            {
                Rect bounds = window.RestoreBounds;
                if (!bounds.IsEmpty)
                    (place.Left, place.Top, place.Width, place.Height) = (bounds.Left, bounds.Top, bounds.Width, bounds.Height);
            }
            window.LocationChanged += Follow;
            window.SizeChanged += Follow;
            return key;
        }

        public void ChangeWindowOpenState(string key, bool isOpen)
        {
            if (places.TryGetValue(key, out Place place))
                place.IsOpen = isOpen;
        }

        /// <summary>Writes the places of the windows that have been shown.</summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XElement("WindowPlaces", places.Where(p => !double.IsNaN(p.Value.Left)).Select(p => new XElement("Window",
                new XAttribute("Key", p.Key), new XAttribute("Left", p.Value.Left), new XAttribute("Top", p.Value.Top),
                new XAttribute("Width", p.Value.Width), new XAttribute("Height", p.Value.Height),
                new XAttribute("IsOpen", p.Value.IsOpen)))).Save(FilePath);
        }

        private static Dictionary<string, Place> Load()
        {
            try
            {
                return XElement.Load(FilePath).Elements("Window").ToDictionary(e => (string)e.Attribute("Key"), e => new Place
                {
                    Left = (double)e.Attribute("Left"),
                    Top = (double)e.Attribute("Top"),
                    Width = (double)e.Attribute("Width"),
                    Height = (double)e.Attribute("Height"),
                    IsOpen = (bool)e.Attribute("IsOpen")
                });
            }
            catch (Exception)
            {
                // A missing or unreadable file: no stored places.
                return new();
            }
        }

        private class Place
        {
            public double Left = double.NaN, Top = double.NaN, Width = double.NaN, Height = double.NaN;

            public bool IsOpen;
        }
    }
}

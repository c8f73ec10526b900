using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.MeCom.Core;
using DalveTra.MeCom.TEC.CRTVStream;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// The parameters the real-time graph captures, and the stream that captures them.
    /// </summary>
    public partial class ApplicationSettingsWindow : WindowBase
    {
        /// <summary>
        /// The stream keys its samples by the position of the item in this list.
        /// </summary>
        public ObservableCollection<TecRealTimeGraphCaptureItem> CaptureItems { get; } = new()
        {
            new TecRealTimeGraphCaptureItem { ParName = "Object Temperature", ParShortName = "Object Temp", MeParID = 1000, MeParInst = 1, ParUnit = "°C", GraphAssignmentIndex = 0 },
            new TecRealTimeGraphCaptureItem { ParName = "Target Temperature", ParShortName = "Target Temp", MeParID = 1010, MeParInst = 1, ParUnit = "°C", GraphAssignmentIndex = 0 },
            new TecRealTimeGraphCaptureItem { ParName = "Actual Output Current", ParShortName = "Output Current", MeParID = 1020, MeParInst = 1, ParUnit = "A", GraphAssignmentIndex = 1 }
        };

        public CRTVStreamHandler CRTVStreamHandler { get; }

        /// <summary>
        /// DataContext is set before InitializeComponent so that the bindings in the XAML resolve
        /// against this window as soon as they are created.
        /// </summary>
        public ApplicationSettingsWindow(MeComQuerySet querySet)
        {
            CRTVStreamHandler = new CRTVStreamHandler(querySet);
            DataContext = this;
            InitializeComponent();
        }

        /// <summary>
        /// Starts capturing the items, and again on every change of the list or of an item.
        /// </summary>
        public void Initialize()
        {
            // CollectionChanged reports only later adds and removes, so the items already in the
            // list are subscribed here.
            foreach (TecRealTimeGraphCaptureItem item in CaptureItems)
            {
                item.PropertyChanged += CaptureItem_PropertyChanged;
            }
            CaptureItems.CollectionChanged += CaptureItems_CollectionChanged;

            StartStream();
        }

        private void StartStream()
        {
            // The channels are made in list order, so a sample's key is its item's index. A
            // WriteOnChangedCaptIdx of null counts as false. Each call passes the whole list
            // again.
            CRTVStreamHandler.Start(CaptureItems.Select(i => new CRTVStreamChannel(i.MeParID, i.MeParInst, i.InhibitTime, i.WriteOnChangedCaptIdx == true)));
        }

        private void CaptureItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OldItems is null on an add and NewItems is null on a remove, so each has its own
            // null check.
            if (e.OldItems != null)
            {
                foreach (TecRealTimeGraphCaptureItem item in e.OldItems)
                {
                    item.PropertyChanged -= CaptureItem_PropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (TecRealTimeGraphCaptureItem item in e.NewItems)
                {
                    item.PropertyChanged += CaptureItem_PropertyChanged;
                }
            }

            // An insert or remove shifts the positions of the later items, and with them the
            // sample keys, so the stream restarts with the full list.
            StartStream();
        }

        private void CaptureItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change restarts the stream, even one that only changes a display text
            // such as ParName.
            StartStream();
        }
    }
}

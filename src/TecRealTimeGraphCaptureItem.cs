/*
 * A bindable description of one parameter captured for a real-time graph: its names, device
 * parameter ID and instance, unit, inhibit time, graph assignment and a nullable write flag. Each
 * property reads and writes through a NotifyProperty store, and the first argument to Get is that
 * property's default.
 */
using System.ComponentModel;
using DalveTra.Core.Diagnostics;
using DalveTra.MeCom.Core;
using DalveTra.Core.TypeHelper;
using DalveTra.Core.PropHelper;
using System.Windows.Markup;

namespace DalveTra.CoSoG2.TEC
{
    public class TecRealTimeGraphCaptureItem : INotifyPropertyChanged
    {
        protected NotifyProperty Props = null;

        public string ParName { get => Props.Get("", "ParName"); set => Props.Set(value, "ParName"); }

        public string ParShortName { get => Props.Get("", "ParShortName"); set => Props.Set(value, "ParShortName"); }

        public ushort MeParID { get => Props.Get(  (ushort)0, "MeParID"); set => Props.Set(value, "MeParID"); }

        /// <summary>
        /// The instance defaults to 1, while MeParID defaults to 0.
        /// </summary>
        public byte MeParInst  { get => Props.Get(  (byte)1, "MeParInst"); set => Props.Set(value, "MeParInst"); }

        public string ParUnit { get => Props.Get("", "ParUnit"); set => Props.Set(value, "ParUnit"); }

        public double InhibitTime { get => Props.Get(0.0, "InhibitTime"); set => Props.Set(value, "InhibitTime"); }

        public int GraphAssignmentIndex { get => Props.Get( 0, "GraphAssignmentIndex"); set => Props.Set(value, "GraphAssignmentIndex"); }

        /// <summary>
        /// The property is nullable, but it reads as false until it is set.
        /// </summary>
        public bool? WriteOnChangedCaptIdx { get => Props.Get(false, "WriteOnChangedCaptIdx"); set => Props.Set(value, "WriteOnChangedCaptIdx"); }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public TecRealTimeGraphCaptureItem()
        {
            // Must run before any property is used, because every getter and setter goes through
            // Props.
            Props = new(this);
        }

    }
}

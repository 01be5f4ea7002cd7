using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// One schedule period as the period view shows it: start and end time of day and the days it
    /// applies to. Raises PropertyChanged so the view's two-way bindings follow changes made in code.
    /// </summary>
    public class TimeZoneModel : INotifyPropertyChanged
    {
        private TimeSpan _startTime;
        private TimeSpan _endTime;
        private bool _sunday, _monday, _tuesday, _wednesday, _thursday, _friday, _saturday, _holiday;

        public event PropertyChangedEventHandler PropertyChanged;

        public TimeSpan StartTime { get => _startTime; set => Set(ref _startTime, value); }
        public TimeSpan EndTime { get => _endTime; set => Set(ref _endTime, value); }
        public bool Sunday { get => _sunday; set => Set(ref _sunday, value); }
        public bool Monday { get => _monday; set => Set(ref _monday, value); }
        public bool Tuesday { get => _tuesday; set => Set(ref _tuesday, value); }
        public bool Wednesday { get => _wednesday; set => Set(ref _wednesday, value); }
        public bool Thursday { get => _thursday; set => Set(ref _thursday, value); }
        public bool Friday { get => _friday; set => Set(ref _friday, value); }
        public bool Saturday { get => _saturday; set => Set(ref _saturday, value); }
        public bool Holiday { get => _holiday; set => Set(ref _holiday, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}

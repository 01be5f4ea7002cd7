/*
 * Gives the period view a bindable _Model holding a start and an end time. Whenever _Model is
 * replaced, the property callback copies those times into the two pickers.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORLETO.Integra.Mobile.Common;

namespace NORLETO.Integra.Mobile.View
{
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class ScheduleTimeZoneView : ContentView
    {
	    /// <summary>
	    /// Default is null; the change callback refreshes the pickers each time a new model is
	    /// assigned.
	    /// </summary>
	    public static readonly BindableProperty _ModelProperty = BindableProperty.Create(nameof(_Model), typeof(ScheduleView), typeof(ScheduleTimeZoneView), null, BindingMode.Default, null, _ModelBindablePropertyChanged);
	    public ScheduleView _Model
	    {
		    get => (ScheduleView)this.GetValue(_ModelProperty);
		    set => this.SetValue(_ModelProperty, value);
	    }
	    private static void _ModelBindablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
	    {
		    // A failed cast would throw here before the null check.
		    var target = (ScheduleTimeZoneView)bindable;
		    // return if the value is null to avoid exceptions
		    if (target == null)
			    return;
		    // Update our controls with the new value
		    target.SetValues();
	    }

		public ScheduleTimeZoneView()
        {
            // The pickers are created first, since setting _Model pushes its times into them.
            InitializeComponent();
            _Model = new ScheduleView();
            _Model.StartTime = new TimeSpan(8, 0, 0);
            // The defaults are 8:00 start and 7:00 end.
            _Model.EndTime = new TimeSpan(7, 0, 0);
            // Setting times on the model does not fire the _Model callback, so they are pushed to
            // the pickers here.
            SetValues();
        }

        void StartTimeChanged(System.Object sender, System.EventArgs e)
        {
            // Refocuses the picker after its time changes, posted to the main thread.
            Device.BeginInvokeOnMainThread(() => StartTimePicker.Focus());
        }

        void EndTimeChanged(System.Object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => EndTimePicker.Focus());
        }

        /// <summary>
        /// Only copies the model into the pickers; picker edits are not written back here.
        /// </summary>
        private void SetValues()
        {
            StartTimePicker.Time = _Model.StartTime;
            EndTimePicker.Time = _Model.EndTime;
        }
    }
}

/*
 * A schedule editor: start and end time pickers plus one switch per weekday and one for holidays,
 * all bound to one shared TimeZoneModel, with a "check all" switch kept in step with them.
 * Toggling check-all sets every day switch to its state. Toggling any day switch sets check-all on
 * only when all eight day switches are on. Each side detaches the other side's handler while it
 * writes, so neither handler sets off the other.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleTimeZoneView : ContentView
    {
        public ViewModels.TimeZoneModel _Model;
        public ScheduleTimeZoneView()
        {
            InitializeComponent();
            // Created after InitializeComponent, since the named controls are only assigned there.
            _Model = new ViewModels.TimeZoneModel();

            // Every picker and day switch gets this same instance, so their bindings read and
            // write one model.
            timePickerStart.BindingContext = _Model;
            timePickerEnd.BindingContext = _Model;

            switchSun.BindingContext = _Model;
            switchMon.BindingContext = _Model;
            switchTue.BindingContext = _Model;
            switchWed.BindingContext = _Model;
            switchThur.BindingContext = _Model;
            switchFri.BindingContext = _Model;
            switchSat.BindingContext = _Model;
            switchHoliday.BindingContext = _Model;
        }

        public void OnSwitchCheckAll(object sender, EventArgs e)
        {
            if (switchCheckAll.IsToggled == true)
            {
                //switch on all
                DisableEvent();
                // Day handlers are detached first; otherwise OnToggled would run on each
                // assignment, and while turning all on it would set check-all off seven times,
                // because some day is still off.
                switchSun.IsToggled = true;
                switchMon.IsToggled = true;
                switchTue.IsToggled = true;
                switchWed.IsToggled = true;
                switchThur.IsToggled = true;
                switchFri.IsToggled = true;
                switchSat.IsToggled = true;
                switchHoliday.IsToggled = true;
                EnableEvent();
            }
            else
            {
                //switch off all
                DisableEvent();
                switchSun.IsToggled = false;
                switchMon.IsToggled = false;
                switchTue.IsToggled = false;
                switchWed.IsToggled = false;
                switchThur.IsToggled = false;
                switchFri.IsToggled = false;
                switchSat.IsToggled = false;
                switchHoliday.IsToggled = false;
                EnableEvent();
            }
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this is harmless if the
        /// handlers were never added; EnableEvent must follow to restore OnToggled.
        /// </summary>
        private void DisableEvent()
        {
            switchSun.Toggled -= OnToggled;
            switchMon.Toggled -= OnToggled;
            switchTue.Toggled -= OnToggled;
            switchWed.Toggled -= OnToggled;
            switchThur.Toggled -= OnToggled;
            switchFri.Toggled -= OnToggled;
            switchSat.Toggled -= OnToggled;
            switchHoliday.Toggled -= OnToggled;
        }
        private void EnableEvent()
        {
            switchSun.Toggled += OnToggled;
            switchMon.Toggled += OnToggled;
            switchTue.Toggled += OnToggled;
            switchWed.Toggled += OnToggled;
            switchThur.Toggled += OnToggled;
            switchFri.Toggled += OnToggled;
            switchSat.Toggled += OnToggled;
            switchHoliday.Toggled += OnToggled;
        }

        public void OnToggled(object sender, EventArgs e)
        {
            // All eight switches must be on; for example, everything on except Holiday sets
            // check-all off.
            if (switchSun.IsToggled == true &&
                switchMon.IsToggled == true &&
                switchTue.IsToggled == true &&
                switchWed.IsToggled == true &&
                switchThur.IsToggled == true &&
                switchFri.IsToggled == true &&
                switchSat.IsToggled == true &&
                switchHoliday.IsToggled == true)
            {
                //switch on
                switchCheckAll.Toggled -= OnSwitchCheckAll;
                // OnSwitchCheckAll is detached so this write does not cascade; otherwise turning
                // one day off would switch every day off.
                switchCheckAll.IsToggled = true;
                switchCheckAll.Toggled += OnSwitchCheckAll;
            }
            else
            {
                //switch off
                switchCheckAll.Toggled -= OnSwitchCheckAll;
                switchCheckAll.IsToggled = false;
                switchCheckAll.Toggled += OnSwitchCheckAll;
            }
        }
    }
}

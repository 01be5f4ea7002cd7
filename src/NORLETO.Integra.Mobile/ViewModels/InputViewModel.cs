using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Services;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// Lists the inputs of a site and arms or disarms one only when CurrentUser has the matching
    /// permission.
    /// </summary>
    public class InputViewModel : ViewModelBase
    {
        InputClient _service;
        private IEnumerable<Input> _inputs;

        public override string Tag
        {
            get { return "InputViewModel"; }
        }

        public InputClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.InputService;

                return _service;
            }
        }

        public IEnumerable<Input> Inputs
        {
            get
            {
                // An empty input list is loaded again on every read; Result blocks until the
                // service answers.
                if (_inputs == null || _inputs.Count() < 1)
                    _inputs = GetInputs().Result;

                return _inputs;
            }
            set
            {
                _inputs = value;
            }
        }

        public Input SelectedItem { get; set; }

        public InputViewModel(string siteId, User curUser)
            : base(siteId, curUser)
        {
        }

        public Task<IEnumerable<Input>> GetInputs()
        {
            return Service.GetAllInputsForSite(SiteID).ContinueWith<IEnumerable<Input>>(data =>
            {
                _inputs = data.Result;
                return _inputs;
            });
        }

        /// <summary>
        /// Disarms an armed input and arms a disarmed one, and tells whether the panel took the
        /// command. The shown status is read back from the server on the main thread afterwards.
        /// </summary>
        public Task<bool> SwitchArmStatus()
        {
            var signal = SelectedItem.IsArmed ? PanelCommand.Disarm : PanelCommand.Arm;

            if (CurrentUser.HasPanelCommandPermission(signal))
                return Task.Factory.StartNew(() =>
                {
                    IsBusy = true;
                    var taken = Service.PostCommand(SiteID, SelectedItem.Id, signal).Result.IsSuccessStatusCode;
                    IsBusy = false;
                    IsDirty = true;
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(RefreshStatus);
                    return taken;
                });

            throw new AggregateException($"No [{signal}] permission.");
        }

        public void RefreshStatus()
        {
            try
            {
                // Any service error is ignored, and the previous status stays in place.
                SelectedItem.Status = Service.GetInputStatus(SiteID, SelectedItem.Id).Result;
                OnPropertyChanged("SelectedItem");
            }
            catch { }
        }
    }
}

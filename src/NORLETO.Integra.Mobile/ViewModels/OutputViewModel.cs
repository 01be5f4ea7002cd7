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
    /// Lists the outputs of a site and turns one on or off only when CurrentUser has the matching
    /// permission.
    /// </summary>
    public class OutputViewModel : ViewModelBase
    {
        OutputClient _service;
        private IEnumerable<Output> _outputs;

        public override string Tag
        {
            get { return "OutputViewModel"; }
        }

        public OutputClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.OutputService;

                return _service;
            }
        }

        public IEnumerable<Output> Outputs
        {
            get
            {
                // An empty output list is loaded again on every read; Result blocks until the
                // service answers.
                if (_outputs == null || _outputs.Count() < 1)
                    _outputs = GetOutputs().Result;

                return _outputs;
            }
            set
            {
                _outputs = value;
            }
        }

        public Output SelectedItem { get; set; }

        public OutputViewModel(string siteId, User curUser)
            : base(siteId, curUser)
        {
        }

        public Task<IEnumerable<Output>> GetOutputs()
        {
            return Service.GetAllOutputsForSite(SiteID).ContinueWith<IEnumerable<Output>>(data =>
            {
                _outputs = data.Result;
                return _outputs;
            });
        }

        /// <summary>
        /// Turns off an output that is on and turns on one that is off, and tells whether the panel took the
        /// command. The shown status is read back from the server on the main thread afterwards.
        /// </summary>
        public Task<bool> SwitchStatus()
        {
            var signal = SelectedItem.IsOn ? PanelCommand.TurnOff : PanelCommand.TurnOn;

            if (CurrentUser.HasPanelCommandPermission(signal))
                return Task.Factory.StartNew(() =>
                {
                    IsBusy = true;
                    var taken = Service.PostCommand(SiteID, SelectedItem.Id, signal).Result.IsSuccessStatusCode;
                    IsBusy = false;
                    IsDirty = true;
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(RefreshStauts);
                    return taken;
                });

            throw new AggregateException($"No [{signal}] permission.");
        }

        public void RefreshStauts()
        {
            try
            {
                // Any service error is ignored, and the previous status stays in place.
                SelectedItem.Status = Service.GetOutputStatus(SiteID, SelectedItem.Id).Result;
                OnPropertyChanged("SelectedItem");
            }
            catch { }
        }
    }
}

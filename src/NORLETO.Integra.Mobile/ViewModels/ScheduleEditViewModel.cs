using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// Creates, updates and deletes one schedule. DownloadNow is passed to every service call.
    /// </summary>
    public class ScheduleEditViewModel : ViewModelBase
    {
        ScheduleClient _service;

        public override string Tag
        {
            get { return "ScheduleEditViewModel"; }
        }

        public ScheduleClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.ScheduleService;

                return _service;
            }
        }

        public Schedule Model { get; set; }

        // Decides whether changes are downloaded right away on save/delete.
        public bool DownloadNow { get; set; }

        public ScheduleEditViewModel(string siteId)
            : base(siteId)
        {
        }

        // Executes creation closure.
        protected override Task<ActionResult> Create(CancellationToken ct)
        {
            return Service.Create(SiteID, DownloadNow, Model, ct);
        }

        // Executes update closure.
        protected override Task<ActionResult> Update(CancellationToken ct)
        {
            return Service.Update(SiteID, DownloadNow, Model, ct);
        }

        // Executes delete closure.
        protected override Task<ActionResult> Delete(CancellationToken ct)
        {
            return Service.Delete(SiteID, Model.ID, DownloadNow, ct);
        }

        // Implements validation for Item creation.
        protected override void ValidateCreation()
        {
            ValidateName();
        }

        // Implements validation for Item update.
        protected override void ValidateUpdate()
        {
            ValidateName();
        }

        // Implements validation for Item deletion.
        protected override void ValidateDeletion()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                return Model.ID <= 0;
            }, "Invalid schedule id! ");
        }

        // The name must be given and not used by another schedule of the site.
        private void ValidateName()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                return string.IsNullOrEmpty(Model.Name);
            }, "Empty schedule name!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 2;
                // Blocks on the service call.
                return Service.GetAllSchedulesForSite(SiteID).Result
                    .Any(s => s.ID != Model.ID && string.Equals(s.Name, Model.Name, StringComparison.OrdinalIgnoreCase));
            }, "Duplicate schedule name!");
        }
    }
}

/*
 * Creates, updates and deletes one Holiday through ClientContext.HolidayService, sending SiteID
 * and the DownloadNow choice with each call. Create and Update validate the name, its uniqueness
 * and the time order, in that sequence, and stop at the first failure. Deletion only requires a
 * positive holiday number. Every method reads Model, so it must be set before any of them runs.
 */
using System.Threading.Tasks;
using System.Threading;

using Xamarin.Forms;

using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class HolidayEditViewModel : ViewModelBase
    {
        HolidayClient _service;

        public HolidayClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.HolidayService;

                return _service;
            }
        }

        /// <summary>
        /// Null unless it was passed to the constructor or set afterwards.
        /// </summary>
        public Holiday Model { get; set; }

        // Decides whether changes are downloaded right away on save/delete.
        public bool DownloadNow { get; set; }

        public HolidayEditViewModel(string siteId, Holiday model = null)
            : base(siteId)
        {

            Model = model;
        }

        // Executes creation closure.
        protected override Task<ActionResult> Create(CancellationToken ct)
        {
            return ClientContext.HolidayService.Create(SiteID, DownloadNow, Model, ct);
        }

        // Executes update closure.
        protected override Task<ActionResult> Update(CancellationToken ct)
        {
            return ClientContext.HolidayService.Update(SiteID, DownloadNow, Model, ct);
        }

        // Executes delete closure.
        protected override Task<ActionResult> Delete(CancellationToken ct)
        {
            // Delete sends only the holiday number, not the whole model.
            return ClientContext.HolidayService.Delete(SiteID, Model.HolidayNumber, DownloadNow, ct);
        }

        // Implements validation for Item creation.
        protected override void ValidateCreation()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                return string.IsNullOrEmpty(Model.HolidayName);
            }, "Empty holiday name!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                // Waits on the service lookup, sending the holiday's own number along with the
                // name. If the lookup fails, Result throws an AggregateException out of the
                // validation.
                ErrorFlag = 2;
                return Service.ExistsHoliday(SiteID, Model.HolidayName, Model.HolidayNumber).Result;
            }, "Duplicate holiday name!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 3;
                // The end must be strictly later than the start. A start of 10:00 with an end of
                // 10:00 fails, while an end of 10:01 passes.
                return Model.HolidayTimeEnd <= Model.HolidayTime;
            }, "End time needs to be greater than start time!");
            if (!IsValid) return;

          
        }

        // Implements validation for Item update.
        protected override void ValidateUpdate()
        {
            // Runs the same checks as creation, including the duplicate-name lookup.
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                return string.IsNullOrEmpty(Model.HolidayName);
            }, "Empty holiday name!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 2;
                return Service.ExistsHoliday(SiteID, Model.HolidayName, Model.HolidayNumber).Result;
            }, "Duplicate holiday name!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 3;
                return Model.HolidayTimeEnd <= Model.HolidayTime;
            }, "End time needs to be greater than start time!");
            if (!IsValid) return;


        }

        // Implements validation for Item deletion.
        protected override void ValidateDeletion()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                // Zero and negative numbers fail, so 1 is the smallest number accepted.
                return Model.HolidayNumber <= 0;
            }, "Invalid holiday number! ");
        }
    }
}

/*
 * Holds one Holiday passed in at construction, which may be null, together with a holiday client
 * that is fetched on first use. None of its three validation overrides runs any checks.
 */
using Xamarin.Forms;

using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class HolidayDetailViewModel : ViewModelBase
    {
        HolidayClient _service;

        public override string Tag
        {
            get { return "HolidayViewModel"; }
        }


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
        /// Null when the constructor was given no holiday.
        /// </summary>
        public Holiday Model { get; set; }

        // Initializes view model.
        public HolidayDetailViewModel(string siteId, Holiday model = null)
            : base(siteId)
        {

            Model = model;
        }

        // Implements validation for Item creation.
        protected override void ValidateCreation()
        {

        }

        // Implements validation for Item update.
        protected override void ValidateUpdate()
        {

        }

        // Implements validation for Item deletion.
        protected override void ValidateDeletion()
        {

        }
    }
}

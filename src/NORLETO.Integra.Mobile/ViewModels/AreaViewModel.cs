/*
 * Supplies the areas of one site for selection, fetched through the site's area client. GetAreas
 * loads the list, adds an extra "All" entry and stores the result in the field that Model reads,
 * so later reads of Model reuse it. Model waits on that task when the cache is empty. SelectedItem
 * comes from the constructor argument, and NewItem is created on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class AreaViewModel : ViewModelBase
    {
        private IEnumerable<Entities.Area> _areas;

        AreaClient _service;
        private Area _newItem;

        public override string Tag
        {
            get { return "AreaViewModel"; }
        }

        public AreaClient Service
        {
            // The client is taken from ClientContext on first read and reused after that.
            get
            {
                if (_service == null)
                    _service = ClientContext.AreaService;

                return _service;
            }
        }

        public IEnumerable<Area> Model
        {
            get
            {
                // Every successful load adds "All", so the cache is never empty afterwards and
                // this fetch runs only once.
                if (_areas == null || _areas.Count() < 1)
                    _areas = GetAreas().Result;

                return _areas;
            }
            set
            {
                _areas = value;
            }
        }

        public Area SelectedItem { get; set; }
        public Area NewItem
        {
            get
            {
                if (_newItem == null)
                    _newItem = new Area();

                return _newItem;
            }
            set { _newItem = value; }
        }


        public AreaViewModel(string siteId, Area area = null)
            : base(siteId)
        {

            if (area != null)
                SelectedItem = area;

        }

        public Task<IEnumerable<Area>> GetAreas()
        {
            return Service.GetAllAreasForSite(SiteID).ContinueWith<IEnumerable<Area>>(data =>
            {
                // If the fetch fails, data.Result throws inside the continuation, so the task
                // faults and _areas keeps its previous value.
                var lst = data.Result.ToList();
                // Added last, with AreaID 0. A site with three areas gives four items, with "All"
                // at the end.
                lst.Add(new Area { AreaID = 0, AreaName = "All" });
                _areas = lst;
                return _areas;
            });
        }


        protected override void ValidateCreation()
        {
            
        }

        protected override void ValidateUpdate()
        {
            
        }

        protected override void ValidateDeletion()
        {
            
        }
    }
}

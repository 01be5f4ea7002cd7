/*
 * Lists a site's doors and sends lock, unlock and grant-access commands to the panel for
 * SelectedItem. Each command checks CurrentUser's permission, starts a background task and posts
 * through Signal. For lock and unlock, it then updates SelectedItem.Status locally and copies the
 * new value to the matching entry in Doors. RefreshDoorStatus later replaces that local value with
 * the status read from the service. Doors loads lazily and waits on GetDoors when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;

using NORLETO.Integra.Mobile.Services;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class DoorViewModel : ViewModelBase
    {
        protected DeviceType _deviceType;

        DoorClient _service;
        private IEnumerable<Door> _doors;

        public DoorClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.DoorService;

                return _service;
            }
        }

        //Holds current filter for suggestion search
        public string SuggestionRequest { get; set; }
        //holds suggestion data
        public IEnumerable<Door> SuggestionData { get; set; }

        public IEnumerable<Door> Doors
        {
            get
            {
                // An empty result leaves the cache empty, so every later read fetches again.
                if (_doors == null || _doors.Count() < 1)
                    _doors = GetDoors().Result;

                return _doors;
            }
            set
            {
                _doors = value;
            }
        }

        public Door SelectedItem { get; set; }

        /// <summary>
        /// Lock, Unlock and GrantAccess read CurrentUser directly, so it must be set, here or
        /// later, before they are called.
        /// </summary>
        public DoorViewModel(string siteId, User curUser) : this(siteId)
        {
            CurrentUser = curUser;
        }


        public DoorViewModel(string siteId)
            : base(siteId)
        {


        }

        /// <summary>
        /// Load/Reload suggestion data from service
        /// </summary>
        private void LoadSuggestions()
        {
            if (!string.IsNullOrEmpty(SiteID) && !string.IsNullOrEmpty(SuggestionRequest))
            {
                SuggestionData = Service.GetAllSuggestionsForSite(SiteID, SuggestionRequest);
            }
        }

        /// <summary>
        /// Waits for the panel's reply and tells whether it took the command. IsBusy is cleared
        /// and IsDirty set when the post completes, including on failure.
        /// </summary>
        protected bool Signal(PanelCommand signal)
        {
            IsBusy = true;

            return Service.PostCommand(SiteID, SelectedItem.Id, signal).ContinueWith(a =>
            {
                IsBusy = false;
                IsDirty = true;
                // The status is tested first, so a faulted or canceled post returns false instead
                // of throwing from Result.
                return a.Status == TaskStatus.RanToCompletion && a.Result.IsSuccessStatusCode;
            }).Result;
        }

        public Task<IEnumerable<Door>> GetDoors()
        {
            // The continuation goes through the Doors setter, so each call replaces the cached
            // list.
            return Service.GetAllDoorsForSite(SiteID).ContinueWith<IEnumerable<Door>>(data =>
            {
                Doors = data.Result;
                return _doors;
            });
        }

        public Task<bool> Lock()
        {
            // Without permission, this method throws at once rather than returning a faulted task.
            if (CurrentUser.HasPanelCommandPermission(PanelCommand.LockDoor))
                return Task.Factory.StartNew(() =>
                {
                    if (!Signal(PanelCommand.LockDoor))
                        return false;
                    // Clears bit 0x10 locally once the panel took the command, until
                    // RefreshDoorStatus reads the real status.
                    SelectedItem.Status &= 0xEF;
                    SyncDoorListStatus();
                    return true;
                });

            throw new AggregateException("No [LockDoor] permission.");
        }

        public Task<bool> Unlock()
        {
            if (CurrentUser.HasPanelCommandPermission(PanelCommand.UnlockDoor))
                return Task.Factory.StartNew(() =>
                {
                    // If the panel rejects the command, the local status and the list are left
                    // unchanged.
                    if (!Signal(PanelCommand.UnlockDoor))
                        return false;
                    // Sets only the LockStatus bit and keeps the other status bits.
                    SelectedItem.Status |= (int)DoorStatusEnum.LockStatus;
                    SyncDoorListStatus();
                    return true;
                });

            throw new AggregateException("No [UnlockDoor] permission.");
        }

        public Task<bool> GrantAccess()
        {
            if (CurrentUser.HasPanelCommandPermission(PanelCommand.GrantAccess))
                return Task.Factory.StartNew(() =>
                {
                    // Grant access does not change any local status.
                    return Signal(PanelCommand.GrantAccess);
                });

            throw new AggregateException("No [GrantAccess] permission.");
        }

        private void SyncDoorListStatus()
        {
            // Also switch status within this.Doors so that it shows model update.
            if ((Doors != null) && (Doors.Count() > 0))
            {
                // An entry matches only when both its PanelID and Id equal SelectedItem's; if none
                // matches, nothing changes. Reading Doors can trigger a blocking fetch when the
                // cache is empty.
                var match = Doors.FirstOrDefault(d => (d.PanelID == SelectedItem.PanelID) && (d.Id == SelectedItem.Id));
                if (match != null && match.Id == SelectedItem.Id)
                    match.Status = SelectedItem.Status;
            }
        }

        public void RefreshDoorStatus()
        {
            try
            {
                // Any exception is swallowed and the old status is kept. The Doors list is not
                // updated here.
                SelectedItem.Status = Service.GetDoorStatusById(SiteID, SelectedItem.Id);
                OnPropertyChanged("SelectedItem");
            }
            catch { }
        }
    }
}

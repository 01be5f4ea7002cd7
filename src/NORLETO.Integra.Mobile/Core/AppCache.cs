/*
 * Keeps one process-wide instance holding the server configuration, site list, current user and
 * the entity each screen is working on, plus fixed query settings. Server config, sites, user,
 * server suggestions and login history are stored as JSON strings in Xamarin.Forms application
 * properties: Load methods read and deserialize them, and Save methods serialize, write and start
 * an unawaited save to storage. Access levels are fetched lazily from AccessLevelService for the
 * configured site. LoadConfigs has to run before AccessLevels is read, because the site id comes
 * from ServerConfig.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using static NORLETO.Integra.Mobile.Services.ClientContext;
using NORLETO.Integra.Mobile.ViewModels;

namespace NORLETO.Integra.Mobile.Core
{
	public class AppCache
	{
		#region Fields

		/// <summary>
		/// Created once, on the first read of Instance; the lock guards only that creation, not the
		/// properties set afterwards.
		/// </summary>
		private static AppCache _instance;
		private static object _syncLock = new object();
		private IEnumerable<AccessLevel> _accessLevels;
		private List<LoginHistory> _loginHistories;

		#endregion
        
		#region Properties

		public static AppCache Instance
		{
			get
			{
				// Double-checked locking: the outer test skips the lock once the instance exists,
				// and the inner test stops two threads that both passed the outer one from
				// creating two instances.
				if (_instance == null)
				{
					lock (_syncLock)
					{
						if (_instance == null)
							_instance = new AppCache();
					}
				}
				return _instance;
			}
		}

		public ServerViewModel ServerConfig { get; set; }

		public string[] Sites { get; set; }

		public IEnumerable<AccessLevel> AccessLevels
		{
			get
			{
				// Count() enumerates the sequence, and a null or empty result triggers a fresh
				// service call on every read; with no site id each read returns null and tries
				// again.
				if (_accessLevels == null || _accessLevels.Count() <= 0)
				{
					_accessLevels = LoadAccessLevel();
				}

				return _accessLevels;
			}
		}

		public CardHolder CurrentCardHolder { get; set; }

		public Area CurrentArea { get; set; }

		public User CurrentUser { get; set; }

		public Door CurrentDoor { get; set; }

		public Input CurrentInput { get; set; }

		public Output CurrentOutput { get; set; }

		public Holiday CurrentHoliday { get; set; }

		public Schedule CurrentSchedule { get; set; }

		public AccessEvent CurrentAccessEvent { get; set; }

		public Card CurrentCard { get; set; }

		public string SiteId
		{
			get
			{
				// Empty rather than null when no config is loaded, which makes LoadAccessLevel
				// skip the service call.
				return ServerConfig != null ? ServerConfig.SiteID : string.Empty;
			}
		}

		/// <summary>
		/// Indicate how many days back from today's log
		/// </summary>
		public int BackwardDays
		{
			get
			{
				return 5;
			}
		}

		/// <summary>
		/// Define the number of log record to be returned
		/// </summary>
		public int MaxRecords
		{
			get
			{
				return 200;
			}
		}

		/// <summary>
		/// Number in milliseconds for client to wait for server responding.
		/// </summary>
		public int CancellationTriggerTime
		{
			get
			{
				// Read by Utilities.PingServer as its cancellation timeout, so a ping gives up
				// after 6 seconds.
				return 6000;
			}
		}

		public string PersonalPath { get; set; }

		public bool WifiConnected { get; set; }

		private IEnumerable<AccessLevel> LoadAccessLevel()
		{
			IEnumerable<AccessLevel> result = null;

			if (!string.IsNullOrEmpty(SiteId))
			{
				result = AccessLevelService.GetAllForSite(SiteId);
			}

			return result;
		}

		public List<int> CardLogGroups
		{
			// Each read builds a new list, so a caller that changes it affects no one else.
			get
			{
				// card accepted, card unaccepted and facility code, unknown card
				return new List<int> { 3, 2, 9, 10 };
			}
		}

		public List<int> AccessPointLogGroups
		{
			get
			{
				// access granted, access denied, request to exits, alarm input
				return new List<int> { 3, 2, 4, 5 };
			}
		}

		#endregion

		#region Methods

		#region "LoadConfigs"

		public void LoadConfigs()
		{
			// Sites are read only when the server config key exists; missing or empty entries
			// leave the current values unchanged.
			if (Xamarin.Forms.Application.Current.Properties.ContainsKey(ConfigKeys.SERVER_CONFIG))
			{
				var dataJson = Xamarin.Forms.Application.Current.Properties[ConfigKeys.SERVER_CONFIG] as string;
				if (!string.IsNullOrEmpty(dataJson))
				{
					this.ServerConfig = JsonConvert.DeserializeObject<ServerViewModel>(dataJson);
				}

				if (Xamarin.Forms.Application.Current.Properties.ContainsKey(ConfigKeys.SITES))
				{
					var sitesJson = Xamarin.Forms.Application.Current.Properties[ConfigKeys.SITES] as string;
					if (!string.IsNullOrEmpty(sitesJson))
					{
						Sites = JsonConvert.DeserializeObject<string[]>(sitesJson);
					}
				}
			}
		}

		public void SaveConfigs()
		{
			// A null ServerConfig or Sites is written as the JSON text null, which LoadConfigs
			// turns back into null.
			Xamarin.Forms.Application.Current.Properties[ConfigKeys.SERVER_CONFIG] = JsonConvert.SerializeObject(ServerConfig);
			Xamarin.Forms.Application.Current.Properties[ConfigKeys.SITES] = JsonConvert.SerializeObject(Sites);
			// The returned task is not awaited: the in-memory Properties change at once, while the
			// write to storage finishes later.
			Xamarin.Forms.Application.Current.SavePropertiesAsync();
		}

		#endregion

		#region "LoadAuthStatus"

		internal void LoadAuthStatus()
		{
			if (Xamarin.Forms.Application.Current.Properties.ContainsKey(ConfigKeys.CURRENT_USER))
			{
				var userJson = Xamarin.Forms.Application.Current.Properties[ConfigKeys.CURRENT_USER] as string;
				if (!string.IsNullOrEmpty(userJson))
				{
					CurrentUser = JsonConvert.DeserializeObject<User>(userJson);
					// A restored user is marked not authenticated, so the stored record names the
					// last user but does not count as a login.
					CurrentUser.IsAuthenticated = false;
				}
			}
		}

		internal void SaveAuthStatus()
		{
			// With no current user nothing is written, and the previously stored user stays.
			if (CurrentUser != null)
			{
				var userJson = JsonConvert.SerializeObject(CurrentUser);
				Xamarin.Forms.Application.Current.Properties[ConfigKeys.CURRENT_USER] = userJson;
				Xamarin.Forms.Application.Current.SavePropertiesAsync();
			}
		}

		#endregion

		#region ServerSuggestion

		internal void SaveServerSuggestions(ServerSuggestion newSuggestion)
		{
			var servers = LoadServerSuggestions();
			// Contains uses ServerSuggestion's equality; a suggestion already stored is neither
			// added again nor rewritten.
			if (!servers.Contains(newSuggestion))
			{
				servers.Add(newSuggestion);
				if (servers.Count > 0)
				{
					var serversJson = JsonConvert.SerializeObject(servers);
					Xamarin.Forms.Application.Current.Properties[ConfigKeys.SERVER_SUGGEESTIONS] = serversJson;
					Xamarin.Forms.Application.Current.SavePropertiesAsync();
				}
			}
		}

		internal List<ServerSuggestion> LoadServerSuggestions()
		{
			var result = new List<ServerSuggestion>();
			if (Xamarin.Forms.Application.Current.Properties.ContainsKey(ConfigKeys.SERVER_SUGGEESTIONS))
			{
				var serversJson = Xamarin.Forms.Application.Current.Properties[ConfigKeys.SERVER_SUGGEESTIONS] as string;
				if (!string.IsNullOrEmpty(serversJson))
				{
					result = JsonConvert.DeserializeObject<List<ServerSuggestion>>(serversJson);
				}
			}

			return result;
		}

		#endregion

		#region LoginHistory

		/// <summary>
		/// Returns login history, from newest to oldest
		/// </summary>
		internal List<LoginHistory> LoginHistories
		{
			get
			{
				// Every get reloads from storage and replaces the field, so a value assigned
				// through the setter is lost on the next read.
				_loginHistories = LoadLoginHistories();
				return _loginHistories;
			}
			set
			{
				_loginHistories = value;
			}
		}

		internal void SaveLoginHistories(LoginHistory successLogin)
		{
			// get past login histories
			var histories = LoadLoginHistories();

			// put the most recent login as current time
			// although most systems are fairly accurate time setter,
			// do not trust them, reassign the time just in case.
			successLogin.DateTime = DateTime.UtcNow;

            // An entry that LoginHistory equality treats as the same login is replaced by the new
            // one with the new time, so a repeated login moves to the top once sorted instead of
            // adding a duplicate.
            if (!histories.Contains(successLogin))
			{
				histories.Add(successLogin);
			}
			else
			{
				histories[histories.FindIndex(h => h.Equals(successLogin))] = successLogin;
            }

			// save login history ordered from newest to oldest
			if (histories.Count() > 0)
            {
                // Sorted newest first before serializing; e.g. entries stamped 09:00, 11:00 and
                // 10:00 are written as 11:00, 10:00, 09:00.
                Xamarin.Forms.Application.Current.Properties[ConfigKeys.LOGIN_HISTORY] = JsonConvert.SerializeObject(histories.OrderByDescending(h => h.DateTime));
                Xamarin.Forms.Application.Current.SavePropertiesAsync();
            }
		}

		internal List<LoginHistory> LoadLoginHistories()
		{
            // load database of LoginHistory
            var result = new List<LoginHistory>();
			if (Xamarin.Forms.Application.Current.Properties.ContainsKey(ConfigKeys.LOGIN_HISTORY))
			{
				var historyListJson = Xamarin.Forms.Application.Current.Properties[ConfigKeys.LOGIN_HISTORY] as string;
				if (!string.IsNullOrEmpty(historyListJson))
                {
                    // Sorted again on load, so the newest-first order holds even for data written
                    // in another order.
                    result = JsonConvert.DeserializeObject<List<LoginHistory>>(historyListJson).OrderByDescending(h => h.DateTime).ToList();
				}
			}
			return result;
        }

        #endregion

        #endregion
    }
}

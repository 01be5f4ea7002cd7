using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Pages;
using NORLETO.Integra.Mobile.ViewModels;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile
{
    
    public partial class ServerConfig : ContentPage
    {
        LoginViewModel _vmLogin;
        ServerViewModel _vmServer;
        bool IsSiteListLoaded = false;
        bool CanPingServer = false;
        bool IsLicensedAndRegisterd = false;


        public ServerConfig()
        {
            InitializeComponent();

            InitializeServerStuff();

            #if true
            //mark: protocol-list
            //mark: protocol
            dropProtocol.ItemsSource = new[] { "HTTP", "HTTPS" }.ToList();
            dropProtocol.SelectedIndex = 0;
            #endif

            //mark: site-list
            dropSite.ItemsSource = new[] { "Default" }.ToList();
            dropSite.SelectedIndex = 0;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            LoadLastLogin();
        }

        void LoadLastLogin()
        {
            try {
                var histories = AppCache.Instance.LoginHistories;

                if (histories != null && histories.Count() > 0) {
                    var last = histories.ElementAt(0);

                    //protocol
                    var idx = FindIndex(dropProtocol.Items, last.Protocol);
                    dropProtocol.SelectedIndex = (idx == -1) ? 0 : idx;

                    //server
                    txtServer.Text = last.Server;

                    //port
                    txtPort.Text = (last.Port == 0) ? string.Empty : last.Port.ToString();

                    //load available sites
                    UpdatSiteList(suppress:true);

                    //site
                    idx = FindIndex(dropSite.Items, last.Site);
                    dropSite.SelectedIndex = (idx == -1) ? 0 : idx;

                    //username
                    txtUsername.Text = last.UserName;

                    //password
                    txtPassword.Text = last.Password;
                }
            } catch (Exception) {
            }
        }

        int FindIndex(IList<string> list, string criteria)
        {
            int index = -1;
            for (int i = 0; i < list.Count; i++) {
                if (list[i] == criteria) {
                    index = i;
                    break;
                }
            }

            return index;
        }

        #region Event Handling
        public void OnSiteFocused(object sender, EventArgs e) => UpdatSiteList(suppress:false);
        void UpdatSiteList(bool suppress)
        {
            if (IsServerDetailsValid())
                if (!IsSiteListLoaded) TryLoadSiteList(suppress);
        }
         
        public void OnServerTextChanged(object sender, EventArgs e) => IsSiteListLoaded = false;

        public void OnPortTextChanged(object sender, EventArgs e)
        {
            int port = 0;
            bool result = Int32.TryParse(txtPort.Text, out port);
            if (!result) {
                if (txtPort.Text.Length - 1 > 0) {
                    txtPort.Text = txtPort.Text.Substring(0, txtPort.Text.Length - 1);
                } else {
                    txtPort.Text = "";
                }
            }
        }

        bool IsServerDetailsValid()
        {
            bool flag = false;

            if (!string.IsNullOrEmpty(txtServer.Text.Trim()) &&
               !string.IsNullOrEmpty(txtPort.Text.Trim()) &&
               dropProtocol.SelectedIndex >= 0 &&
               dropProtocol.SelectedIndex <= dropProtocol.Items.Count) {
                flag = true;
            }
            return flag;
        }

        void TryLoadSiteList(bool suppress)
        {
            try {
                PingServer();
                if (CanPingServer) {
                    CanPingServer = false;
                    if (_vmServer.TryLoadSites()) {
                        dropSite.ItemsSource = _vmServer.Sites;
                        dropSite.SelectedIndex = 0;
                        IsSiteListLoaded = true;
                    } else {
                        if(!suppress)
                            DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                    }
                } else {
                    if (!suppress)
                        DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            } catch (Exception) {
                if (!suppress)
                    DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }

        void InitializeServerStuff()
        {
            _vmServer = new ServerViewModel();
            _vmLogin = new LoginViewModel(AppCache.Instance.SiteId);
        }

        public void OnConnect(object sender, EventArgs e)
        {
            try {
                PingServer();     //mark: ping
                if (CanPingServer) {
                    CanPingServer = false;
                    Login();
                } else {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            } catch (Exception) {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }
        #endregion

        #region Validation and Server Methods
        void Login()
        {
            try {
                LoadUserInput();
                _vmLogin.ValidateInput();
                if (_vmLogin.IsValid) {
                    //async licence check
                    var task = Task.Run(() => CheckLicense());
                    IsLicensedAndRegisterd = task.Result;

                    if (IsLicensedAndRegisterd) {
                        var cts = new CancellationTokenSource(AppCache.Instance.CancellationTriggerTime);
                        _vmLogin.LoginAsync(cts.Token).ContinueWith((t1) => {
                            cts.Dispose();
                            if (t1.IsFaulted)
                            {
                                //login-error handling
                                Device.BeginInvokeOnMainThread(() => {
                                    DisplayAlert(Strings.Error_TryAgain, "", "OK"); });
                            }
                            else
                            {
                                if (t1.IsCanceled)
                                {
                                    //login-task-cancel handling
                                    Device.BeginInvokeOnMainThread(() => { DisplayAlert(Strings.LoginCancelled, "", "OK"); });
                                }
                                else
                                {
                                    //login-finished
                                    var user = t1.Result;
                                    if (user != null && user.IsAuthenticated)
                                    {
                                        AppCache.Instance.CurrentUser = user;

                                        //save auth status
                                        AppCache.Instance.SaveAuthStatus();

                                        //store login history
                                        var h = new LoginHistory() {
                                            Protocol = _vmServer.Protocol,
                                            Server = _vmServer.Server,
                                            Port = _vmServer.Port,
                                            Sites = _vmServer.Sites,
                                            Site = _vmServer.SiteID,
                                            UserName = _vmLogin.UserName,
                                            Password = _vmLogin.Password,
                                            DateTime = DateTime.Now
                                        };

                                        AppCache.Instance.SaveLoginHistories(h);

                                        //login-success handling
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Navigation.PushAsync(new MainPage());
                                            Navigation.RemovePage(this);
                                        });
                                    }
                                    else
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            DisplayAlert(Strings.LoginFailed, "", "OK");
                                        });
                                } //-- login task-cancel
                            } //-- login-not-error
                        });

                    } else {
                        DisplayAlert(Strings.NoLicense, "", "OK");
                    }
                } else ShowValidationErrors();
            } catch (Exception) {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");

            }
        }

        void LoadUserInput()
        {
            _vmServer.Protocol = dropProtocol.SelectedItem.ToString();
            _vmServer.Server = txtServer.Text.Trim();
            _vmServer.Port = Convert.ToInt32(txtPort.Text.Trim());
            _vmServer.SiteID = dropSite.SelectedItem.ToString();
            _vmLogin.SiteID = _vmServer.SiteID;
            _vmServer.Sites = dropSite.Items.ToList();

            _vmLogin.UserName = txtUsername.Text.ToLower().Trim();
            _vmLogin.Password = txtPassword.Text;
        }

        void PingServer()
        {
            try {
                LoadUserInput();
                _vmServer.ValidateInput();
                if (_vmServer.IsValid) {
                    //async server ping
                    using var cts = new CancellationTokenSource(AppCache.Instance.CancellationTriggerTime);
                    var task = Task.Run(() => _vmServer.PingAsync(cts.Token));
                    CanPingServer = task.Result;
                }
                else {
                    ShowValidationErrors();
                }
            } catch (Exception) {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }

        void ShowValidationErrors()
        {
            switch (_vmServer.ErrorFlag) {
                case ValidationResult.MISSING_SERVER:
                    DisplayAlert(Strings.Prompt_ProvideServerName, "", "OK");
                    break;
                case ValidationResult.MISSING_PORT:
                    DisplayAlert(Strings.Required_port, "", "OK");
                    break;
            }

            switch (_vmLogin.ErrorFlag) {
                case ValidationResult.MISSING_USERNAME:
                    DisplayAlert(Strings.Required_username, "", "OK");
                    break;
                case ValidationResult.MISSING_PASSWORD:
                    DisplayAlert(Strings.Required_password, "", "OK");
                    break;
            }
        }

        bool CheckLicense()
        {
            bool flag = false;
            try {
                LoadUserInput();

                string selectedSite = dropSite.SelectedItem.ToString();
                if (string.IsNullOrEmpty(txtServer.Text.Trim()))
                    return flag;

                if (!_vmServer.Configured) {
                    AppCache.Instance.ServerConfig = _vmServer;
                    if (_vmServer.TryLoadCurrentSite()) {
                        _vmServer.Configured = true;
                        AppCache.Instance.SaveConfigs();
                    }
                }

                if (_vmServer.Configured && !string.IsNullOrEmpty(selectedSite)) {
                    _vmServer.SiteID = selectedSite;

                    bool t1 = _vmServer.IsSiteRegistered(selectedSite);
                    bool t2 = _vmServer.HasLicense(selectedSite);

                    flag = t1 && t2;
                }
                
            } catch (Exception) {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
            return flag;
        }
        #endregion
    }
}

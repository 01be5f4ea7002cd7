using System.Threading;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// The user name and password typed in for one site, validated by the server.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        public override string Tag
        {
            get { return "LoginViewModel"; }
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public LoginViewModel(string siteId)
            : base(siteId)
        {
        }

        // Sets ErrorFlag to the first missing value, or 0 when both are given.
        public void ValidateInput()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = ValidationResult.MISSING_USERNAME;
                return string.IsNullOrEmpty(UserName);
            }, "Empty user name!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = ValidationResult.MISSING_PASSWORD;
                return string.IsNullOrEmpty(Password);
            }, "Empty password!");
            if (!IsValid) return;

            ErrorFlag = 0;
        }

        // The server answers the user with its permissions, or null when the name or password is wrong.
        public Task<User> LoginAsync(CancellationToken ct)
        {
            return ClientContext.UserService.ValidateUser(UserName, Password, SiteID, ct);
        }
    }
}

using System.ComponentModel;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Common;
using System.Text;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Linq;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public partial class ViewModelBase : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Backs both IsValid and Error; stays empty until some validation step adds messages, so a
        /// fresh instance reports valid.
        /// </summary>
        private readonly List<string> errors = new List<string>();
        protected bool _isBusy = false;
        public int DirtyFlag = 0;
        public int ErrorFlag = 0;
        protected List<string> _observableProperties = new List<string>();
        #endregion
        #region Public properties
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler IsBusyChanged;
        public event EventHandler IsValidChanged;

        /// <summary>
        /// Indicates whether this ViewModel has changed data or not.
        /// Default is false.
        /// </summary>
        public bool IsDirty { get; set; }
        /// <summary>
        /// Indicates whether this ViewModel contains valid data or not.
        /// </summary>
        public bool IsValid { get { return errors.Count == 0; } }
        /// <summary>
        /// Holds validation message/error. If empty, the ViewModel is considered valid.
        /// </summary>
        protected List<string> Errors { get { return errors; } }
        /// <summary>
        /// Indicates whether this ViewModel is busy performing a task.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Equal assignments are ignored, so IsBusyChanged fires only on an actual
                // transition.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                    // PropertyChanged goes out before IsBusyChanged, so binding listeners see the
                    // new value first.
                    OnIsBusyChanged();
                }
            }
        }
        /// <summary>
        /// Validation error, if  any. String is in human readable format.
        /// </summary>
        public virtual string Error
        {
            get
            {
                // Joins the messages with line breaks, then Trim drops the trailing newline; with
                // no errors this yields an empty string.
                return errors.Aggregate(new StringBuilder(), (b, s) => b.AppendLine(s)).ToString().Trim();
            }
        }
        /// <summary>
        /// For debug purpose. Set to the actual entity
        /// </summary>
        public virtual string Tag
        {
            get
            {
                return "ViewModelBase";
            }
        }
        /// <summary>
        /// To keep track of currently selected Site
        /// </summary>
        public string SiteID { get; set; }
        /// <summary>
        /// To keep track of currently logged in user
        /// </summary>
        public User CurrentUser { get; set; }
        /// <summary>
        /// Action name
        /// </summary>
        public ActionNames ActionName { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="siteId">string</param>
        public ViewModelBase(string siteId)
        {
            // A null siteId is stored as given; the parameterless constructor passes an empty
            // string instead.
            SiteID = siteId;
            IsDirty = false;
        }
        /// <summary>
        /// c'tor
        /// </summary>
        public ViewModelBase() : this("")
        {

        }
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="currentUser"></param>
        public ViewModelBase(string siteId, User currentUser) : this(siteId)
        {
            this.CurrentUser = currentUser;
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Call this method to commit the respective action.
        /// Each action to that respective entity. Base commit, call base to
        /// validate common properties.
        /// </summary>
        /// <param name="ct">CancellationToken</param>
        /// <returns>Task</returns>
        public virtual Task<ActionResult> Commit(CancellationToken ct)
        {
            // Validation runs before the switch, so an ActionName outside Create, Update and
            // Delete throws from ValidateCommit before reaching the default case below.
            ValidateCommit();
            if (IsValid)
            {
                switch (ActionName)
                {
                    case ActionNames.Create:
                        return Create(ct);
                    case ActionNames.Update:
                        return Update(ct);
                    case ActionNames.Delete:
                        return Delete(ct);
                    default:
                        throw new InvalidOperationException($"{Tag}: Invalid action call: {ActionName.ToString()}");
                }
            }
            else
            {
                // Failed validation is returned as a completed result with ErrorCode 1, not
                // thrown, so callers must check Succeeded.
                return Task.Factory.StartNew(() =>
                {
                    return new ActionResult()
                    {
                        ErrorCode = 1,
                        ErrorMessage = "Failed entity validation. ",
                        Succeeded = false
                    };
                });
            }
        }
        #endregion
        #region Protected methods
        /// <summary>
        /// Validates data in the current instance and sets the IsValid property to
        /// true or false. Raises the IsValidChanged and the IsValidChanged events.
        /// </summary>
        protected virtual void Validate()
        {
            // signal the IsValid property changed
            OnPropertyChanged("IsValid");
            // signal the a list of errors/validation messages has chanegd
            OnPropertyChanged("Errors");
            // signal the IsValidChanged event
            if (IsValidChanged != null)
                IsValidChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Encapsulates a call to _validateFunc and adds the specified
        /// error message to the error lits is _validateFunc returns true.
        /// </summary>
        /// <param name="validate">Func of bool</param>
        /// <param name="error">Error msg</param>
        protected virtual void ValidateProperty(Func<bool> validate, String error)
        {
            // The func returns true when the rule is broken, which adds the message; returning
            // false clears it.
            if (validate())
            {
                // Messages act as keys: the same text is never listed twice, and Remove clears it
                // by matching text.
                if (!Errors.Contains(error)) Errors.Add(error);
            }
            else
            {
                Errors.Remove(error);
            }
        }

        /// <summary>
        /// Event RaiseIsBusyChanged
        /// </summary>
        protected virtual void OnIsBusyChanged()
        {
            if (IsBusyChanged != null)
            {
                IsBusyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the PropertyChanged event and sets IsDirty to true.
        /// </summary>
        /// <param name="name">Name of property that changed.</param>
        protected virtual void OnPropertyChanged(string name)
        {
            // With no subscribers, IsDirty is left untouched, so changes made before binding do
            // not mark the model dirty.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
                // Validation notifications are excluded so that running Validate alone never marks
                // the model dirty; all other names, IsBusy included, do.
                if ((!string.Equals(name, "IsValid", System.StringComparison.OrdinalIgnoreCase))
                    && (!string.Equals(name, "Errors", System.StringComparison.OrdinalIgnoreCase)))
                    IsDirty = true;
            }
        }
        /// <summary>
        /// Validate based on the requested action
        /// </summary>
        public virtual void ValidateCommit()
        {
            // Each action has its own validation hook; subclasses supply the per-action rules.
            switch (ActionName)
            {
                case ActionNames.Create:
                    ValidateCreation();
                    break;
                case ActionNames.Update:
                    ValidateUpdate();
                    break;
                case ActionNames.Delete:
                    ValidateDeletion();
                    break;
                default:
                    throw new InvalidOperationException($"{Tag}: Invalid Validation() call: {ActionName.ToString()}");
            }
        }
        #endregion
    }
}

using System;
using System.Threading;
using System.Threading.Tasks;
using NORLETO.Integra.Mobile.Common;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public partial class ViewModelBase
    {
        #region Protected methods
        /// <summary>
        /// Sends the creation to the server; a view model that can create overrides it.
        /// </summary>
        protected virtual Task<ActionResult> Create(CancellationToken ct)
        {
            throw new InvalidOperationException($"{Tag}: Create is not supported.");
        }
        /// <summary>
        /// Sends the update to the server; a view model that can update overrides it.
        /// </summary>
        protected virtual Task<ActionResult> Update(CancellationToken ct)
        {
            throw new InvalidOperationException($"{Tag}: Update is not supported.");
        }
        /// <summary>
        /// Sends the deletion to the server; a view model that can delete overrides it.
        /// </summary>
        protected virtual Task<ActionResult> Delete(CancellationToken ct)
        {
            throw new InvalidOperationException($"{Tag}: Delete is not supported.");
        }
        /// <summary>
        /// Rules checked before a creation; none by default.
        /// </summary>
        protected virtual void ValidateCreation()
        {
        }
        /// <summary>
        /// Rules checked before an update; none by default.
        /// </summary>
        protected virtual void ValidateUpdate()
        {
        }
        /// <summary>
        /// Rules checked before a deletion; none by default.
        /// </summary>
        protected virtual void ValidateDeletion()
        {
        }
        #endregion
    }
}

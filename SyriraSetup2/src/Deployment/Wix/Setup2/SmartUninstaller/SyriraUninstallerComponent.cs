/*
 * Base class for one uninstall step: subclasses supply a name, a preparation step and a removal
 * step, and the public wrappers run them, catching any exception and logging it with the component
 * name as prefix instead of letting it reach the caller.
 */
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.PortableLibrary.CoreExtensions;

// ReSharper disable once CheckNamespace
namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public abstract class SyriraUninstallerComponent
    {
        protected abstract string ComponentFriendlyName { get; }

        protected abstract void InternalUninstallComponent();
        protected abstract void InternalPrepareForRemoval();

        protected bool HasRunComponentPreparation { get; set; }

        #region Public API

        public void UninstallComponent()
        {
            try
            {
                InternalUninstallComponent();
            }
            catch (System.Exception getUnstallException)
            {
                L("Uninstaller|UninstallComponent General Error! Details = {0}".SafeFormat(getUnstallException.ToString()));
            }
        }

        #endregion

        #region Private Implementation Details

        protected void L(string msg)
        {
            BootstrapperAdapterLogger.WixLogInfo("SmartUninstallerManager|{0}:{1}".SafeFormat(ComponentFriendlyName, msg));
        }

        public void PrepareForRemoval()
        {
            if (HasRunComponentPreparation) return;
            try
            {
                InternalPrepareForRemoval();
                // The flag is set only after preparation returns without throwing, so a failed
                // preparation is tried again on the next call while a successful one is never
                // repeated.
                HasRunComponentPreparation = true;
            }
            catch (System.Exception getUnstallException)
            {
                L("Uninstaller|PrepareForRemoval: General Error! Details = {0}".SafeFormat(getUnstallException.ToString()));
            }
        }
        #endregion
    }
}

/*
 * Keeps one hidden form whose window handle lets callers open and close a single busy form through
 * Invoke. StartBusyWithOperationForm clears a cancel flag, pauses a second, and shows the form
 * only if none is open and the flag is still clear. CloseBusyWithOperationForm sets the flag,
 * closes any open form and re-enables the controller. Close may be called repeatedly or with
 * nothing open.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using DorneRix.Aikin.CommonOperationsAndControls;

namespace DorneRix.Aikin.AikinInstaller
{
    public class ProductInstallController:Form
    {
        private BusyWithOperationForm busyWithOperationFrm = null;
        private bool cancelBusyOperationForm = false;

        private static ProductInstallController instance;
        /// <summary>
        /// Created on first access and reused for the rest of the process.
        /// </summary>
        public static ProductInstallController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProductInstallController();
                }
                return instance;
            }
        }

        public void StartBusyWithOperationForm(string caption, string message)
        {
            // The handle is created without showing the form; Invoke needs it, and because the
            // handle belongs to the calling thread the delegate runs synchronously there.
            if (!this.IsHandleCreated)
            {
                CreateHandle();
            }
            cancelBusyOperationForm = false;
            base.Invoke((MethodInvoker)(() =>
            {
                if (busyWithOperationFrm == null)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));

                    // A Close that has run since this Start was called cancels the form.
                    if (!cancelBusyOperationForm)
                    {
                        busyWithOperationFrm = new BusyWithOperationForm(caption, message);
                        // Disables only this hidden controller form, not the busy form; Close
                        // re-enables it.
                        base.Enabled = false;
                        busyWithOperationFrm.Show();
                        busyWithOperationFrm.loadingGIF.Visible = true;
                        busyWithOperationFrm.Refresh();
                    }
                }
            }));
        }

        public void CloseBusyWithOperationForm()
        {
            if (!this.IsHandleCreated)
            {
                CreateHandle();
            }

            if (this.IsHandleCreated)
            {
                base.Invoke((MethodInvoker)(() =>
                {
                    // Setting the flag even when no busy form is open stops a Start call that is
                    // still pending from opening one.
                    cancelBusyOperationForm = true;
                    if (busyWithOperationFrm != null && !busyWithOperationFrm.IsDisposed)
                    {
                        busyWithOperationFrm.Close();
                        busyWithOperationFrm = null;
                    }
                    base.Enabled = true;
                }));
            }
        }
    }
}

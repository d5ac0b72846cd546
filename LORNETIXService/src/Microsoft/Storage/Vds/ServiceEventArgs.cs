/*
 * Event data that carries one ServiceRecoverAction, set by the constructor and replaceable
 * afterwards through the read-write RecoverAction property, so handlers can read or change it.
 */
using System;
using System.ServiceProcess;

namespace Microsoft.Storage.Vds
{
    public class ServiceEventArgs : EventArgs
    {
        public ServiceEventArgs(ServiceRecoverAction recoverAction)
        {
            this.recoverAction = recoverAction;
        }


        private ServiceRecoverAction recoverAction;


        public ServiceRecoverAction RecoverAction
        {
            get
            {
                return recoverAction;
            }
            set
            {
                recoverAction = value;
            }
        }
    }
}

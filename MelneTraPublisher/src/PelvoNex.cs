/*
 * One object serves both contracts; Single mode makes every client share it.
 */
using System;
using System.Linq;
using System.ServiceModel;

namespace MelneTra.MelneTraPublisher
{
    [ServiceBehaviorAttribute(InstanceContextMode=InstanceContextMode.Single)]
    public partial class PelvoNex:IMelneTraSubscription,IMelneTraPublish
    {
        public PelvoNex()
        {
        }
    }
}

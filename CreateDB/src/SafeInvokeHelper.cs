using System;
using System.Reflection;
using System.Windows.Forms;

namespace CreateDB
{
    /// <summary>
    /// Calls a member of an object by name (e.g. "get_DBConn", "set_ModuleProgressText"). When the
    /// object is a control owned by another thread, the call is marshalled to that thread.
    /// </summary>
    internal static class SafeInvokeHelper
    {
        private delegate object InvokeDelegate(object target, string member, object[] args);

        public static object Invoke(object target, string member, object[] args)
        {
            Control ctl = target as Control;
            if (ctl != null && ctl.InvokeRequired)
            {
                return ctl.Invoke(new InvokeDelegate(InvokeDirect), new object[] { target, member, args });
            }
            return InvokeDirect(target, member, args);
        }

        private static object InvokeDirect(object target, string member, object[] args)
        {
            try
            {
                return target.GetType().InvokeMember(member, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}

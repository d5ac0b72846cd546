/*
 * Delegate type for a callback that takes one ActionItem and returns nothing.
 */
namespace CreateDB
{
    public delegate void MethodInvoker(ActionItem ai);
}

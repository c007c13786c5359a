/*
 * Kinds of navigation bar item that the shell can show.
 */
namespace PELDEBEX.Client.Framework.Main.Shell.Types
{
    public enum NavBarItemType
    {
        Contact,
        Customer,
        Employee,
        TradeRoom
    }
}

using global::PELDEBEX.Client.Framework.Main.Shell.Types;

namespace PELDEBEX.Client.Framework.Main.Shell.EventArgs
{
    /// <summary>Asks the shell to show the navigation bar item of this kind.</summary>
    public class ShowNavBarItemArgs : System.EventArgs
    {
        public ShowNavBarItemArgs(NavBarItemType itemType)
        {
            ItemType = itemType;
        }

        public NavBarItemType ItemType { get; }
    }
}

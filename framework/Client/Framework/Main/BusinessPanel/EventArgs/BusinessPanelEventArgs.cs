using System.Collections.Generic;
using global::PELDEBEX.Client.Framework.Business;
using global::PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>Events a business panel raises to the handlers registered with IModule.AddSupportedEvent.</summary>
    public static class CompanyBusinessPanelEvent
    {
        /// <summary>Entries were selected; the handler gets a <see cref="MultiEntityArgs"/>.</summary>
        public const string MultiSelect = "BusinessPanel.MultiSelect";
    }

    /// <summary>How a business panel is created: five switches and five parameters; the default business panel needs none of them.</summary>
    public class LoadOptionsArgs : System.EventArgs
    {
        public LoadOptionsArgs(bool option1, bool option2, bool option3, bool option4, bool option5, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5)
        {
        }
    }

    /// <summary>The entries selected in a business panel.</summary>
    public class MultiEntityArgs : System.EventArgs
    {
        public MultiEntityArgs(IList<IEntityItem> entities)
        {
            Entities = entities;
        }

        public IList<IEntityItem> Entities { get; }
    }

    /// <summary>Asks a business panel to select these entries.</summary>
    public class SelectItemsArgs : System.EventArgs
    {
        public SelectItemsArgs(EntityType entityType, IEntityItem[] items)
        {
            EntityType = entityType;
            Items = items;
        }

        public EntityType EntityType { get; }
        public IEntityItem[] Items { get; }
    }
}

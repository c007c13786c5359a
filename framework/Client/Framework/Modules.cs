using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;

namespace PELDEBEX.Client.Framework
{
    /// <summary>Handler of a module event: gets the event name, the raising module and the event's arguments.</summary>
    public delegate EventArgs SupportedEventHandler(string eventName, object sender, EventArgs e);

    /// <summary>A module of the client: answers actions, raises its events and can show its UI in a panel.</summary>
    public interface IModule
    {
        EventArgs PerformAction(string action, object sender, EventArgs args);
        void AddSupportedEvent(string eventName, SupportedEventHandler handler, bool option);
        void ShowUI(bool option1, Control parent, bool option2);
    }

    /// <summary>Keys of the default modules in <see cref="ModuleInfoCollection"/>.</summary>
    public static class ModuleDefaultInfo
    {
        public const string BusinessPanelModuleInfo = "BusinessPanel";
        public const string OnlineUserBusinessPanelModuleInfo = "OnlineUserBusinessPanel";
    }

    /// <summary>Actions of the online-user panel.</summary>
    public static class OnlineUserAction
    {
        /// <summary>Answers a ParameterEventArgs&lt;Guid&gt;: the owner of the calendar being viewed.</summary>
        public const string GetShareOwner = "GetShareOwner";
    }

    /// <summary>A registered module: its primary instance and a way to create further instances.</summary>
    public class ModuleInfo
    {
        private readonly Func<IModule> _create;
        private IModule _primaryModule;

        public ModuleInfo(Func<IModule> create)
        {
            _create = create;
        }

        public IModule PrimaryModule => _primaryModule ??= _create();

        /// <summary>A new instance of the module.</summary>
        public IModule CreateModule(IModule parent, LoadOptionsArgs options, bool option)
        {
            return _create();
        }
    }

    /// <summary>The client's modules by key; it registers the product's default modules itself.</summary>
    public class ModuleInfoCollection
    {
        private static readonly Lazy<ModuleInfoCollection> _instance = new Lazy<ModuleInfoCollection>(() => new ModuleInfoCollection());
        private readonly Dictionary<string, ModuleInfo> _modules = new Dictionary<string, ModuleInfo>();

        private ModuleInfoCollection()
        {
            _modules[ModuleDefaultInfo.BusinessPanelModuleInfo] = new ModuleInfo(() => new BusinessPanelModule());
            _modules[ModuleDefaultInfo.OnlineUserBusinessPanelModuleInfo] = new ModuleInfo(() => new OnlineUserModule());
            ModuleInfo calendar = new ModuleInfo(() => new CalendarModule());
            _modules[CustomFieldNames.StringResources.Get(6344)] = calendar;
            _modules["Calendar"] = calendar;
        }

        /// <summary>The shell module that hosts the others.</summary>
        public static IModule DefaultModule { get; } = new ShellModule();

        public static ModuleInfoCollection InstanceOf()
        {
            return _instance.Value;
        }

        public ModuleInfo this[string name] => _modules[name];
    }

    /// <summary>Base of the default modules: keeps the handlers registered for each event.</summary>
    public abstract class ModuleBase : IModule
    {
        private readonly Dictionary<string, List<SupportedEventHandler>> _handlers = new Dictionary<string, List<SupportedEventHandler>>();

        public virtual EventArgs PerformAction(string action, object sender, EventArgs args)
        {
            return null;
        }

        public void AddSupportedEvent(string eventName, SupportedEventHandler handler, bool option)
        {
            if (!_handlers.TryGetValue(eventName, out List<SupportedEventHandler> handlers))
                _handlers[eventName] = handlers = new List<SupportedEventHandler>();
            handlers.Add(handler);
        }

        public virtual void ShowUI(bool option1, Control parent, bool option2)
        {
        }

        /// <summary>Calls the handlers of the event with this module as sender.</summary>
        protected void RaiseSupportedEvent(string eventName, EventArgs args)
        {
            if (_handlers.TryGetValue(eventName, out List<SupportedEventHandler> handlers))
            {
                foreach (SupportedEventHandler handler in handlers.ToArray())
                    handler(eventName, this, args);
            }
        }
    }

    /// <summary>The shell: the parent of the other modules; it has no actions of its own.</summary>
    public class ShellModule : ModuleBase
    {
    }
}

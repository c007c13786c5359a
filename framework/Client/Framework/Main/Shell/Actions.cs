using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Main.Shell
{
    /// <summary>
    /// The shell's action bus: a module registers a handler for a (group, action) pair and
    /// PerformAction routes to it. An action nobody registered does nothing.
    /// </summary>
    public static class Actions
    {
        private static readonly Dictionary<string, SupportedEventHandler> _handlers = new Dictionary<string, SupportedEventHandler>();

        public static void Register(string group, string action, SupportedEventHandler handler)
        {
            lock (_handlers)
            {
                _handlers[group + "\n" + action] = handler;
            }
        }

        public static void PerformAction(string group, string action, object sender, System.EventArgs args)
        {
            SupportedEventHandler handler;
            lock (_handlers)
            {
                _handlers.TryGetValue(group + "\n" + action, out handler);
            }
            handler?.Invoke(action, sender, args);
        }
    }
}

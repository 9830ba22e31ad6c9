/*
 * Hands a list of values to one of two linked actions kept in the shared game data, the plain
 * signal forwarder or the custom one, through LinkedAction.EvaluateSpecial.
 */
using System.Collections.Generic;
using GuiCommons.LinkableAction;

namespace GameScriptHandler.Modules
{
    public static class CSForwarder
    {
        public static void ForwardSignal(List<SimpleValue> list)
        {
            LinkedAction.EvaluateSpecial(GameData.Singleton.Instance.GameData.SignalForwarder, list);
        }

        public static void ForwardSignalCustom(List<SimpleValue> list)
        {
            LinkedAction.EvaluateSpecial(GameData.Singleton.Instance.GameData.SignalForwarderCustom, list);
        }
    }
}

/*
 * Gives static shorthand access to the game data held by the singleton instance.
 */
namespace GameData {
    internal class CodeShotcuts {
        public static AllGameData BaseGameData {
            get { return Singleton.Instance.GameData; }
        }
    }
}

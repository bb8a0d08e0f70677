// Stand-in for the maker's shared library (Percent), which is not served: the bool event, the
// game's id and the signed-in device's id (nobody signs in here, so there is none).
using UnityEngine.Events;

namespace Percent
{
    public class BoolEvent : UnityEvent<bool> { }

    public static class Config
    {
        public const int GAME_ID = 0;
    }

    public static class UUIDLoader
    {
        public static bool hasUUID() { return false; }
        public static string tryGetUUID() { return null; }
    }
}

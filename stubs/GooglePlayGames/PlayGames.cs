/*
 * Stand-in for the Google Play Games plugin (a sign-in service, not rebuilt): the types that the
 * game's GooglePlayGames files name, and PlayGamesPlatform.Activate, which prints. Sign-in itself
 * goes through the Social stand-in.
 */
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate() => Debug.Log("[PlayGames] Activate");
    }

    public interface TokenClient
    {
    }

    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        InternalError = -2,
    }

    public enum CommonStatusCodes
    {
        Success = 0,
        InternalError = 8,
    }

    public class PlayerStats
    {
    }

    public class PlayGamesClientConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal class NativeClient
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class Types
    {
    }

    internal static class CommonErrorStatus
    {
    }
}

/*
 * Event visibility is valued 1 for hidden and 2 for revealed, so 0 is unnamed.
 */
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}

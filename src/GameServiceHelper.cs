using System;

public static class GameServiceHelper
{
    public static IGameServiceHelper Create()
    {
        return null;
    }
}

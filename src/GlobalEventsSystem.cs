using System;

public static class GlobalEventsSystem
{
    public static event Action UnPause;

    public static void RaiseUnPause()
    {
        UnPause?.Invoke();
    }
}

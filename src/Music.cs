using System;

public static class Music
{
    public static void Play(MusicTrackKind track, bool restart) { throw new NotImplementedException(); }
}

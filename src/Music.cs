/// <summary>There is no audio device here: the playing track is only recorded.</summary>
public static class Music
{
    public static MusicTrackKind? playing;

    public static void Play(MusicTrackKind track, bool restart)
    {
        playing = track;
    }
}

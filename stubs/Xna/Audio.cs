// Stand-in for the XNA Framework 3.1 audio and media player: nothing is heard; each sound effect
// played and each song started or stopped is printed as a "sound:" or "music:" line.
namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        readonly string name;

        internal SoundEffect(string name) { this.name = name; }

        public bool Play() { return Play(1f, 0f, 0f); }

        public bool Play(float volume, float pitch, float pan)
        {
            StandIn.Print("sound", name);
            return true;
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Song
    {
        internal readonly string name;

        internal Song(string name) { this.name = name; }
    }

    public static class MediaPlayer
    {
        public static bool IsRepeating { get; set; }
        public static float Volume { get; set; }

        public static void Play(Song song) { StandIn.Print("music", song.name); }

        public static void Stop() { StandIn.Print("music", "stop"); }
    }
}

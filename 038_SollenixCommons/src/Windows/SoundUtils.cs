/*
 * Plays a WAV sound from an unmanaged memory stream through a SoundPlayer that is disposed after
 * Play.
 */
using System.IO;
using System.Media;

namespace Sollenix.Commons.Windows
{
    public class SoundUtils
    {
        public static void PlaySound(UnmanagedMemoryStream alarm)
        {
            using (var player = new SoundPlayer(alarm))
            {
                player.Play();
            }
        }
    }
}

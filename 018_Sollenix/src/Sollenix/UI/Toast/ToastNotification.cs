/*
 * Holds the data for one toast: title, text, type, duration, two optional actions and an optional
 * sound. The constructor gives each instance a new id from a shared static counter and sets a
 * default duration. ToString reports the id, title, text and type.
 */
using System;
using System.Media;
using System.Threading;

namespace Sollenix.UI.Toast
{
    public class ToastNotification
    {
        private static long _notificationId;

        private static readonly TimeSpan DefaultDuration = TimeSpan.FromSeconds(10);

        public ToastNotification()
        {
            // Interlocked keeps ids distinct when instances are created on several threads; the
            // first instance gets 1.
            NotificationId = Interlocked.Increment(ref _notificationId);

            // Ten seconds unless a caller sets another value.
            Duration = DefaultDuration;
        }

        public long NotificationId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public ToastNotificationType Type { get; set; }

        public TimeSpan Duration { get; set; }

        public ToastAction PrimaryAction { get; set; }

        public ToastAction SecondaryAction { get; set; }
        
        public SoundPlayer Audio { get; set; }

        public override string ToString()
        {
            return string.Format(
                "NotificationId: {0}, Title: {1}, Text: {2}, Type: {3}",
                NotificationId, Title, Text, Type);
        }
    }
}

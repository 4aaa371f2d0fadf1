/*
 * Loads the bundled arrow cursor image and rescales it to 32 pixels per side times the scaling of
 * the window's screen, with the hotspot at the top-left corner.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System;

namespace Schule_als_Staat.Core.UI
{
    public static class CursorService
    {
        public static Cursor GetCursor(Window window)
        {
            using var stream = AssetLoader.Open(
                new Uri("avares://Schule_als_Staat.Core.UI/Assets/Cursors/arrow.cur"));

            using var bitmap = new Bitmap(stream);

            var screen = window?.Screens?.ScreenFromVisual(window);
            double scale = screen?.Scaling ?? 1.0;

            // A null window or no matching screen gives scale 1.0, so 32 pixels; at 1.25 scaling,
            // 32 * 1.25 = 40 pixels.
            int size = (int)Math.Round(32 * scale);
            int hotspot = 0;

            var scaledBitmap = bitmap.CreateScaledBitmap(
                new PixelSize(size, size),
                BitmapInterpolationMode.HighQuality);

            return new Cursor(scaledBitmap, new PixelPoint(hotspot, hotspot));
        }
    }
}

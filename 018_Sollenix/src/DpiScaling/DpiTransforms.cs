/*
 * Reads the screen's logical DPI once, on first use of the type, and keeps two scale matrices: one
 * by dpi/96 and one by its reciprocal. Point methods apply a matrix, and the rect, size and
 * thickness methods turn their values into points and reuse them. Later DPI changes are not seen.
 */
using System.Windows;
using System.Windows.Media;

namespace DpiScaling
{
	internal static class DpiTransforms
	{
		private static Matrix _dpiScale;

		private static Matrix _inverseDpiScale;

		/// <summary>
		/// The device context is needed only for the two GetDeviceCaps reads, and the using block
		/// releases it.
		/// </summary>
		static DpiTransforms()
		{
			using (var context = GdiNative.DeviceContext.Create())
			{
				var dpiX = GdiInterop.NativeMethods.GetDeviceCaps(context, DeviceCapsEnums.DeviceCapIndex.LogPixelsX);

				var dpiY = GdiInterop.NativeMethods.GetDeviceCaps(context, DeviceCapsEnums.DeviceCapIndex.LogPixelsY);

				_inverseDpiScale = Matrix.Identity;
				// At 144 DPI this factor is 96/144, about 0.667, while _dpiScale below gets 1.5.
				_inverseDpiScale.Scale(96d / dpiX, 96d / dpiY);

				_dpiScale = Matrix.Identity;
				_dpiScale.Scale(dpiX / 96d, dpiY / 96d);
			}
		}

		public static Point DeviceToDipPoint(Point point)
		{
			return _dpiScale.Transform(point);
		}

		public static Point DipToDevicePoint(Point point)
		{
			return _inverseDpiScale.Transform(point);
		}

		public static Rect DeviceToDipRect(Rect rect)
		{
			var lt = DeviceToDipPoint(new Point(rect.Left, rect.Top));

			var rb = DeviceToDipPoint(new Point(rect.Right, rect.Bottom));

			// The rect is rebuilt from both scaled corners, so its width and height are scaled
			// too.
			return new Rect(lt, rb);
		}

		public static Rect DipToDeviceRect(Rect rect)
		{
			var lt = DipToDevicePoint(new Point(rect.Left, rect.Top));

			var rb = DipToDevicePoint(new Point(rect.Right, rect.Bottom));

			return new Rect(lt, rb);
		}

		public static Size DeviceToDipSize(Size size)
		{
			Point p;

			return new Size
			{
				Width = (p = DeviceToDipPoint(new Point(size.Width, size.Height))).X,
				Height = p.Y
			};
		}

		public static Size DipToDeviceSize(Size size)
		{
			var p = DipToDevicePoint(new Point(size.Width, size.Height));

			return new Size(p.X, p.Y);
		}

		public static Thickness DeviceToDipThickness(Thickness thickness)
		{
			var t = DeviceToDipPoint(new Point(thickness.Left, thickness.Top));

			var b = DeviceToDipPoint(new Point(thickness.Right, thickness.Bottom));

			// Left and right take the X scale, and top and bottom take the Y scale.
			return new Thickness(t.X, t.Y, b.X, b.Y);
		}
	}
}

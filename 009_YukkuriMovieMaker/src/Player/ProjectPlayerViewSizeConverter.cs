/*
 * Converts the canvas size and the video size into a display size that fits the video inside the
 * canvas at its own aspect ratio. The converter parameter picks whether the width, the height or
 * the scale factor is returned. Design mode and near-zero canvases yield 0.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.Player
{
    class ProjectPlayerViewSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue is true)
            {
                // デザインモードでは縮小表示しないようにする
                // キャンバスサイズが大きすぎると再生中のResizeで例外が発生する
                return 0.0;
            }

            // Bindings must supply the canvas width and height as double, then the video width and
            // height as int, in that order.
            var canvasWidth = (double)values[0];
            var canvasHeight = (double)values[1];
            var videoWidth = (int)values[2];
            var videoHeight = (int)values[3];

            var whichSide = (string)parameter;

            if (canvasWidth < 0.01 || canvasHeight < 0.01)
            {
                // 数が小さすぎる場合はResizeで画面いっぱいの値になって重くなるので、0で返す
                return 0.0;
            }

            var xRatio = videoWidth / canvasWidth;
            var yRatio = videoHeight / canvasHeight;
            // The larger ratio picks the tighter side: video 1920x1080 in a 960x720 canvas gives
            // ratios 2 and 1.5, so ratio 2, width 960, height 540, scale 0.5.
            var ratio = Math.Max(xRatio, yRatio);

            return whichSide switch
            {
                "width" => videoWidth / ratio,
                "height" => videoHeight / ratio,
                _ => 1.0 / ratio,
            };
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

using System;

namespace OMVISUALLib
{
    /// <summary>
    /// The SerVisual control as its host sees it: the settings it keeps as properties, the
    /// ISerVisual calls the host makes, and its events. The signatures are those of ISerVisual, so
    /// SerVisualClass serves both with one member each.
    /// </summary>
    public interface SerVisual : ISerVisualEvents_Event
    {
        LightingOptions Shading { get; set; }

        /// <summary>
        /// ViewOptions and ViewOptionsDef flags combined.
        /// </summary>
        int ViewOptions { get; set; }

        CursorOptions CursorType { get; set; }

        bool UseAutomaticCursorColor { get; set; }

        /// <summary>
        /// An OLE_COLOR (0x00BBGGRR); used when UseAutomaticCursorColor is false.
        /// </summary>
        uint CustomCursorColor { get; set; }

        CallBackEventIDs EnabledCallbackEvents { get; set; }

        ColorSchemes ColorScheme { get; set; }

        float AxesFontFactor { get; set; }

        float ScatterPointScale { get; set; }

        float GraphOpacity { get; set; }

        /// <summary>
        /// GraphStyles flags combined.
        /// </summary>
        int GraphStyle { get; set; }

        void SetAxesLabels(string pXLabel, string pYLabel, string pZLabel);

        void SetAutoScaling(AutoscalingOptions ratioID, double FirstVsSecond_Ratio);

        void GetXAxisRange(out double pX0, out double pXEnd);

        void GetYAxisRange(out double pY0, out double pYEnd);

        void GetZAxisRange(out double pZ0, out double pZEnd);

        void ResetView(ResetViewParams newView);

        void RemoveDataset(int datasetID);

        void RemoveAllDatasets(bool bInitialize);

        void CopyToClipboard(DisplayCopyTypes imageType);

        void SetClippingRange(CoordinateAxes axisID, double FromVal, double ToVal);

        void RemoveClippingRanges(bool removeXRange, bool removeYRange, bool removeZRange);

        void SetCustomARGBPalette(Array argbPalette);

        void SetLegendWithLabels(string pTitle, string pTabSeparatedLabels, LabelPositions legendPosition);

        void ConvertWorldXYZToDisplayXY(double Xworld, double Yworld, double Zworld, out float pXpixel, out float pYpixel);

        int Add3DScatteredXYZGlyphicPoints(Array Point_XYZs, PointGlyphs PointGlyph, int PointArgbColor);
    }
}

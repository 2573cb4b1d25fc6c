using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vis3DNavigation
{
    /// <summary>
    /// Graph-rendering board.
    /// </summary>
    public class GraphBoard
    {
        /// <summary>
        /// Default values of parameters.
        /// </summary>
        public struct Default
        {
            /// <summary>Whether title should be shown.</summary>
            static public bool ShowTitle = true;
            /// <summary>Default font.</summary>
            static public string FontFamily = "Tahoma";
            /// <summary>Default font-size.</summary>
            static public float FontSize = 22.0F;
            /// <summary>Default font-color.</summary>
            static public Color FontColor = Color.Black;
            /// <summary>Default font-style "bold".</summary>
            static public bool FontBold = true;
            /// <summary>Default font-style "italic".</summary>
            static public bool FontItalic = false;
            /// <summary>Default font-style "underline".</summary>
            static public bool FontUnderline = false;
            /// <summary>Whether board should be framed.</summary>
            static public bool IsFramed = true;
            /// <summary>Default color of frame-line.</summary>
            static public Color FrameColor = Color.Black;
            /// <summary>Default color of the background.</summary>
            static public Color BackColor = Color.White;
            /// <summary>Default line-width of frame-line.</summary>
            static public float FramePenWidth = 1.0F;
            /// <summary>Default gap between board and axes.</summary>
            static public float Gap = 16.0F;
            /// <summary>Default base distance.</summary>
            static public double BaseDimension = 8;
        }

        /// <summary>
        /// Position of the origin (zero-position) which axes cross each-other.
        /// </summary>
        public enum OriginPosition
        {
            /// <summary>Origin is left-bottom.</summary>
            BottomLeft = 0,
            /// <summary>Origin is left-top.</summary>
            TopLeft = 1,
            /// <summary>Origin is right-bottom.</summary>
            BottomRight = 2,
            /// <summary>Origin is right-top.</summary>
            TopRight = 3,
        }

        /// <summary>
        /// Whether coordinates should be converted to real world values.
        /// </summary>
        public enum CoordType
        {
            /// <summary>Coordinates should be normalized to [0,1].</summary>
            AxisFraction,
            /// <summary>Coordinates should be normalized with gaps.</summary>
            AreaFraction,
            /// <summary>Coordinates of primary axes should be converted to real world values.</summary>
            AxisXYScale,
            /// <summary>Coordinates of primary & secondary axes should be converted to real world values.</summary>
            AxisXY2Scale
        }

        private Axis _xAxis = null;
        private Axis _yAxis = null;
        private List<GraphPointSet> _pointSets = null;
        private string _title = "";
        private bool _isShowTitle;
        private FontPlus _fontSpec;
        private bool _isBoardFramed;
        private Color _boardFrameColor;
        private float _boardFramePenWidth;
        private Color _boardBackColor;
        private float _boardGap;
        private double _baseDimension;
        /// <summary>
        /// These fields are public and writable, so code outside this class can bypass the property
        /// setters.
        /// </summary>
        public RectangleF _boardRect;
        public RectangleF _axisRect;
        private OriginPosition _originPos;

        /// <summary>Whether the data (set of point) has been modified since last reset.</summary>
        private bool _isDataModified;

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="originPos">Position of origin, which axes cross each-other.</param>
        /// <param name="boardRect">Rectangle area of this board.</param>
        /// <param name="boardTitle">Title of the board.</param>
        /// <param name="xTitle">Title of x-axis.</param>
        /// <param name="yTitle">Label of y-axis.</param>
        public GraphBoard(OriginPosition originPos, RectangleF boardRect, string boardTitle, string xTitle, string yTitle)
        {
            _boardRect = boardRect;
            _isShowTitle = Default.ShowTitle;
            _fontSpec = new FontPlus(Default.FontFamily, Default.FontSize,
                  Default.FontColor, Default.FontBold, Default.FontItalic, Default.FontUnderline);
            _isBoardFramed = Default.IsFramed;
            _boardFrameColor = Default.FrameColor;
            _boardFramePenWidth = Default.FramePenWidth;
            _boardBackColor = Default.BackColor;
            _baseDimension = Default.BaseDimension;
            _boardGap = Default.Gap;
            // Reset also sets the axes, point sets and modified flag, so the constructor needs no
            // separate setup for them.
            Reset(originPos, boardTitle, xTitle, yTitle);
        }

        /// <summary>
        /// Resets data of this board.
        /// </summary>
        /// <param name="originPos">Position of origin, which axes cross each-other.</param>
        /// <param name="boardTitle">Title of the board.</param>
        /// <param name="xTitle">Title of x-axis.</param>
        /// <param name="yTitle">Label of y-axis.</param>
        public void Reset(OriginPosition originPos, string boardTitle, string xTitle, string yTitle)
        {
            // Each origin corner picks an axis pair whose direction matches it; any value other
            // than the three listed falls back to BottomLeft.
            if (originPos == OriginPosition.TopLeft)
            {
                _xAxis = new XTopLRAxis(xTitle);
                _yAxis = new YLefTBAxis(yTitle);
            }
            else if (originPos == OriginPosition.TopRight)
            {
                _xAxis = new XTopRLAxis(xTitle);
                _yAxis = new YRigTBAxis(yTitle);
            }
            else if (originPos == OriginPosition.BottomRight)
            {
                _xAxis = new XBotRLAxis(xTitle);
                _yAxis = new YRigBTAxis(yTitle);
            }
            else
            {
                _xAxis = new XAxis(xTitle);
                _yAxis = new YAxis(yTitle);
            }
            _originPos = originPos;
            _title = boardTitle;
            // A new list is made, so existing point sets are dropped, not shared with the old
            // state.
            _pointSets = new List<GraphPointSet>();
            _isDataModified = true;
        }

        #region Propertys

        /// <summary>
        /// Returns reference to board rectangle of this graph drawing area.
        /// </summary>
        public RectangleF BoardRect
        {
            get { return _boardRect; }
            set { _boardRect = value; }
        }

        /// <summary>
        /// Returns reference to axisrectangle of this graph drawing area.
        /// </summary>
        public RectangleF AxisRect
        {
            get { return _axisRect; }
        }

        /// <summary>
        /// Returns reference to x-axis.
        /// </summary>
        public Axis XAxis
        {
            get { return _xAxis; }
        }

        /// <summary>
        /// Returns reference to y-axis.
        /// </summary>
        public Axis YAxis
        {
            get { return _yAxis; }
        }

        /// <summary>
        /// Returns/sets whether to show title.
        /// </summary>
        public bool IsShowTitle
        {
            get { return _isShowTitle; }
            set { _isShowTitle = value; }
        }

        /// <summary>
        /// Returns reference to font spec.
        /// </summary>
        public FontPlus FontPlus
        {
            get { return _fontSpec; }
        }

        /// <summary>
        /// Returns/sets title of this board.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Returns/sets whether this graph area has a frame.
        /// </summary>
        public bool IsBoardFramed
        {
            get { return _isBoardFramed; }
            set { _isBoardFramed = value; }
        }

        /// <summary>
        /// Returns/sets frame color.
        /// </summary>
        public Color BoardFrameColor
        {
            get { return _boardFrameColor; }
            set { _boardFrameColor = value; }
        }

        /// <summary>
        /// Returns/sets background color.
        /// </summary>
        public Color BoardBackColor
        {
            get { return _boardBackColor; }
            set { _boardBackColor = value; }
        }

        /// <summary>
        /// Returns/sets width of frame-line.
        /// </summary>
        public float BoardFramePenWidth
        {
            get { return _boardFramePenWidth; }
            set { _boardFramePenWidth = value; }
        }

        /// <summary>
        /// Returns/sets gap between board and axes.
        /// </summary>
        public float BoardGap
        {
            get { return _boardGap; }
            set { _boardGap = value; }
        }

        /// <summary>
        /// Returns/sets base-distance.
        /// </summary>
        public double BaseDimension
        {
            get { return _baseDimension; }
            set { _baseDimension = value; }
        }

        /// <summary>
        /// Returns scaled gap.
        /// </summary>
        /// <param name="scaleFactor">Ratio between base distance of board and resized one.</param>
        /// <returns>Returns the gap multiplied by the scale-factor.</returns>
        public float ScaledGap(double scaleFactor)
        {
            return (float)(_boardGap * scaleFactor);
        }
        #endregion

        /// <summary>
        /// Gets range of values among all data on this graph.
        /// </summary>
        private void GetDataRange(
            out double xMinVal, out double xMaxVal, 
            out double yMinVal, out double yMaxVal)
        {
            // The float limits act as "nothing seen" markers, even though the outputs are doubles.
            float Min = float.MaxValue;
            float xVal1, xVal2, yVal1, yVal2;
            xVal1 = yVal1 = Min; xMinVal = yMinVal = Min;
            float Max = float.MinValue;
            xVal2 = yVal2 = Max; xMaxVal = yMaxVal = Max;
            foreach (GraphPointSet pointSet in _pointSets)
            {
                pointSet.GetRange(out xVal1, out xVal2, out yVal1, out yVal2);
                if (yVal1 < yMinVal) yMinVal = yVal1;
                if (yVal2 > yMaxVal) yMaxVal = yVal2;
                if (xVal1 < xMinVal) xMinVal = xVal1;
                if (xVal2 > xMaxVal) xMaxVal = xVal2;
            }
            // With no point sets, or only empty ones, the range falls back to [0,1] so PickScale
            // always gets a non-empty span.
            if (xMinVal >= float.MaxValue || xMaxVal <= float.MinValue)
            {
                xMinVal = 0;
                xMaxVal = 1;
            }
            if (yMinVal >= float.MaxValue || yMaxVal <= float.MinValue)
            {
                yMinVal = 0;
                yMaxVal = 1;
            }
        }
        
        /// <summary>
        /// Prepares axis-ranges..
        /// </summary>
        public void AxisChange()
        {
            double xVal1, xVal2, yVal1, yVal2;
            GetDataRange(out xVal1, out xVal2, out yVal1, out yVal2);

            // Axis scales are chosen only here; Draw does not recompute them when data changes.
            _xAxis.PickScale(xVal1, xVal2);
            _yAxis.PickScale(yVal1, yVal2);
        }

        /// <summary>
        /// Draws this graph with specified context.
        /// </summary>
        /// <param name="g">Graphics-context for rendering.</param>
        public void Draw(Graphics g)
        {
            double scaleFactor = CalcScaleFactor(g);
            CalcAxisRect(g, scaleFactor);
            DrawBoardFrame(g);
            // Axes and data are skipped unless both scales are strictly increasing, for example
            // when AxisChange was never called.
            if ((_xAxis.Min < _xAxis.Max) && (_yAxis.Min < _yAxis.Max))
            {
                g.SetClip(_boardRect);
                DrawTitle(g, scaleFactor);
                _xAxis.Draw(g, this, scaleFactor);
                _yAxis.Draw(g, this, scaleFactor);
                // Point sets are clipped to the axis area so markers never cover the axes or the
                // title.
                g.SetClip(_axisRect);
                foreach (GraphPointSet ptSet in _pointSets)
                {
                    ptSet.Draw(g, this, scaleFactor);
                }
                g.SetClip(_boardRect);
                g.ResetClip();
            }
        }

        /// <summary>
        /// Calculates area, in which axes and data should appears.
        /// </summary>
        /// <param name="g">Graphics context for calculating.</param>
        /// <param name="scaleFactor">Ratio between base distance of graph board and resized one.</param>
        public void CalcAxisRect(Graphics g, double scaleFactor)
        {
            //------------------------------------------------------
            // Calculate the space in devices.
            //------------------------------------------------------
            float gap = this.ScaledGap(scaleFactor);
            // Text height.
            float textHeight = this.FontPlus.GetHeight(scaleFactor);

            // Calculate the axis rect based
            // on the board size and its gap.
            _axisRect = _boardRect;

            // The change of X axis height is 
            // measured and is removed from the 
            // axis rect height.
            float xAxisHeight = _xAxis.CalcSpace(g, this, scaleFactor);
            // For top origins the x-axis sits above the data, so its space is taken from the top
            // instead of the bottom.
            if (_originPos == OriginPosition.TopLeft ||
                _originPos == OriginPosition.TopRight)
                _axisRect.Y += xAxisHeight;
            _axisRect.Height -= xAxisHeight;

            // The change of Y axis width is
            // measured and is removed from the
            // axis rect width.
            float yAxisWidth = _yAxis.CalcSpace(g, this, scaleFactor);
            // The y-axis space is taken from the left only for left origins; for right origins
            // only the width shrinks.
            if (_originPos == OriginPosition.TopLeft ||
                _originPos == OriginPosition.BottomLeft)
                _axisRect.X += yAxisWidth;
            _axisRect.Width -= yAxisWidth;

            // Reduce by half the "X scale gap" because the last X label could be too near to the frame line.
            float gapDiv2 = gap / 2;
            // With gap 16 and scale 1, the left edge moves in by 8 here, and by another 8 on the
            // right below, 16 in total.
            _axisRect.X += gapDiv2;
            _axisRect.Width -= gapDiv2;

            // Reduce the height by a gap size.
            _axisRect.Y += gap;
            _axisRect.Height -= gap;

            if (_isShowTitle)
            {
                // Reserve space for the title.
                SizeF size = this.FontPlus.MeasureString(g, _title, scaleFactor);
                // The title takes its measured height plus half a text line; for example a 20 px
                // title and 20 px text height remove 30 px.
                _axisRect.Y += size.Height + textHeight / 2;
                _axisRect.Height -= size.Height + textHeight / 2;
            }

            // Reduce the height and width as a half of a gap size.
            _axisRect.Height -= gapDiv2;
            _axisRect.Width -= gapDiv2;
        }

        /// <summary>
        /// Draws graph title.
        /// </summary>
        /// <param name="g">Graphics context for calculating.</param>
        /// <param name="scaleFactor">Ratio between base distance of graph board and resized one.</param>
        public void DrawTitle(Graphics g, double scaleFactor)
        {
            if (_isShowTitle)
            {
                FontPlus.Draw(g, _title,
                    (_boardRect.Left + _boardRect.Right) / 2,
                    _boardRect.Top + this.ScaledGap(scaleFactor),
                    FontPlus.FontAlignH.Center, FontPlus.FontAlignV.Top,
                    scaleFactor);
            }
        }

        /// <summary>
        /// Draws a frame and a background.
        /// </summary>
        /// <param name="g">Graphics context for calculating.</param>
        public void DrawBoardFrame(Graphics g)
        {
            // Create a brush object.
            SolidBrush brush = new SolidBrush(_boardBackColor);
            g.FillRectangle(brush, _boardRect);
            RectangleF frameRect = _boardRect;
            // Width and height are reduced by one so the right and bottom frame lines stay inside
            // the board.
            frameRect.Width -= 1.0F;
            frameRect.Height -= 1.0F;
            if (_isBoardFramed)
            {
                // Create Pen object.
                Pen pen = new Pen(_boardFrameColor, _boardFramePenWidth);
                g.DrawRectangle(pen, Rectangle.Round(frameRect));
            }
        }

        /// <summary>
        /// Calculates a scale-factor.
        /// </summary>
        /// <param name="g">Graphics-context for drawing.</param>
        /// <returns>Returns scale-factor.</returns>
        protected double CalcScaleFactor(Graphics g)
        {
            double scaleFactor;
            double width = (double)_boardRect.Width / (double)g.DpiX;
            double height = (double)_boardRect.Height / (double)g.DpiY;
            // Boards wider than twice their height are scaled by height: 12x3 inches gives width
            // 6, so with BaseDimension 8 the factor is 0.75.
            double ratio = width / height;
            if (ratio > 2) width = height * 2;
            scaleFactor = (double)width / _baseDimension;
            // Scaling factor can not be shrinked under 0.1.
            if (scaleFactor < 0.1) scaleFactor = 0.1;
            return scaleFactor;
        }

        /// <summary>
        /// Adds set of points to the graph.
        /// </summary>
        /// <param name="pts">Array of points.</param>
        /// <param name="color">Color of the points.</param>
        /// <param name="symbolType">Type of graph point-symbol.</param>
        public void AddPointSet(PointF[] pts, Color color, ChartPoint.Types symbolType)
        {
            GraphPointSet pointSet = new GraphPointSet(pts);
            pointSet.ChartPoint.Color = color;
            pointSet.ChartPoint.Type = symbolType;
            _pointSets.Add(pointSet);
            _isDataModified = true;
        }

        /// <summary>
        /// Adds set of points to the graph.
        /// </summary>
        /// <param name="xVals">Array of double/float values for x-coordinates.</param>
        /// <param name="yVals">Array of double/float values for y-coordinates.</param>
        /// <param name="color">Color of the points.</param>
        /// <param name="symbolType">Type of graph point-symbol.</param>
        public void AddPointSet(float[] xVals, float[] yVals, Color color, ChartPoint.Types symbolType)
        {
            GraphPointSet pointSet = new GraphPointSet(xVals, yVals);
            pointSet.ChartPoint.Color = color;
            pointSet.ChartPoint.Type = symbolType;
            _pointSets.Add(pointSet);
            _isDataModified = true;
        }

        /// <summary>
        /// Transforms a take-coordinates to another.
        /// </summary>
        /// <param name="ptF">To-be-transformed coordinates.</param>
        /// <param name="coord">Type of coordinates to be transformed to.</param>
        /// <returns>Returns transformed vector.</returns>
        public PointF GeneralTransform(PointF ptF, CoordType coord)
        {
            PointF ret = new PointF();
            switch (coord)
            {
                case CoordType.AxisFraction:
                    ret.X = _axisRect.Left + ptF.X * _axisRect.Width;
                    ret.Y = _axisRect.Top + ptF.Y * _axisRect.Height;
                    break;
                case CoordType.AreaFraction:
                // Any type not handled, including AxisXY2Scale, is mapped like AreaFraction,
                // relative to the whole board.
                default:
                    ret.X = _boardRect.Left + ptF.X * _boardRect.Width;
                    ret.Y = _boardRect.Top + ptF.Y * _boardRect.Height;
                    break;
                case CoordType.AxisXYScale:
                    ret.X = _xAxis.Transform(ptF.X);
                    ret.Y = _yAxis.Transform(ptF.Y);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Changes size of this graph.
        /// </summary>
        /// <param name="newSize">Size of resized area.</param>
        public void ChangeSize(Size newSize)
        {
            _boardRect = new RectangleF(0.0F, 0.0F, newSize.Width, newSize.Height);
        }

        /// <summary>
        /// Colars this board.
        /// </summary>
        public void Clean()
        {
            // Cleaning also resets the origin to BottomLeft and clears all titles.
            Reset(GraphBoard.OriginPosition.BottomLeft, "", "", "");
        }

        /// <summary>
        /// Resets flag of data-modified.
        /// </summary>
        /// <returns>Returns whether data has been changed.</returns>
        public bool CheckResetDataModified()
        {
            // Read-and-clear: a second call returns false until data is changed again.
            bool ret = _isDataModified;
            _isDataModified = false;
            return ret;
        }
    }
}

/*
 * Draws one matrix cell as a filled rectangle, in ColorOn or ColorOff according to its bool State,
 * and flips State on each left click. State is a dependency property that affects rendering, so
 * any change redraws the cell. On mouse enter the cell asks its owner for row and column shifts to
 * build a tooltip with real coordinates. It then reports its own view-relative position through
 * the enter event, and signals leaving through the leave event.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Components {
    //Переключатель - ячейка матрицы. Знает свою строку и колонку в видимой части матрицы (с 1),
    //рисует себя цветом включённого или выключенного состояния и сам переключается по клику.
    //Матрица узнаёт о клике только через изменение SwitchStateDP.
    public class MSwitch : FrameworkElement
    {
        public delegate void MouseEnterClickableAreaHandler(int row, int column);
        public event MouseEnterClickableAreaHandler MouseEnterClickableAreaEvent;
        public delegate void MouseLeaveClickableAreaHandler();
        public event MouseLeaveClickableAreaHandler MouseLeaveClickableAreaEvent;
        //матрица отдаёт сдвиг видимой области (со смещениями нумерации), чтобы показать настоящие координаты
        public delegate void ActualViewStatusRequestHandler(out int rowShift, out int columnShift);
        public event ActualViewStatusRequestHandler ActualViewStatusRequest;

        private Color colorOn;
        private Color colorOff;

        /// <summary>
        /// The position is fixed for the life of the cell, because both setters are private.
        /// </summary>
        public MSwitch(int rowInMatrix, int columnInMatrix) {
            RowInMatrix = rowInMatrix;
            ColumnInMatrix = columnInMatrix;
        }

        public int RowInMatrix { get; private set; }

        public int ColumnInMatrix { get; private set; }

        #region State

        /// <summary>
        /// Registered under the name "State". AffectsRender makes a change from a click or from
        /// code call OnRender again.
        /// </summary>
        public static DependencyProperty SwitchStateDP =
            DependencyProperty.Register("State", typeof(bool),
            typeof(MSwitch), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool State {
            get { return (bool)GetValue(SwitchStateDP); }
            set { SetValue(SwitchStateDP, value); }
        }
        #endregion

        public Color ColorOn {
            get { return colorOn; }
            // The colors are plain fields, not dependency properties, so each setter must
            // invalidate the cell itself to repaint it.
            set { colorOn = value; InvalidateVisual(); }
        }

        public Color ColorOff {
            get { return colorOff; }
            set { colorOff = value; InvalidateVisual(); }
        }

        //кликабельная область - нарисованный прямоугольник, на 1 px меньше ячейки с каждой стороны
        protected override void OnRender(DrawingContext drawingContext) {
            Rect area = new Rect(RenderSize);
            // Cells 2 px or smaller on a side are filled whole, because shrinking them would leave
            // nothing to draw.
            if (area.Width > 2 && area.Height > 2)
                area.Inflate(-1, -1);
            drawingContext.DrawRectangle(new SolidColorBrush(State ? ColorOn : ColorOff), null, area);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonDown(e);
            State = !State;
        }

        protected override void OnMouseEnter(MouseEventArgs e) {
            base.OnMouseEnter(e);
            if (ActualViewStatusRequest != null) {
                int rowShift, columnShift;
                ActualViewStatusRequest(out rowShift, out columnShift);
                // Example: RowInMatrix 3 with rowShift 10 shows "Row: 13". With no handler, the
                // tooltip keeps its previous text.
                ToolTip = "Row: " + (RowInMatrix + rowShift) + ", column: " + (ColumnInMatrix + columnShift);
            }
            // This event passes the unshifted, view-relative numbers, unlike the tooltip.
            if (MouseEnterClickableAreaEvent != null)
                MouseEnterClickableAreaEvent(RowInMatrix, ColumnInMatrix);
        }

        protected override void OnMouseLeave(MouseEventArgs e) {
            base.OnMouseLeave(e);
            if (MouseLeaveClickableAreaEvent != null)
                MouseLeaveClickableAreaEvent();
        }
    }
}

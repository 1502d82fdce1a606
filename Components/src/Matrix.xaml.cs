/*
 * Provides a WPF control that shows a Rows × Columns grid of MSwitch toggles. It can add tick
 * rulers and numbered labels on any side, shows scroll bars when cells would fall below
 * MinSwitchSize, and draws a crosshair that follows the pointer. CreateMatrix lays out the Grid
 * named matrix and builds switches only for the visible window; the complete state lives in
 * switchStates, and the scroll handlers copy the current window into the reused switches and move
 * the matching labels and ticks. A state change on a switch returns through
 * RaiseDisplayedSwitch_Clicked into switchStates and out through DisplayedSwitchClicked, unless a
 * code-driven update has set doNotRaise_DisplayedSwitch_Clicked_Event. Dependency property
 * callbacks either resize the ruler and label bands, relabel, or rebuild, and rebuilds from Rows
 * and Columns wait until UserControl_Loaded opens reCreatingMatrixPermitted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Windows.Markup;
using System.IO;

namespace Components {
    //Инкапсулировает матрицу переключателей.
    //Доступны команды на создание матрицы, получения и установки её значений.
    //Доступно событие на клик по переключателюю.
    //Доступио указание числа строк и килнок и последующий вызов функции создания.
    //Доступно добавление в лейблы кастомных строк.
    //Доступны много различных настроек отображения как через конструктор, так и из кода.
    //Размер матрицы можно задавать в конструкторе или через методы создания.
    //Основа матрицы - Grid, которая хранит собственно переключатели и линейки с метками.
    //Кастомный label - обычный UserControl.
    //Переключатели автоматически добавляются со своим цветом и размером. 
    //В любом случае перерисовывается только видимая часть switch'ей.
    public partial class Matrix : UserControl
    {
        /// <summary>
        /// Fixed thickness of each tick ruler: the height of the top and bottom tick rows and the
        /// width of the left and right tick columns. HorMarksHeight and VerMarksWidth count it once
        /// per shown side, and Matrix_MouseMove shortens every crosshair arm by the same amount.
        /// </summary>
        private const double tickSpace = 30;

        //перменнные и параметры
        private enum TickType { MinorTop, MinorBottom, MinorLeft, MinorRight, MajorTop, MajorBottom, MajorLeft, MajorRight};
        /// <summary>
        /// Selects which side CreateLabel builds for: Top and Bottom labels belong to columns, Left
        /// and Right labels to rows.
        /// </summary>
        private enum LabelLocation {Top, Bottom, Left, Right};
        /// <summary>
        /// Gate for the Rows and Columns callbacks. It stays false until UserControl_Loaded, so
        /// values set from XAML during construction do not each trigger CreateMatrix, and the
        /// two-size CreateMatrix overloads close it while they set both sizes.
        /// </summary>
        private bool reCreatingMatrixPermitted = false;
        /// <summary>
        /// Indexed [row, column], 0-based, inside the visible window, so its size is
        /// displayedRowsCount × displayedColumnsCount. The same switch objects are reused while
        /// scrolling; only their State is rewritten.
        /// </summary>
        private MSwitch[,] displayedSwitches;   //матрица видимых переключателей
        private int displayedRowsCount;     //динамически задаётся сколько видно строк
        private int displayedColumnsCount;  //динамически задаётся сколько видно столбцов
        private bool displayHorizontalScrollBar;    //показывать ли горизонтальный скролл
        private bool displayVerticalScrollBar;      //показывать ли вертикальный скролл
        /// <summary>
        /// Full state of every cell, 0-based [row, column]. Cells scrolled out of view exist only
        /// here, and every CreateMatrix call replaces it with a new all-false array.
        /// </summary>
        private bool[,] switchStates;
        /// <summary>
        /// Set true around code-driven State changes (SetOneSwitch, SetSwitches and both scroll
        /// handlers) so that RaiseDisplayedSwitch_Clicked neither writes back into switchStates nor
        /// raises DisplayedSwitchClicked; only changes made while it is false count as clicks.
        /// </summary>
        private bool doNotRaise_DisplayedSwitch_Clicked_Event = false; //блокеры события сдвига
        /// <summary>
        /// Receives the 1-based row and column in the whole matrix with RowOffset and ColumnOffset
        /// added, and the new state of the switch.
        /// </summary>
        public delegate void DisplayedSwitchClickedHendler(int rowWithRowOffset, int columnWithColumnOffset, bool action);
        public event DisplayedSwitchClickedHendler DisplayedSwitchClicked;    //доступ в мир
        /// <summary>
        /// One rectangle per visible column (top, bottom) or visible row (left, right), kept so the
        /// scroll handlers can resize each between major and minor as the window moves instead of
        /// rebuilding them.
        /// </summary>
        private Rectangle[] topTicks;   //штучки на линейках
        private Rectangle[] bottomTicks;
        private Rectangle[] leftTicks;
        private Rectangle[] rightTicks;
        /// <summary>
        /// Exposed through HorLabels and VerLabels; putting a UserControl at an index replaces the
        /// label of that column or row on both sides. UpdateLabelsByDefault replaces these
        /// instances with new collections.
        /// </summary>
        private ObservableCollection<UserControl> horLabels = new ObservableCollection<UserControl>();    //кастомные вставки в ячейки меток линеек
        private ObservableCollection<UserControl> verLabels = new ObservableCollection<UserControl>();
        /// <summary>
        /// One entry per column (top, bottom) or per row (left, right) of the whole matrix, indexed
        /// by the absolute 0-based index; only the visible slice is a child of the grid at any
        /// time.
        /// </summary>
        private List<UserControl> topLabels = new List<UserControl>();  //наборы автоматических координат
        private List<UserControl> bottomLabels = new List<UserControl>();
        private List<UserControl> leftLabels = new List<UserControl>();
        private List<UserControl> rightLabels = new List<UserControl>();
        /// <summary>
        /// Scratch field that CreateLabel fills inside its switch and then places; it holds only
        /// the label built last.
        /// </summary>
        private UserControl labelUC;
        /// <summary>
        /// Width is FontSize × LabelMaxCharactersCount and height FontSize × 1.4, so FontSize 12
        /// with 5 characters gives 60 by 16.8. They size the label columns and rows and feed
        /// HorMarksHeight and VerMarksWidth.
        /// </summary>
        public double LabelWidth;       //легковесты, чтобы по расчёт каждый раз не дёргать
        public double LabelHeight;
        //бары, чтобы настроить вручную
        private ScrollBar horizontalScrollBar;
        /// <summary>
        /// Built in code and kept in fields because CreateMatrix clears the grid's children on
        /// every build and re-adds these same instances at new cells, so their Scroll and
        /// MouseWheel handlers are attached only once.
        /// </summary>
        private ScrollBar verticalScrollBar;
        //---------------------------------

        //котсруктор вскрывает свойства отображения и создаёт задним числом scroll'ы
        public Matrix() {
            InitializeComponent();

            // Computed from the values in effect during construction; On_FontSize_Changed and the
            // LabelMaxCharactersCount callback keep them current afterwards.
            LabelWidth = FontSize * LabelMaxCharactersCount;
            LabelHeight = FontSize * 1.4;

            horizontalScrollBar = new ScrollBar { Orientation = Orientation.Horizontal };
            horizontalScrollBar.Scroll += horizontalScrollBar_Scroll;
            horizontalScrollBar.MouseWheel += horizontalScrollBar_MouseWheel;
            verticalScrollBar = new ScrollBar() { Orientation = Orientation.Vertical };
            verticalScrollBar.Scroll += verticalScrollBar_Scroll;
            verticalScrollBar.MouseWheel += verticalScrollBar_MouseWheel;
        }

        //После загрузки грида включаются обработчики обновления параметров отображения
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // IsEnabled and FontSize have no callback of their own in this class, so descriptors
            // observe them; these handlers are attached on load and not removed anywhere in this
            // class.
            DependencyPropertyDescriptor.FromProperty(UIElement.IsEnabledProperty, typeof(Matrix)).AddValueChanged(this, On_IsEnabled_Changed);
            DependencyPropertyDescriptor.FromProperty(Control.FontSizeProperty, typeof(Matrix)).AddValueChanged(this, On_FontSize_Changed);
            // These attach to the initial label collections; every UpdateLabelsByDefault call
            // attaches the same handlers to the new collections it creates.
            horLabels.CollectionChanged += HorLabelCollectionChanged;
            verLabels.CollectionChanged += VerLabelCollectionChanged;
            // From here on, a change of Rows or Columns rebuilds the matrix at the control's
            // current ActualWidth and ActualHeight.
            reCreatingMatrixPermitted = true;
        }

        //Создание матрицы - его можно вызвать из кода и если reCreatingMatrixPermitted = true
        public bool CreateMatrix(int rows, int columns, double newWidth, double newHeight) {
            // Setting Rows and then Columns would otherwise build twice, the first time with the
            // new row count and the old column count; with the gate closed only the final call
            // builds. The gate is left open afterwards, even if this runs before Loaded.
            reCreatingMatrixPermitted = false;
            Rows = rows;
            Columns = columns;
            reCreatingMatrixPermitted = true;
            return CreateMatrix(newWidth, newHeight);
        }
        /// <summary>
        /// Uses the control's current rendered size, which is 0 before the first layout pass; the
        /// build then finds no room and returns false.
        /// </summary>
        public bool CreateMatrix(int rows, int columns) {
            reCreatingMatrixPermitted = false;
            Rows = rows;
            Columns = columns;
            reCreatingMatrixPermitted = true;
            return CreateMatrix(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Used by property callbacks; rebuilds at the current rendered size.
        /// </summary>
        private bool CreateMatrix() {
            return CreateMatrix(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Returns true after a rebuild, or false when Rows or Columns is 0 or nothing is left
        /// after the rulers. For R visible rows the grid rows are: 0 top labels, 1 top ticks,
        /// 2..R+1 switches, R+2 horizontal scroll bar, R+3 bottom ticks, R+4 bottom labels; columns
        /// mirror this from left to right. The Update*GridDefinitions methods and CreateLabel
        /// address cells by these fixed positions.
        /// </summary>
        private bool CreateMatrix(double matrixWidth, double matrixHeight) {
            int x;
            int y;

            //всё ОЧЕНЬ замороченно обновляется чтобы не тормозить. Начинаем с очистки
            if (Rows == 0 || Columns == 0)
                return false;
            
            // If the size check below fails, the method returns with the grid still hidden and its
            // children already cleared.
            matrix.Visibility = Visibility.Hidden;   //Отключаем отображение матрицы
            // States set before are not carried over, so callers must set them again after any
            // rebuild, including those caused by Rows, Columns, MinSwitchSize or MaxSwitchSize.
            switchStates = new bool[Rows, Columns];     //Переинициализируем под размер матрицы

            // The old switches are let go: the property descriptor would otherwise keep each one,
            // and this matrix through its handler, for the life of the program.
            if (displayedSwitches != null)
                foreach (MSwitch sw in displayedSwitches)
                    DependencyPropertyDescriptor.FromProperty(MSwitch.SwitchStateDP, typeof(MSwitch)).RemoveValueChanged(sw, RaiseDisplayedSwitch_Clicked);

            matrix.Children.Clear();    //убираем скролл, всё остальное ещё раз придётся добавлять в специальном порядке

            //=========================

            double actualHeigth = matrixHeight - HorMarksHeight;    //видимая высота для переключателей
            // Room left for switches after the label and tick bands; a 400 by 300 control with
            // default settings and FontSize 12 leaves 400 − 90 = 310 wide and 300 − 46.8 = 253.2
            // high.
            double actualWidth = matrixWidth - VerMarksWidth;       //видимая ширина для переключателей
            
            //  Формируем условия отображения, сначала устанавливаем, присутствует ли ограничения на количество отоборажаемых ячеек по каждой оси. 
            if (actualWidth <= 0 || actualHeigth <= 0)
                return false;

            // An axis gets a scroll bar when its cells would be smaller than MinSwitchSize; for
            // example 310 / 20 columns = 15.5, which is below 25, so the horizontal bar is shown.
            displayHorizontalScrollBar = actualWidth / Columns < MinSwitchSize.Width;
            displayVerticalScrollBar = actualHeigth / Rows < MinSwitchSize.Height;

            if (displayVerticalScrollBar) {
                // Visible rows are how many MinSwitchSize cells fit, at least 1, with the system
                // horizontal bar height added to the space when that bar is shown. Maximum is the
                // largest first-row shift: 40 rows with 10 visible give 0..30, and ViewportSize 10
                // sizes the thumb.
                displayedRowsCount = (int)((actualHeigth + (displayHorizontalScrollBar ? SystemParameters.HorizontalScrollBarHeight : 0)) / MinSwitchSize.Height);
                if (displayedRowsCount == 0) displayedRowsCount = 1;
                verticalScrollBar.Visibility = Visibility.Visible;
                verticalScrollBar.Maximum = Rows - displayedRowsCount;
                verticalScrollBar.ViewportSize = displayedRowsCount;
            } else {
                // Everything fits: all rows are shown, and the bar is reset to 0 and removed from
                // layout.
                displayedRowsCount = Rows;
                verticalScrollBar.Value = 0;
                verticalScrollBar.Visibility = Visibility.Collapsed;
            }

            if (displayHorizontalScrollBar) {
                // Same for columns: with the numbers above, (310 + 0) / 25 = 12 of 20 columns are
                // visible, so Maximum becomes 8.
                displayedColumnsCount = (int)((actualWidth + (displayVerticalScrollBar ? SystemParameters.VerticalScrollBarWidth : 0)) / MinSwitchSize.Width);
                if (displayedColumnsCount == 0) displayedColumnsCount = 1;
                horizontalScrollBar.Visibility = Visibility.Visible;
                horizontalScrollBar.Maximum = Columns - displayedColumnsCount;
                horizontalScrollBar.ViewportSize = displayedColumnsCount;
            } else {
                displayedColumnsCount = Columns;
                horizontalScrollBar.Value = 0;
                horizontalScrollBar.Visibility = Visibility.Collapsed;
            }

            // Every build starts the view at the top-left cell.
            ActualViewRowShift = 0;
            ActualViewColumnShift = 0;

            //Строим таблицу =====================================

            int pointRowLoc = 3;
            // pointRowLoc − 1 and pointColLoc − 1, both 2, are the first switch row and column
            // after the label and tick bands.
            int pointColLoc = 3;

            //добавляем скроллы
            Grid.SetRow(verticalScrollBar, pointRowLoc - 1);
            // The vertical bar sits in the Auto column right after the last switch column and
            // spans the switch rows; the horizontal bar sits in the Auto row under the last switch
            // row and spans the switch columns.
            Grid.SetColumn(verticalScrollBar, displayedColumnsCount + 2);
            Grid.SetRowSpan(verticalScrollBar, displayedRowsCount);
            matrix.Children.Add(verticalScrollBar);

            Grid.SetRow(horizontalScrollBar, displayedRowsCount + pointRowLoc - 1);
            Grid.SetColumn(horizontalScrollBar, pointColLoc - 1);
            Grid.SetColumnSpan(horizontalScrollBar, displayedColumnsCount);
            matrix.Children.Add(horizontalScrollBar);
            // задаём ограничение размеров на случай если лейблов слишком много
            this.MaxHeight = displayedRowsCount * MaxSwitchSize.Height + HorMarksHeight;
            this.MaxWidth = displayedColumnsCount * MaxSwitchSize.Width + VerMarksWidth;

            //очищаем рабочее поле и добавляем стандартные ячейки
            matrix.RowDefinitions.Clear();
            matrix.ColumnDefinitions.Clear();

            // Definitions created without a size are star-sized, so the switch rows share the
            // remaining height equally; the two leading and two trailing rows get fixed sizes from
            // the Update methods at the end of the build.
            matrix.RowDefinitions.Add(new RowDefinition());
            matrix.RowDefinitions.Add(new RowDefinition());
            for (x = 0; x < displayedRowsCount; x++) {
                matrix.RowDefinitions.Add(new RowDefinition());
            }
            // Auto-sized row holding the horizontal scroll bar, which takes no height while the
            // bar is collapsed.
            matrix.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            matrix.RowDefinitions.Add(new RowDefinition());
            matrix.RowDefinitions.Add(new RowDefinition());

            matrix.ColumnDefinitions.Add(new ColumnDefinition());
            matrix.ColumnDefinitions.Add(new ColumnDefinition());
            for (y = 0; y < displayedColumnsCount; y++) {
                matrix.ColumnDefinitions.Add(new ColumnDefinition());
            }
            matrix.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            matrix.ColumnDefinitions.Add(new ColumnDefinition());
            matrix.ColumnDefinitions.Add(new ColumnDefinition());

            //задаём начальные размеры для левой, верхней, правой и нижней линеек, их количество = количество видимых ячеек
            leftTicks = new Rectangle[displayedRowsCount];
            rightTicks = new Rectangle[displayedRowsCount];
            topTicks = new Rectangle[displayedColumnsCount];
            bottomTicks = new Rectangle[displayedColumnsCount];

            Rectangle tick;

            //верхние и нижние деления
            for (x = 0; x < displayedColumnsCount; x++) {
                // A tick is major on every HorLabelStep-th column (indices 4, 9, 14 for step 5),
                // the same columns that get a number in UpdateLabelsByDefault.
                if (x % HorLabelStep == HorLabelStep - 1) {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MajorTop);
                }
                else {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MinorTop);
                }
                topTicks[x] = tick;
                Grid.SetRow(tick, 1);
                // Reversed placement mirrors the index inside the switch columns: with 4 visible
                // columns, x = 0 goes to grid column 5 and x = 3 to grid column 2.
                if (ReversedColumns)
                    Grid.SetColumn(tick, displayedColumnsCount - x + pointColLoc - 2);
                else
                    Grid.SetColumn(tick, x + pointColLoc - 1);
                matrix.Children.Add(tick);
                if (x % HorLabelStep == HorLabelStep - 1) {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MajorBottom);
                }
                else {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MinorBottom);
                }
                bottomTicks[x] = tick;
                Grid.SetRow(tick, displayedRowsCount + pointRowLoc);
                if (ReversedColumns)
                    Grid.SetColumn(tick, displayedColumnsCount - x + pointColLoc - 2);
                else
                    Grid.SetColumn(tick, x + pointColLoc - 1);
                matrix.Children.Add(tick);
            }

            //левые и правые тоже
            for (y = 0; y < displayedRowsCount; y++) {
                // Rows use VerLabelStep instead; its default of 1 makes every left and right tick
                // major.
                if (y % VerLabelStep == VerLabelStep - 1) {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MajorLeft);
                }
                else {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MinorLeft);
                }
                leftTicks[y] = tick;
                if (ReversedRows)
                    Grid.SetRow(tick, displayedRowsCount - y + pointRowLoc - 2);
                else
                    Grid.SetRow(tick, y + pointRowLoc - 1);
                Grid.SetColumn(tick, pointColLoc - 2);
                matrix.Children.Add(tick);
                if (y % VerLabelStep == VerLabelStep - 1) {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MajorRight);
                }
                else {
                    tick = SetTickSize(new Rectangle { Fill = Brushes.Black }, TickType.MinorRight);
                }
                rightTicks[y] = tick;
                if (ReversedRows)
                    Grid.SetRow(tick, displayedRowsCount - y + pointRowLoc - 2);
                else
                    Grid.SetRow(tick, y + pointRowLoc - 1);
                Grid.SetColumn(tick, displayedColumnsCount + pointColLoc);
                matrix.Children.Add(tick);
            }

            //задаём соответствующие свойства линеекам
            UpdateHorTicksGridDefinitions();
            // Applied only here because these methods size definitions by position and the
            // definitions were just recreated with default sizes.
            UpdateVerTicksGridDefinitions();

            //заполняем таблицу переключателями
            displayedSwitches = new MSwitch[displayedRowsCount, displayedColumnsCount];
            // y runs over columns and x over rows here, so displayedSwitches is filled as [row,
            // column].
            for (y = 0; y < displayedColumnsCount; y++) {
                for (x = 0; x < displayedRowsCount; x++) {
                    // The constructor receives the 1-based row and column inside the visible
                    // window, not in the whole matrix; RaiseDisplayedSwitch_Clicked adds the view
                    // shift to RowInMatrix and ColumnInMatrix to reach switchStates.
                    MSwitch sw = new MSwitch(x + 1, y + 1) { ColorOn = SwitchColorOn, ColorOff = SwitchColorOff };
                    sw.MouseEnterClickableAreaEvent += MSwitch_MouseEnterClickableAreaEvent;
                    sw.MouseLeaveClickableAreaEvent += MSwitch_MouseLeaveClickableAreaEvent;
                    sw.ActualViewStatusRequest += Switch_ActualShiftRequest;
                    // Any change to SwitchStateDP, whether from a click or from code, calls
                    // RaiseDisplayedSwitch_Clicked.
                    DependencyPropertyDescriptor.FromProperty(MSwitch.SwitchStateDP, typeof(MSwitch)).AddValueChanged(sw, RaiseDisplayedSwitch_Clicked);
                    displayedSwitches[x, y] = sw;
                    if (ReversedRows)
                        Grid.SetRow(sw, displayedRowsCount - x + pointRowLoc - 2);
                    else
                        Grid.SetRow(sw, x + pointRowLoc - 1);
                    if (ReversedColumns)
                        Grid.SetColumn(sw, displayedColumnsCount - y + pointColLoc - 2);
                    else
                        Grid.SetColumn(sw, y + pointColLoc - 1);
                    matrix.Children.Add(sw);
                }
            }

            //заполняем линейки лейблами по умолчанию, т.к. если их не добавить то они не сохранятся
            UpdateLabelsByDefault();

            //задаём соответствующие свойства линеекам
            UpdateHorLabelsGridDefinitions();
            UpdateVerLabelsGridDefinitions();

            // Shown again only after every child and definition is in place.
            matrix.Visibility = Visibility.Visible;
            return true;
        }

        //Тут настраиваются контролы, которые напрямую отвечают за свойства координатных линеек
        #region controls

        //дополнительные метдоды, позволяющие подсчитывать размеры линеек
        public double HorMarksHeight{
            // Matches the sizes the Update methods give rows 0, 1 and the last two: Up with both
            // parts visible and FontSize 12 is 30 + 16.8 = 46.8, UpAndDown twice that, NotDisplay
            // 0.
            get {
                double result;
                if (HorMarksLocation == HorizontalMarksLocation.Up || HorMarksLocation == HorizontalMarksLocation.Down) {
                    result = (HorTicksVisibility ? tickSpace : 0) + (HorLabelVisibility ? LabelHeight : 0);
                }
                else if (HorMarksLocation == HorizontalMarksLocation.UpAndDown) {
                    result = 2 * (HorTicksVisibility ? tickSpace : 0) + 2 * (HorLabelVisibility ? LabelHeight : 0);
                }
                else
                    result = 0;
                return result;
            }
        }

        /// <summary>
        /// Width counterpart of HorMarksHeight; Left with default settings and FontSize 12 is 30 +
        /// 12 × 5 = 90.
        /// </summary>
        public double VerMarksWidth {
            get {
                double result;
                if (VerMarksLocation == VerticalMarksLocation.Left || VerMarksLocation == VerticalMarksLocation.Right) {
                    result = (VerTicksVisibility ? tickSpace : 0) + (VerLabelVisibility ? LabelWidth : 0);
                }
                else if (VerMarksLocation == VerticalMarksLocation.LeftAndRight) {
                    result = 2 * (VerTicksVisibility ? tickSpace : 0) + 2 * (VerLabelVisibility ? LabelWidth : 0);
                }
                else
                    result = 0;
                return result;
            }
        }

        //Тут собственно установка одного switch'а из кода. строчка, колонка и действие
        public void SetOneSwitch(int row, int column, bool state){
            // row and column are 1-based in the whole matrix, without RowOffset or ColumnOffset.
            if (row < 1 || row > Rows || column < 1 || column > Columns) {
                throw new MatrixException("Trying to set switch outside matrix boundaries. Row: " + row + ", column: " + column + ".");
            }
            switchStates[row - 1, column - 1] = state;
            // Keeps a state set from code from being reported through DisplayedSwitchClicked.
            doNotRaise_DisplayedSwitch_Clicked_Event = true;
            // The displayed switch is updated only when the cell is inside the window, shift < row
            // ≤ shift + visible count. With row shift 3 and 5 visible rows the window covers rows
            // 4..8, and row 6 maps to displayed index 6 − 3 − 1 = 2.
            if (ActualViewRowShift < row && ActualViewRowShift + displayedRowsCount >= row && ActualViewColumnShift < column && ActualViewColumnShift + displayedColumnsCount >= column) {
                displayedSwitches[row - ActualViewRowShift - 1, column - ActualViewColumnShift - 1].State = state;
            }
            doNotRaise_DisplayedSwitch_Clicked_Event = false;
        }

        //Тут получение из кода одного switch'а
        public bool GetOneSwitch(int row,int column)
        {
            // Same 1-based indices as SetOneSwitch; values outside the matrix throw the array's
            // IndexOutOfRangeException rather than MatrixException.
            return switchStates[row - 1, column - 1];
        }

        //Тут массовая установка из массива
        public void SetSwitches(bool[,] newStates) {
            // Only the shape is checked: the array must be exactly Rows × Columns.
            if (newStates.GetLength(0) != Rows || newStates.GetLength(1) != Columns) {
                throw new MatrixException("New states array haven't " + Rows + " rows and " + Columns + " columns.");
            }
            // The caller's array itself becomes the store, so later writes by the caller change
            // stored states without updating the displayed switches, and clicks write into that
            // same array.
            switchStates = newStates;
            doNotRaise_DisplayedSwitch_Clicked_Event = true;
            for (int y = 0; y < displayedRowsCount; y++) {
                for (int x = 0; x < displayedColumnsCount; x++) {
                    // The window origin comes from the scroll bar values rounded half away from
                    // zero, as in the scroll handlers; the clamps below keep both indices inside
                    // the array.
                    int realY = y + (int)Math.Round(verticalScrollBar.Value, MidpointRounding.AwayFromZero);
                    int realX = x + (int)Math.Round(horizontalScrollBar.Value, MidpointRounding.AwayFromZero);
                    if (realY >= switchStates.GetLength(0)) realY = switchStates.GetLength(0) - 1;
                    if (realX >= switchStates.GetLength(1)) realX = switchStates.GetLength(1) - 1;
                    displayedSwitches[y, x].State = switchStates[realY, realX];
                }
            }
            doNotRaise_DisplayedSwitch_Clicked_Event = false;
        }

        //Тут получение матрицы сразу
        public bool[,] GetSwitches()
        {
            // Returns the internal array, not a copy; writes into it change stored states directly
            // but are not shown until the visible window is refreshed, for example by scrolling.
            return switchStates;
        }

        //Срабатывает событие клика. Switch пишет себе ряд/колонку/действие - они все должны складиться в switchStates, чтобы матрица запоминала своё состояние
        private void RaiseDisplayedSwitch_Clicked(object sender, EventArgs e)
        {
            if (!doNotRaise_DisplayedSwitch_Clicked_Event)
            {
                MSwitch s = (MSwitch)sender;
                // RowInMatrix is 1-based within the window, so shift + RowInMatrix − 1 is the
                // index in switchStates. RowInMatrix 2 with row shift 3 stores at index 4 (matrix
                // row 5), and with RowOffset 10 the event reports row 15.
                switchStates[ActualViewRowShift + s.RowInMatrix - 1, ActualViewColumnShift + s.ColumnInMatrix - 1] = s.State;
                if (DisplayedSwitchClicked != null)
                {
                    DisplayedSwitchClicked(s.RowInMatrix + ActualViewRowShift + RowOffset, s.ColumnInMatrix + ActualViewColumnShift + ColumnOffset, s.State);
                }
            }
        }

        #region HorTicks
        //Тут стандартное объявление свойства с ChangedCallback на обновление линеек горизонтальных
        #region HorTicksVisibility

        public static readonly DependencyProperty HorTicksVisibilityDP =
            DependencyProperty.Register("HorTicksVisibility", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(true, On_HorTicksVisibility_Changed));

        [Category("Obnotra")]
        public bool HorTicksVisibility {
            get { return (bool)GetValue(HorTicksVisibilityDP); }
            set { SetValue(HorTicksVisibilityDP, value); }
        }

        /// <summary>
        /// Only the tick row heights change; the tick rectangles stay in the grid inside rows of
        /// zero height.
        /// </summary>
        private static void On_HorTicksVisibility_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateHorTicksGridDefinitions();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление линеек горизонтальных
        #region HorLabelVisibility

        public static readonly DependencyProperty HorLabelVisibilityDP =
            DependencyProperty.Register("HorLabelVisibility", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(true, On_HorLabelVisibility_Changed));

        [Category("Obnotra")]
        public bool HorLabelVisibility {
            get { return (bool)GetValue(HorLabelVisibilityDP); }
            set { SetValue(HorLabelVisibilityDP, value); }
        }

        /// <summary>
        /// Shows or hides labels only through the label row heights; the label controls remain in
        /// the grid.
        /// </summary>
        private static void On_HorLabelVisibility_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateHorLabelsGridDefinitions();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback 
        #region HorCustomLabel

        public static readonly DependencyProperty HorCustomLabelDP =
            DependencyProperty.Register("HorCustomLabel", typeof(string),
            typeof(Matrix), new FrameworkPropertyMetadata("X{}", On_HorCustomLabel_Changed));

        /// <summary>
        /// Template for column labels: AdaptLabelToNewText replaces {} with the column number plus
        /// ColumnOffset, so the default gives X1, X2 and so on. Labels already built keep their
        /// text; the template is read again when UpdateLabelsByDefault builds new ones.
        /// </summary>
        [Category("Obnotra")]
        public string HorCustomLabel {
            get { return (string)GetValue(HorCustomLabelDP); }
            set { SetValue(HorCustomLabelDP, value); }
        }

        private static void On_HorCustomLabel_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление дефолтной разметки
        #region HorLabelStep

        public static readonly DependencyProperty HorLabelStepDP =
            DependencyProperty.Register("HorLabelStep", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(5, On_HorLabelStep_Changed));

        /// <summary>
        /// Every HorLabelStep-th column gets a number and a major tick; the default 5 numbers
        /// columns 5, 10, 15. It is used as a divisor, so it must be at least 1.
        /// </summary>
        [Category("Obnotra")]
        public int HorLabelStep {
            get { return (int)GetValue(HorLabelStepDP); }
            set { SetValue(HorLabelStepDP, value); }
        }

        /// <summary>
        /// Labels follow the new step at once, while tick sizes follow it only after the next
        /// horizontal scroll or rebuild.
        /// </summary>
        private static void On_HorLabelStep_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix mtx = (Matrix)d;
            mtx.UpdateLabelsByDefault();
        }
        #endregion
        #endregion

        #region VerTicks
        //Тут стандартное объявление свойства с ChangedCallback на обновление линеек вертикальных
        #region VerTicksVisibility

        public static readonly DependencyProperty VerTicksVisibilityDP =
            DependencyProperty.Register("VerTicksVisibility", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(true, On_VerTicksVisibility_Changed));

        [Category("Obnotra")]
        public bool VerTicksVisibility {
            get { return (bool)GetValue(VerTicksVisibilityDP); }
            set { SetValue(VerTicksVisibilityDP, value); }
        }

        private static void On_VerTicksVisibility_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateVerTicksGridDefinitions();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление линеек вертикальных
        #region VerLabelVisibility

        public static readonly DependencyProperty VerLabelVisibilityDP =
            DependencyProperty.Register("VerLabelVisibility", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(true, On_VerLabelVisibility_Changed));

        [Category("Obnotra")]
        public bool VerLabelVisibility {
            get { return (bool)GetValue(VerLabelVisibilityDP); }
            set { SetValue(VerLabelVisibilityDP, value); }
        }

        private static void On_VerLabelVisibility_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateVerLabelsGridDefinitions();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback 
        #region VerCustomLabel

        public static readonly DependencyProperty VerCustomLabelDP =
            DependencyProperty.Register("VerCustomLabel", typeof(string),
            typeof(Matrix), new FrameworkPropertyMetadata("Y{}", On_VerCustomLabel_Changed));

        [Category("Obnotra")]
        public string VerCustomLabel {
            get { return (string)GetValue(VerCustomLabelDP); }
            set { SetValue(VerCustomLabelDP, value); }
        }

        private static void On_VerCustomLabel_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление дефолтной разметки
        #region VerLabelStep

        public static readonly DependencyProperty VerLabelStepDP =
            DependencyProperty.Register("VerLabelStep", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(1, On_VerLabelStep_Changed));

        /// <summary>
        /// The default of 1 numbers every row and makes every row tick major.
        /// </summary>
        [Category("Obnotra")]
        public int VerLabelStep {
            get { return (int)GetValue(VerLabelStepDP); }
            set { SetValue(VerLabelStepDP, value); }
        }

        private static void On_VerLabelStep_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix mtx = (Matrix)d;
            mtx.UpdateLabelsByDefault();
        }
        #endregion
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление матрицы по количеству строк
        #region Rows

        public static readonly DependencyProperty RowsDP =
            DependencyProperty.Register("Rows", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(4, On_Rows_Changed));

        /// <summary>
        /// Total number of rows, default 4; 0 makes CreateMatrix return false without building.
        /// </summary>
        [Category("Obnotra")]
        public int Rows {
            get { return (int)GetValue(RowsDP); }
            set { SetValue(RowsDP, value); }
        }

        private static void On_Rows_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            // Rebuilds only after Loaded and outside the two-size CreateMatrix overloads.
            if (matrix.reCreatingMatrixPermitted) matrix.CreateMatrix();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление матрицы по количеству столбцов
        #region Columns

        public static readonly DependencyProperty ColumnsDP =
            DependencyProperty.Register("Columns", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(4, On_Columns_Changed));

        [Category("Obnotra")]
        public int Columns {
            get { return (int)GetValue(ColumnsDP); }
            set { SetValue(ColumnsDP, value); }
        }

        private static void On_Columns_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            if (matrix.reCreatingMatrixPermitted) matrix.CreateMatrix();
        }
        #endregion

        //Тут стандартное объявление свойства направления осей
        #region ReversedRows

        public static readonly DependencyProperty ReversedRowsDP =
            DependencyProperty.Register("ReversedRows", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(false, On_ReversedRows_Changed));

        /// <summary>
        /// Read only by CreateMatrix, CreateLabel and the vertical scroll handler, so a change on
        /// an existing matrix moves nothing until one of those runs.
        /// </summary>
        [Category("Obnotra")]
        public bool ReversedRows {
            get { return (bool)GetValue(ReversedRowsDP); }
            set { SetValue(ReversedRowsDP, value); }
        }

        private static void On_ReversedRows_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
        }
        #endregion

        //Тут стандартное объявление свойства направления осей
        #region ReversedColumns

        public static readonly DependencyProperty ReversedColumnsDP =
            DependencyProperty.Register("ReversedColumns", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(false, On_ReversedColumns_Changed));

        [Category("Obnotra")]
        public bool ReversedColumns {
            get { return (bool)GetValue(ReversedColumnsDP); }
            set { SetValue(ReversedColumnsDP, value); }
        }

        private static void On_ReversedColumns_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
        }
        #endregion

        //Тут стандартное объявление свойства начала нумерации
        #region RowOffset

        public static readonly DependencyProperty StartRowOffsetDP =
            DependencyProperty.Register("RowOffset", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(0, On_RowOffset_Changed));

        /// <summary>
        /// Added to row numbers in labels, in DisplayedSwitchClicked and in
        /// Switch_ActualShiftRequest, but not to MouseRow or to the indices taken by SetOneSwitch
        /// and GetOneSwitch.
        /// </summary>
        [Category("Obnotra")]
        public int RowOffset {
            get { return (int)GetValue(StartRowOffsetDP); }
            set { SetValue(StartRowOffsetDP, value); }
        }

        private static void On_RowOffset_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
        }
        #endregion

        //Тут стандартное объявление свойства начала нумерации
        #region ColumnOffset

        public static readonly DependencyProperty StartColumnOffsetDP =
            DependencyProperty.Register("ColumnOffset", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(0, On_ColumnOffset_Changed));

        [Category("Obnotra")]
        public int ColumnOffset {
            get { return (int)GetValue(StartColumnOffsetDP); }
            set { SetValue(StartColumnOffsetDP, value); }
        }

        private static void On_ColumnOffset_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
        }
        #endregion

        //Тут стандартное объявление свойства цвета switch
        #region SwitchColorOff

        public static readonly DependencyProperty SwitchColorOffDP =
            DependencyProperty.Register("SwitchColorOff", typeof(System.Windows.Media.Color),
            typeof(Matrix), new FrameworkPropertyMetadata(System.Windows.Media.Colors.Gray, On_SwitchColorOff_Changed));

        [Category("Obnotra")]
        public System.Windows.Media.Color SwitchColorOff {
            get { return (System.Windows.Media.Color)GetValue(SwitchColorOffDP); }
            set { SetValue(SwitchColorOffDP, value); }
        }

        private static void On_SwitchColorOff_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            // Only children whose exact type is MSwitch are recoloured; CreateMatrix also passes
            // the current colours to each new switch.
            foreach (UIElement ui in matrix.matrix.Children) {
                if (ui.GetType() == typeof(MSwitch)) ((MSwitch)ui).ColorOff = matrix.SwitchColorOff;
            }
        }
        #endregion

        //Тут стандартное объявление свойства высвечиваемого цвета switch
        #region SwitchColorOn

        public static readonly DependencyProperty SwitchColorOnDP =
            DependencyProperty.Register("SwitchColorOn", typeof(Color),
            typeof(Matrix), new FrameworkPropertyMetadata(Colors.LightSkyBlue, On_SwitchColorOn_Changed));

        [Category("Obnotra")]
        public Color SwitchColorOn {
            get { return (Color)GetValue(SwitchColorOnDP); }
            set { SetValue(SwitchColorOnDP, value); }
        }

        private static void On_SwitchColorOn_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            foreach (UIElement ui in matrix.matrix.Children) {
                if (ui.GetType() == typeof(MSwitch)) ((MSwitch)ui).ColorOn = matrix.SwitchColorOn;
            }
        }
        #endregion

        //Тут стандартное объявление свойств индексов координат
        #region MouseCoordinate
        public static readonly DependencyProperty MouseRowDP =
            DependencyProperty.Register("MouseRow", typeof(int?),
            typeof(Matrix), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Row reported by the switch under the pointer plus the row shift, without RowOffset, or
        /// null when the pointer is over no switch; set by the MSwitch mouse handlers near the end
        /// of this class.
        /// </summary>
        [Category("Obnotra")]
        public int? MouseRow {
            get { return (int?)GetValue(MouseRowDP); }
            set { SetValue(MouseRowDP, value); }
        }

        public static readonly DependencyProperty MouseColumnDP =
            DependencyProperty.Register("MouseColumn", typeof(int?),
            typeof(Matrix), new FrameworkPropertyMetadata(null));

        [Category("Obnotra")]
        public int? MouseColumn {
            get { return (int?)GetValue(MouseColumnDP); }
            set { SetValue(MouseColumnDP, value); }
        }
        #endregion

        #endregion

        //Тут настраиваются вообще все контролы, которые отвечают за свойства хоть координатных линеек в целом, хоть скроллов
        #region Other_controls

        //тут создаётся перечесление, которое в случае смены значения в грид создания интерфейса
        //приведёт к обновлению координатной сетки матрицы - то есть тех её ячеек, которые лежат
        //над, под, слева и справа. В грид, между делениями и переключателями
        public enum HorizontalMarksLocation { NotDisplay, Up, Down, UpAndDown };

        #region HorMarksLocation

        /// <summary>
        /// Chooses the sides for the column rulers and resizes both tick and label rows.
        /// HorMarksHeight reads it too, but the MaxHeight derived from it is recomputed only by
        /// CreateMatrix.
        /// </summary>
        public static readonly DependencyProperty HorMarksLocationDP =
            DependencyProperty.Register("HorMarksLocation", typeof(HorizontalMarksLocation),
            typeof(Matrix), new FrameworkPropertyMetadata(HorizontalMarksLocation.Up, On_HorMarksLocation_Changed));

        [Category("Obnotra")]
        public HorizontalMarksLocation HorMarksLocation {
            get { return (HorizontalMarksLocation)GetValue(HorMarksLocationDP); }
            set { SetValue(HorMarksLocationDP, value); }
        }

        private static void On_HorMarksLocation_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateHorTicksGridDefinitions();
            matrix.UpdateHorLabelsGridDefinitions();
        }
        #endregion

        //тут создаётся перечесление, которое в случае смены значения в грид создания интерфейса
        //приведёт к обновлению координатной сетки матрицы - то есть тех её ячеек, которые лежат
        //над, под, слева и справа. В грид, между делениями и переключателями
        public enum VerticalMarksLocation { NotDisplay, Left, Right, LeftAndRight };

        #region VerMarksLocation

        public static readonly DependencyProperty VerMarksLocationDP =
            DependencyProperty.Register("VerMarksLocation", typeof(VerticalMarksLocation),
            typeof(Matrix), new FrameworkPropertyMetadata(VerticalMarksLocation.Left, On_VerMarksLocation_Changed));

        [Category("Obnotra")]
        public VerticalMarksLocation VerMarksLocation {
            get { return (VerticalMarksLocation)GetValue(VerMarksLocationDP); }
            set { SetValue(VerMarksLocationDP, value); }
        }

        private static void On_VerMarksLocation_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateVerTicksGridDefinitions();
            matrix.UpdateVerLabelsGridDefinitions();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление меток по умолчанию
        #region ShowLastLabel

        public static readonly DependencyProperty ShowLastLabelDP =
            DependencyProperty.Register("ShowLastLabel", typeof(bool),
            typeof(Matrix), new FrameworkPropertyMetadata(false, On_ShowLastLabel_Changed));

        /// <summary>
        /// Forces a number on the last column and last row even when they fall between steps; it
        /// takes effect at once through UpdateLabelsByDefault.
        /// </summary>
        [Category("Obnotra")]
        public bool ShowLastLabel {
            get { return (bool)GetValue(ShowLastLabelDP); }
            set { SetValue(ShowLastLabelDP, value); }
        }

        private static void On_ShowLastLabel_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.UpdateLabelsByDefault();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление ширины меток
        #region LabelCharactersCount

        public static readonly DependencyProperty LabelCharactersCountDP =
            DependencyProperty.Register("LabelMaxCharactersCount", typeof(int),
            typeof(Matrix), new FrameworkPropertyMetadata(5, On_LabelCharactersCount_Changed));

        [Category("Obnotra")]
        public int LabelMaxCharactersCount {
            get { return (int)GetValue(LabelCharactersCountDP); }
            set { SetValue(LabelCharactersCountDP, value); }
        }

        /// <summary>
        /// The count is both the label column width factor and the truncation limit in
        /// AdaptLabelToNewText; only the vertical label columns are resized, since label row
        /// heights depend on FontSize alone.
        /// </summary>
        private static void On_LabelCharactersCount_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.LabelWidth = matrix.FontSize * matrix.LabelMaxCharactersCount;
            matrix.UpdateVerLabelsGridDefinitions();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление матрицы вручную
        #region MinSwitchSize

        public static readonly DependencyProperty MinSwitchSizeDP =
            DependencyProperty.Register("MinSwitchSize", typeof(Size),
            typeof(Matrix), new FrameworkPropertyMetadata(new Size(25, 25), On_MinSwitchSize_Changed));

        [Category("Obnotra")]
        public Size MinSwitchSize {
            get { return (Size)GetValue(MinSwitchSizeDP); }
            set { SetValue(MinSwitchSizeDP, value); }
        }

        /// <summary>
        /// Unlike Rows and Columns, this rebuilds on every change, loaded or not; before the first
        /// layout the build finds no room and returns false.
        /// </summary>
        private static void On_MinSwitchSize_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.CreateMatrix();
        }
        #endregion

        //Тут стандартное объявление свойства с ChangedCallback на обновление матрицы вручную
        #region MaxSwitchSize

        public static readonly DependencyProperty MaxSwitchSizeDP =
            DependencyProperty.Register("MaxSwitchSize", typeof(Size),
            typeof(Matrix), new FrameworkPropertyMetadata(new Size(50, 50), On_MaxSwitchSize_Changed));

        [Category("Obnotra")]
        public Size MaxSwitchSize {
            get { return (Size)GetValue(MaxSwitchSizeDP); }
            set { SetValue(MaxSwitchSizeDP, value); }
        }

        /// <summary>
        /// Rebuilds so MaxHeight and MaxWidth are computed again with the new cap.
        /// </summary>
        private static void On_MaxSwitchSize_Changed(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            Matrix matrix = (Matrix)d;
            matrix.CreateMatrix();
        }
        #endregion

        /// <summary>
        /// Returns the current collection; UpdateLabelsByDefault swaps in a new one on every
        /// relabel, so a reference kept across a rebuild or a step change points at an earlier
        /// collection.
        /// </summary>
        public Collection<UserControl> HorLabels {
            get { return horLabels; }
        }

        public Collection<UserControl> VerLabels {
            get { return verLabels; }
        }

        //метод обновления линеек горизонтальыных
        private void UpdateHorTicksGridDefinitions() {
            // Returns while the grid has no definitions yet, so values applied before the first
            // build change nothing here. Position 1 is the top tick row and Count − 2 the bottom
            // one.
            if (matrix.RowDefinitions.Count == 0) return;
            if (HorTicksVisibility) {
                switch (HorMarksLocation) {
                    case HorizontalMarksLocation.Up:
                        matrix.RowDefinitions[1].Height = new GridLength(tickSpace);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 2].Height = new GridLength(0);
                        break;
                    case HorizontalMarksLocation.Down:
                        matrix.RowDefinitions[1].Height = new GridLength(0);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 2].Height = new GridLength(tickSpace);
                        break;
                    case HorizontalMarksLocation.UpAndDown:
                        matrix.RowDefinitions[1].Height = new GridLength(tickSpace);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 2].Height = new GridLength(tickSpace);
                        break;
                    case HorizontalMarksLocation.NotDisplay:
                        matrix.RowDefinitions[1].Height = new GridLength(0);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 2].Height = new GridLength(0);
                        break;
                }
            }
            else {
                matrix.RowDefinitions[1].Height = new GridLength(0);
                matrix.RowDefinitions[matrix.RowDefinitions.Count - 2].Height = new GridLength(0);
            }
        }

        //метод обновления линеек вертикальыных
        private void UpdateVerTicksGridDefinitions() {
            // Position 1 is the left tick column and Count − 2 the right one.
            if (matrix.ColumnDefinitions.Count == 0) return;
            if (VerTicksVisibility) {
                switch (VerMarksLocation) {
                    case VerticalMarksLocation.Left:
                        matrix.ColumnDefinitions[1].Width = new GridLength(tickSpace);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 2].Width = new GridLength(0);
                        break;
                    case VerticalMarksLocation.Right:
                        matrix.ColumnDefinitions[1].Width = new GridLength(0);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 2].Width = new GridLength(tickSpace);
                        break;
                    case VerticalMarksLocation.LeftAndRight:
                        matrix.ColumnDefinitions[1].Width = new GridLength(tickSpace);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 2].Width = new GridLength(tickSpace);
                        break;
                    case VerticalMarksLocation.NotDisplay:
                        matrix.ColumnDefinitions[1].Width = new GridLength(0);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 2].Width = new GridLength(0);
                        break;
                }
            }
            else {
                matrix.ColumnDefinitions[1].Width = new GridLength(0);
                matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 2].Width = new GridLength(0);
            }
        }

        //метод для установки умолчальных лейблов
        private void UpdateLabelsByDefault() {
            //Сначала очищаем всю сетку от существующих лейблов
            for (int i = 0; i < matrix.Children.Count; i++) {
                // Only children whose exact type is UserControl are removed, so switches,
                // rectangles and scroll bars stay. After a removal, i steps back so the child that
                // moved into slot i is checked as well.
                if (matrix.Children[i].GetType() == typeof(UserControl)) {
                    matrix.Children.Remove(matrix.Children[i]);
                    if (i == matrix.Children.Count) break;
                    else i--;
                }
            }
            //и удаляем соответствующие коллекции юзер-контролов
            leftLabels.Clear();
            // The lists are refilled below with one entry per row and column of the whole matrix,
            // so a list index is an absolute index.
            rightLabels.Clear();
            topLabels.Clear();
            bottomLabels.Clear();

            //затем формируем новые, на каждый столбец по метке, пустые между шагами
            for (int i = 0; i < Columns - 1; i++) {
                // Column i (0-based) gets a number when i % HorLabelStep == HorLabelStep − 1; with
                // step 5 that is 1-based columns 5, 10, 15, and the rest get empty placeholders
                // that keep their index.
                bool empty = i % HorLabelStep != HorLabelStep - 1;
                CreateLabel(LabelLocation.Top, i, empty);
                CreateLabel(LabelLocation.Bottom, i, empty);
            }
            // The last column is handled apart so ShowLastLabel can force a number on it: 12
            // columns with step 5 number 5 and 10, and also 12 when ShowLastLabel is set.
            bool lastColumnEmpty = !ShowLastLabel && (Columns - 1) % HorLabelStep != HorLabelStep - 1;
            CreateLabel(LabelLocation.Top, Columns - 1, lastColumnEmpty);
            CreateLabel(LabelLocation.Bottom, Columns - 1, lastColumnEmpty);

            // Rows mirror the columns using VerLabelStep.
            for (int i = 0; i < Rows - 1; i++) {
                bool empty = i % VerLabelStep != VerLabelStep - 1;
                CreateLabel(LabelLocation.Left, i, empty);
                CreateLabel(LabelLocation.Right, i, empty);
            }
            bool lastRowEmpty = !ShowLastLabel && (Rows - 1) % VerLabelStep != VerLabelStep - 1;
            CreateLabel(LabelLocation.Left, Rows - 1, lastRowEmpty);
            CreateLabel(LabelLocation.Right, Rows - 1, lastRowEmpty);

            //пересоздаём коллекцию
            horLabels = new ObservableCollection<UserControl>(topLabels);
            // The new collections are seeded from the top and left lists, so an index in HorLabels
            // or VerLabels is a column or row index.
            verLabels = new ObservableCollection<UserControl>(leftLabels);

            //повесим обработчики
            horLabels.CollectionChanged += HorLabelCollectionChanged;
            verLabels.CollectionChanged += VerLabelCollectionChanged;
        }

        //единооразово формирует lable с заданными координатами в указанный лист. 
        void CreateLabel(LabelLocation location, int row, bool emptyLabel) {
            // For Top and Bottom, the parameter row holds a column index. Empty labels are bare
            // UserControls so the lists keep one entry per index.
            switch (location) {
                case LabelLocation.Top:
                    if (emptyLabel) {
                        labelUC = new UserControl();
                    }
                    else {
                        // The −300 side margins give the label room beyond its one-cell slot, so
                        // text wider than a switch column is still laid out centred over that
                        // column.
                        labelUC = new UserControl {
                            Content = AdaptLabelToNewText(new System.Windows.Controls.Label { Padding = new Thickness(0) }, true, row + 1),
                            VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                            Margin = new Thickness(-300, 0, -300, 0)
                        };
                    }

                    Grid.SetRow(labelUC, 0);
                    topLabels.Add(labelUC);
                    break;
                case LabelLocation.Bottom:
                    if (emptyLabel) {
                        labelUC = new UserControl();
                    }
                    else {
                        labelUC = new UserControl {
                            Content = AdaptLabelToNewText(new System.Windows.Controls.Label { Padding = new Thickness(0) }, true, row + 1),
                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                            Margin = new Thickness(-300, 0, -300, 0)
                        };
                    }

                    // Bottom labels go in the last grid row, displayedRowsCount + 4; right labels
                    // likewise go in the last grid column.
                    Grid.SetRow(labelUC, displayedRowsCount + 4);
                    bottomLabels.Add(labelUC);
                    break;
                case LabelLocation.Left:
                    if (emptyLabel) {
                        labelUC = new UserControl();
                    }
                    else {
                        labelUC = new UserControl {
                            Content = AdaptLabelToNewText(new System.Windows.Controls.Label { Padding = new Thickness(0) }, false, row + 1),
                            VerticalAlignment = System.Windows.VerticalAlignment.Center,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                            Margin = new Thickness(0, -300, 0, -300)
                        };
                    }
                    // Left labels take grid column 0; their row is set after the switch.
                    Grid.SetColumn(labelUC, 0);
                    leftLabels.Add(labelUC);
                    break;
                case LabelLocation.Right:
                    if (emptyLabel) {
                        labelUC = new UserControl();
                    }
                    else {
                        labelUC = new UserControl {
                            Content = AdaptLabelToNewText(new System.Windows.Controls.Label { Padding = new Thickness(0) }, false, row + 1),
                            VerticalAlignment = System.Windows.VerticalAlignment.Center,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                            Margin = new Thickness(0, -300, 0, -300)
                        };
                    }

                    Grid.SetColumn(labelUC, displayedColumnsCount + 4);
                    rightLabels.Add(labelUC);
                    break;
            }
            if (location == LabelLocation.Top || location == LabelLocation.Bottom) {
                // Indices outside the first window get a cell but are not added to the grid; the
                // scroll handlers add them when they come into view. With 12 of 20 columns shown,
                // indices 12..19 stay only in the lists.
                if (ReversedColumns && row < displayedColumnsCount)
                    Grid.SetColumn(labelUC, displayedColumnsCount - row + 1);
                else
                    Grid.SetColumn(labelUC, row + 2);
                if (row < displayedColumnsCount)
                    matrix.Children.Add(labelUC);
            }
            else {
                if (ReversedRows && row < displayedRowsCount)
                    Grid.SetRow(labelUC, displayedRowsCount - row + 1);
                else
                    Grid.SetRow(labelUC, row + 2);
                if (row < displayedRowsCount)
                    matrix.Children.Add(labelUC);
            }
        }

        private System.Windows.Controls.Label AdaptLabelToNewText(System.Windows.Controls.Label label, bool horizontal, int labelNumber) {
            String labelText;
            if (horizontal) {
                // {} becomes the 1-based number plus the offset; with the default template, column
                // 3 and ColumnOffset 10 give X13.
                labelText = HorCustomLabel.Replace("{}", (labelNumber + ColumnOffset).ToString());
            } else {
                labelText = VerCustomLabel.Replace("{}", (labelNumber + RowOffset).ToString());
            }

            // Text longer than LabelMaxCharactersCount is cut to that many characters plus an
            // ellipsis, so with limit 5 "X1234567" shows as "X1234..."; the tooltip keeps the full
            // text.
            if (labelText.Length > LabelMaxCharactersCount)
                label.Content = labelText.Substring(0, LabelMaxCharactersCount) + "...";
            else {
                label.Content = labelText;
            }
            label.ToolTip = labelText;

            return label;
        }

        //обработчки апдейта FontSize - https://stackoverflow.com/questions/4895304/wpf-fontsize-change-using-c-sharp
        private void On_FontSize_Changed(object sender, EventArgs e) { 
            // FontSize 14 with 5 characters makes label columns 70 wide and label rows 19.6 high.
            // Only definitions are resized; MaxWidth and MaxHeight keep their values until the
            // next CreateMatrix.
            LabelWidth = FontSize * LabelMaxCharactersCount;
            LabelHeight = FontSize * 1.4;
            UpdateHorLabelsGridDefinitions();
            UpdateVerLabelsGridDefinitions();
        }

        //метод обновления горизонтальных меток
        private void UpdateHorLabelsGridDefinitions() {
            // Position 0 is the top label row and Count − 1 the bottom one.
            if (matrix.RowDefinitions.Count == 0) return;
            if (HorLabelVisibility) {
                switch (HorMarksLocation) {
                    case HorizontalMarksLocation.Up:
                        matrix.RowDefinitions[0].Height = new GridLength(LabelHeight);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 1].Height = new GridLength(0);
                        break;
                    case HorizontalMarksLocation.Down:
                        matrix.RowDefinitions[0].Height = new GridLength(0);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 1].Height = new GridLength(LabelHeight);
                        break;
                    case HorizontalMarksLocation.UpAndDown:
                        matrix.RowDefinitions[0].Height = new GridLength(LabelHeight);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 1].Height = new GridLength(LabelHeight);
                        break;
                    case HorizontalMarksLocation.NotDisplay:
                        matrix.RowDefinitions[0].Height = new GridLength(0);
                        matrix.RowDefinitions[matrix.RowDefinitions.Count - 1].Height = new GridLength(0);
                        break;
                }
            }
            else {
                matrix.RowDefinitions[0].Height = new GridLength(0);
                matrix.RowDefinitions[matrix.RowDefinitions.Count -1].Height = new GridLength(0);
            }
        }

        //метод обновления вертикальных меток
        private void UpdateVerLabelsGridDefinitions() {
            // Position 0 is the left label column and Count − 1 the right one.
            if (matrix.ColumnDefinitions.Count == 0) return;
            if (VerLabelVisibility) {
                switch (VerMarksLocation) {
                    case VerticalMarksLocation.Left:
                        matrix.ColumnDefinitions[0].Width = new GridLength(LabelWidth);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 1].Width = new GridLength(0);
                        break;
                    case VerticalMarksLocation.Right:
                        matrix.ColumnDefinitions[0].Width = new GridLength(0);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 1].Width = new GridLength(LabelWidth);
                        break;
                    case VerticalMarksLocation.LeftAndRight:
                        matrix.ColumnDefinitions[0].Width = new GridLength(LabelWidth);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 1].Width = new GridLength(LabelWidth);
                        break;
                    case VerticalMarksLocation.NotDisplay:
                        matrix.ColumnDefinitions[0].Width = new GridLength(0);
                        matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 1].Width = new GridLength(0);
                        break;
                }
            }
            else {
                matrix.ColumnDefinitions[0].Width = new GridLength(0);
                matrix.ColumnDefinitions[0].MinWidth = 0;
                matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 1].Width = new GridLength(0);
                matrix.ColumnDefinitions[matrix.ColumnDefinitions.Count - 1].MinWidth = 0;
            }
        }

        /// <summary>
        /// Handles items put into HorLabels. Only the first new item is used, and it replaces both
        /// the top and the bottom label at that index, taking over their grid cells. Removal and
        /// reset events carry no new items and are ignored. UpdateLabelsByDefault builds this
        /// collection from the top labels, so an index is checked against topLabels.
        /// </summary>
        private void HorLabelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(e.NewStartingIndex > topLabels.Count)
                throw new MatrixException("Index of inserted vertical label item is bigger than collection bounds");
            // Setting HorLabels[i] to a control raises a Replace whose new item sits at index i;
            // the new item must be a UserControl or the cast throws.
            if (e.NewItems != null && e.NewStartingIndex != -1) {
                int startInd = e.NewStartingIndex;
                UserControl oldUCTop = (UserControl)e.NewItems[0];
                oldUCTop.Margin = new Thickness(-300, 0, -300, 0);
                // An element can have only one parent, so the bottom copy is a separate instance
                // made by saving the top control to XAML and loading it back; only what XamlWriter
                // serializes is carried over, so event handlers on the original are not.
                UserControl oldUCBot = (UserControl)XamlReader.Load(XmlReader.Create(new StringReader(XamlWriter.Save(oldUCTop))));
                oldUCBot.Margin = new Thickness(-300, 0, -300, 0);
                // The new controls take the grid cells of the labels they replace, so reversed
                // placement and the current scroll position carry over.
                Grid.SetRow(oldUCTop, Grid.GetRow(topLabels[startInd]));
                Grid.SetColumn(oldUCTop, Grid.GetColumn(topLabels[startInd]));
                Grid.SetRow(oldUCBot, Grid.GetRow(bottomLabels[startInd]));
                Grid.SetColumn(oldUCBot, Grid.GetColumn(bottomLabels[startInd]));
                // The lists are updated as well as the grid, so later scrolling moves the new
                // controls rather than the replaced ones.
                matrix.Children.Remove(topLabels[startInd]);
                matrix.Children.Remove(bottomLabels[startInd]);
                matrix.Children.Add(oldUCTop);
                matrix.Children.Add(oldUCBot);
                topLabels[startInd] = oldUCTop;
                bottomLabels[startInd] = oldUCBot;
            }
        }

        //обработчик изменения коллекции пользовательских меток. Каждый раз когда в ней что то меняется - необходимо вставить изменённый лейбл в матрицу переключателей
        private void VerLabelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Handles items put into VerLabels. Only the first new item is used, and it replaces
            // both the left and the right label at that index. UpdateLabelsByDefault builds this
            // collection from the left labels.
            if (e.NewStartingIndex > leftLabels.Count)
                throw new MatrixException("Index of inserted horizontal label item is bigger than collection bounds");
            if (e.NewItems != null && e.NewStartingIndex != -1) {
                int startInd = e.NewStartingIndex;
                UserControl oldUCLeft = (UserControl)e.NewItems[0];
                oldUCLeft.Margin = new Thickness(0, -300, 0, -300);
                // As for columns, the right copy comes from a XAML round trip of the left control.
                UserControl oldUCRight = (UserControl)XamlReader.Load(XmlReader.Create(new StringReader(XamlWriter.Save(oldUCLeft))));
                oldUCRight.Margin = new Thickness(0, -300, 0, -300);
                Grid.SetRow(oldUCLeft, Grid.GetRow(leftLabels[startInd]));
                Grid.SetColumn(oldUCLeft, Grid.GetColumn(leftLabels[startInd]));
                Grid.SetRow(oldUCRight, Grid.GetRow(rightLabels[startInd]));
                Grid.SetColumn(oldUCRight, Grid.GetColumn(rightLabels[startInd]));
                matrix.Children.Remove(leftLabels[startInd]);
                matrix.Children.Remove(rightLabels[startInd]);
                matrix.Children.Add(oldUCLeft);
                matrix.Children.Add(oldUCRight);
                leftLabels[startInd] = oldUCLeft;
                rightLabels[startInd] = oldUCRight;
            }
        }

        //обработчик событий мыши очень простой, обновляет рабочее окно креста и не даёт ему влезть в линейки
        private void Matrix_MouseMove(object sender, MouseEventArgs e){
            // e.Source is the element that raised the routed event; only an exact MSwitch shows
            // the crosshair, and anything else, such as ticks, labels or scroll bars, hides it.
            if(e.Source.GetType() == typeof(MSwitch)){
                // Position relative to the whole grid, including the label and tick bands.
                Point relP = e.GetPosition(matrix);
                // Each arm is the distance from the pointer to its edge minus tickSpace, floored
                // at 0: at X = 100 in a 400-wide grid the left arm is 70 and the right arm 270.
                if (relP.X > tickSpace)
                    LeftCross.Width = relP.X - tickSpace;
                else
                    LeftCross.Width = 0;
                if (relP.Y > tickSpace)
                    UpCross.Height = relP.Y - tickSpace;
                else
                    UpCross.Height = 0;
                if (matrix.ActualWidth - relP.X > tickSpace)
                    RightCross.Width = matrix.ActualWidth - relP.X - tickSpace;
                else
                    RightCross.Width = 0;
                if (matrix.ActualHeight - relP.Y > tickSpace)
                    DownCross.Height = matrix.ActualHeight - relP.Y - tickSpace;
                else
                    DownCross.Height = 0;

                LeftCross.Margin = new Thickness(0, relP.Y - LeftCross.Height, 0, 0);
                UpCross.Margin = new Thickness(relP.X - UpCross.Width, 0, 0, 0);
                RightCross.Margin = new Thickness(0, relP.Y - RightCross.Height, 0, 0);
                DownCross.Margin = new Thickness(relP.X - DownCross.ActualWidth, 0, 0, 0);
            }
            else {
                LeftCross.Width = 0;
                UpCross.Height = 0;
                RightCross.Width = 0;
                DownCross.Height = 0;
            }
        }

        private void Matrix_MouseLeave(object sender, MouseEventArgs e) {
            LeftCross.Width = 0;
            UpCross.Height = 0;
            RightCross.Width = 0;
            DownCross.Height = 0;
        }

        //обработчик входа и выхода индексов в которых находится курсор мыши в переключатель
        //тоже всё очень просто - записывается в соответствующее свойство индекс
        void MSwitch_MouseEnterClickableAreaEvent(int mSwitchRow, int mSwitchColumn) {
            // Adds the view shift so the values refer to the whole matrix, but not RowOffset or
            // ColumnOffset.
            MouseRow = mSwitchRow + ActualViewRowShift;
            MouseColumn = mSwitchColumn + ActualViewColumnShift;
        }

        /// <summary>
        /// Clears both properties once the pointer leaves a switch's clickable area.
        /// </summary>
        void MSwitch_MouseLeaveClickableAreaEvent() {
            MouseRow = null;
            MouseColumn = null;
        }

        /// <summary>
        /// Answers a switch asking for the current view shift; unlike MouseRow and MouseColumn,
        /// these values include RowOffset and ColumnOffset.
        /// </summary>
        void Switch_ActualShiftRequest(out int actualRowShift, out int actualColumnShift) {
            actualRowShift = ActualViewRowShift + RowOffset;
            actualColumnShift = ActualViewColumnShift + ColumnOffset;
        }

        //обработчик скроллинга - при движении по ячейкам пересчитываются состояния видимых переключателей, метки и размеры тиков
        private void horizontalScrollBar_Scroll(object sender, ScrollEventArgs e){
            // Rounding half away from zero turns a thumb position of 2.5 into a shift of 3, the
            // 0-based index of the first visible column.
            ActualViewColumnShift = (int)Math.Round(e.NewValue, MidpointRounding.AwayFromZero);
            // With the flag set, rewriting the reused switches from stored states is not taken for
            // clicks, so nothing is written back or reported.
            doNotRaise_DisplayedSwitch_Clicked_Event = true;
            for (int y = 0; y < displayedRowsCount; y++) {
                for (int x = 0; x < displayedColumnsCount; x++) {
                    displayedSwitches[y, x].State = switchStates[ActualViewRowShift + y, ActualViewColumnShift + x];
                }
            }

            doNotRaise_DisplayedSwitch_Clicked_Event = false;
            // Every top and bottom label is taken out and only the window is added back, which
            // leaves exactly displayedColumnsCount labels per side in the grid.
            foreach (UserControl uc in topLabels) {
                matrix.Children.Remove(uc);
            }

            foreach (UserControl uc in bottomLabels) {
                matrix.Children.Remove(uc);
            }

            // The visible window of labels is added back in order, starting at grid column 2 (at the
            // last switch column when reversed). The label lists must cover every column, which
            // UpdateLabelsByDefault ensures.
            for (int x = 0; x < displayedColumnsCount; x++) {
                Grid.SetColumn(topLabels[x + ActualViewColumnShift], ReversedColumns ? displayedColumnsCount - x + 1 : x + 2);
                Grid.SetColumn(bottomLabels[x + ActualViewColumnShift], ReversedColumns ? displayedColumnsCount - x + 1 : x + 2);
                matrix.Children.Add(topLabels[x + ActualViewColumnShift]);
                matrix.Children.Add(bottomLabels[x + ActualViewColumnShift]);
            }

            // Major ticks follow the absolute column: with step 5 and shift 3, tick i = 1 shows
            // column index 4 and becomes major.
            for (int i = 0; i < topTicks.Length; i++) {
                if ((i + ActualViewColumnShift) % HorLabelStep == HorLabelStep - 1) {
                    SetTickSize(topTicks[i], TickType.MajorTop);
                    SetTickSize(bottomTicks[i], TickType.MajorBottom);
                }
                else {
                    SetTickSize(topTicks[i], TickType.MinorTop);
                    SetTickSize(bottomTicks[i], TickType.MinorBottom);
                }
            }
        }

        //метод задаёт размеры тика
        private Rectangle SetTickSize(Rectangle tick, TickType tickType) {
            // Each tick fills its 30-unit band minus its margins: a minor tick is 2 thick and 15
            // long, a major one 3 thick and 20 long. Both end 5 units from the switches, so a
            // major tick reaches 5 further toward the labels. The same rectangle is returned so it
            // can be sized as it is created.
            switch (tickType) {
                case TickType.MinorTop:
                    tick.Width = 2;
                    tick.Margin = new Thickness(0, 10, 0, 5);
                    break;
                case TickType.MinorBottom:
                    tick.Width = 2;
                    tick.Margin = new Thickness(0, 5, 0, 10);
                    break;
                case TickType.MinorLeft:
                    tick.Height = 2;
                    tick.Margin = new Thickness(10, 0, 5, 0);
                    break;
                case TickType.MinorRight:
                    tick.Height = 2;
                    tick.Margin = new Thickness(5, 0, 10, 0);
                    break;
                case TickType.MajorTop:
                    tick.Width = 3;
                    tick.Margin = new Thickness(0, 5, 0, 5);
                    break;
                case TickType.MajorBottom:
                    tick.Width = 3;
                    tick.Margin = new Thickness(0, 5, 0, 5);
                    break;
                case TickType.MajorLeft:
                    tick.Height = 3;
                    tick.Margin = new Thickness(5, 0, 5, 0);
                    break;
                case TickType.MajorRight:
                    tick.Height = 3;
                    tick.Margin = new Thickness(5, 0, 5, 0);
                    break;
            }
            return tick;
        }

        //метод по аналогии
        private void verticalScrollBar_Scroll(object sender, ScrollEventArgs e){
            // Rows counterpart of the horizontal handler; the shift is the 0-based index of the
            // first visible row.
            ActualViewRowShift = (int)Math.Round(e.NewValue, MidpointRounding.AwayFromZero);
            doNotRaise_DisplayedSwitch_Clicked_Event = true;
            for (int y = 0; y < displayedRowsCount; y++) {
                for (int x = 0; x < displayedColumnsCount; x++) {
                    displayedSwitches[y, x].State = switchStates[ActualViewRowShift + y, ActualViewColumnShift + x];
                }
            }

            doNotRaise_DisplayedSwitch_Clicked_Event = false;
            foreach (UserControl uc in leftLabels) {
                matrix.Children.Remove(uc);
            }

            foreach (UserControl uc in rightLabels) {
                matrix.Children.Remove(uc);
            }

            for (int x = 0; x < displayedRowsCount; x++) {
                Grid.SetRow(leftLabels[x + ActualViewRowShift], ReversedRows ? displayedRowsCount - x + 1 : x + 2);
                Grid.SetRow(rightLabels[x + ActualViewRowShift], ReversedRows ? displayedRowsCount - x + 1 : x + 2);
                matrix.Children.Add(leftLabels[x + ActualViewRowShift]);
                matrix.Children.Add(rightLabels[x + ActualViewRowShift]);
            }

            for (int i = 0; i < leftTicks.Length; i++) {
                if ((i + ActualViewRowShift) % VerLabelStep == VerLabelStep - 1) {
                    SetTickSize(leftTicks[i], TickType.MajorLeft);
                    SetTickSize(rightTicks[i], TickType.MajorRight);
                }
                else {
                    SetTickSize(leftTicks[i], TickType.MinorLeft);
                    SetTickSize(rightTicks[i], TickType.MinorRight);
                }
            }
        }

        /// <summary>
        /// 0-based index in switchStates of the first visible row; CreateMatrix resets it to 0 and
        /// the vertical scroll handler sets it.
        /// </summary>
        private int ActualViewRowShift { get; set; }

        /// <summary>
        /// 0-based index of the first visible column, set the same way by the horizontal scroll
        /// handler.
        /// </summary>
        private int ActualViewColumnShift { get; set; }

        //обработчик колеса мыши - сдвигает скролл на четверть видимой области и перерисовывает матрицу
        private void verticalScrollBar_MouseWheel(object sender, MouseWheelEventArgs e){
            // Attached to the scroll bar itself, so the wheel moves the matrix only while the
            // pointer is over that bar.
            double newValue;
            // Positive Delta (wheel turned away from the user) moves back by a quarter of the
            // visible rows, otherwise forward: Value 8 with 12 visible goes to 5 or 11, clamped to
            // Minimum and Maximum.
            if (e.Delta > 0) {
                var test = verticalScrollBar.Value - verticalScrollBar.ViewportSize / 4;
                newValue = test;
                newValue = test > verticalScrollBar.Minimum ? newValue : verticalScrollBar.Minimum;
            } else {
                var test = verticalScrollBar.Value + verticalScrollBar.ViewportSize / 4;
                newValue = test;
                newValue = test < verticalScrollBar.Maximum ? newValue : verticalScrollBar.Maximum;
            }

            verticalScrollBar.Value = newValue;
            // Setting Value from code does not raise the Scroll event, so the handler is called
            // directly to refresh switches, labels and ticks.
            verticalScrollBar_Scroll(null, new ScrollEventArgs(ScrollEventType.ThumbPosition, newValue));
        }

        //метод по аналогии
        private void horizontalScrollBar_MouseWheel(object sender, MouseWheelEventArgs e){
            double newValue;
            if (e.Delta > 0) {
                var test = horizontalScrollBar.Value - horizontalScrollBar.ViewportSize / 4;
                newValue = test;
                newValue = test > horizontalScrollBar.Minimum ? newValue : horizontalScrollBar.Minimum;
            } else {
                var test = horizontalScrollBar.Value + horizontalScrollBar.ViewportSize / 4;
                newValue = test;
                newValue = test < horizontalScrollBar.Maximum ? newValue : horizontalScrollBar.Maximum;
            }

            horizontalScrollBar.Value = newValue;
            horizontalScrollBar_Scroll(null, new ScrollEventArgs(ScrollEventType.ThumbPosition, newValue));
        }
        #endregion

        //реакция матрицы на то, что её целиком запретили или разрешили что-то нажимать
        //https://stackoverflow.com/questions/10210814/c-sharp-grey-out-a-control-like-the-isenabled-property-is-set-to-false
        private static void On_IsEnabled_Changed(object sender, EventArgs e){
                // Registered through a property descriptor in UserControl_Loaded, so sender is
                // this Matrix; a disabled matrix is dimmed to 30 % opacity.
                var o = (Matrix)sender;
                
                if ((bool)o.IsEnabled)
                {
                    (o).Opacity = 1;
                }
                else
                {
                    (o).Opacity = 0.3;
                }
            
        }
    }
}

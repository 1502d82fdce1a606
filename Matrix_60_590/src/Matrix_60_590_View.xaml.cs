/*
 * Presents a switching card as a grid of bound toggles and keeps them in step with the hardware.
 * The constructor maps card subunits to a matrix and to X, Y, Y loop-through and S bus groups,
 * plus a second set when the card reports more than five subunits. It builds one Switches or
 * Matrixes item per bit. Toggling an item runs its command, which calls OperateBit on the subunit
 * the item names, and RefreshBits reads the set bits back into the items on the UI thread.
 * GetState and SetState snapshot and restore bit states by index, and user labels persist in a
 * semicolon-separated text file named from the card's type code and serial number.
 */
using GSFPCommon;
using Obnotra.Lxi.Piplx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Microsoft.Win32;
using System.IO;
using WPFBase;

namespace Matrix_60_590
{
    /// <summary>
    /// Interaction logic for Matrix_60_590_View.xaml
    /// </summary>
    public partial class Matrix_60_590_View : UserControl, IControlBase
    {
        // Members //
        private MatrixSubunit matrixSub;
        /// <summary>
        /// Card subunits as the constructor assigns them: positions 1 to 4 here (matrixSub is
        /// position 0), and positions 5 to 8 in the fields ending in 2, which stay null unless
        /// is40x40 is set.
        /// </summary>
        private SwitchSubunit yAxisSwitchSub;
        private SwitchSubunit sBusSwitchSub;
        private SwitchSubunit yLoopThruSwitchSub;
        private SwitchSubunit xSwitchSub;
        private SwitchSubunit sBusSwitchSub2;
        private SwitchSubunit yLoopThruSwitchSub2;
        private SwitchSubunit yAxisSwitchSub2;
        private SwitchSubunit xSwitchSub2;
        /// <summary>
        /// The card this view drives. Each Switches and Matrixes item keeps its own reference so
        /// its command handler reaches this view's card.
        /// </summary>
        private PiplxCard card;
        /// <summary>
        /// Set in the constructor when the card has more than five subunits; it decides whether the
        /// second matrix half and the second switch groups are built, saved and restored.
        /// </summary>
        private bool is40x40 = false;
        
        /// <summary>
        /// Bindable item for one bit of a switch subunit. indx is the bit number passed to
        /// OperateBit, subunit is the position in card.Subunits, lbl is the editable display text
        /// and lblName is the fixed key matched in the labels file.
        /// </summary>
        public class Switches : System.ComponentModel.INotifyPropertyChanged
        {
            /// <summary>
            /// Public backing field; GetState reads it directly, while writes through the state
            /// property raise PropertyChanged so bound controls update.
            /// </summary>
            public Boolean State;
            public String Lbl;
            internal PiplxCard card;
            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyChange(PropertyChangedEventArgs e)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            public Boolean state
            {
                get { return this.State; }

                set
                {
                    this.State = value;
                    NotifyChange(new PropertyChangedEventArgs("state"));
                }
            }


            /// <summary>
            /// Acts on the item passed as the command parameter, not on this instance, so the
            /// binding must pass the item itself; the value written is whatever state holds when
            /// the command runs.
            /// </summary>
            private void UserAction(Switches switches)
            {
                SwitchSubunit sub = (SwitchSubunit)card.Subunits[switches.subunit];
                sub.OperateBit(switches.indx, switches.state);
            }


            /// <summary>
            /// A new RelayCommand is made on every read; each one only forwards its parameter to
            /// UserAction.
            /// </summary>
            public RelayCommand<Switches> CMDSwitchState
            {
                get
                {
                    return new RelayCommand<Switches>(p => UserAction(p));
                }
            }

            /// <summary>
            /// Display text; loadLabels replaces it from the file and saveLabels writes it next to
            /// lblName.
            /// </summary>
            public String lbl { get { return this.Lbl; } set { this.Lbl = value; NotifyChange(new PropertyChangedEventArgs("lbl")); } }


            /// <summary>
            /// Key written as the first field of each labels-file line; loadLabels compares it
            /// ignoring case.
            /// </summary>
            public String lblName { get; set; }
            /// <summary>
            /// Bit number within the subunit, as passed to OperateBit and as matched against the
            /// array ViewSubunitByBits returns.
            /// </summary>
            public int indx { get; set; }
            public int subunit { get; set; }
        }
        /// <summary>
        /// Same pattern as Switches for one crosspoint bit of the matrix subunit, without labels.
        /// </summary>
        public class Matrixes : System.ComponentModel.INotifyPropertyChanged
        {
            public Boolean State;
            internal PiplxCard card;
            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyChange(PropertyChangedEventArgs e)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }

            public Boolean state
            {
                get { return this.State; }

                set
                {
                    this.State = value;
                    NotifyChange(new PropertyChangedEventArgs("state"));
                }
            }

            public int indx { get; set; }
            public int subunit { get; set; }


            /// <summary>
            /// The cast to MatrixSubunit means subunit must name the matrix subunit's position in
            /// card.Subunits.
            /// </summary>
            private void UserAction(Matrixes switches)
            {
                MatrixSubunit sub = (MatrixSubunit)card.Subunits[switches.subunit];
                sub.OperateBit(switches.indx, switches.state);
            }


            public RelayCommand<Matrixes> CMDSwitchState
            {
                get
                {
                    return new RelayCommand<Matrixes>(p => UserAction(p));
                }
            }
        }
        /// <summary>
        /// One collection per bound group. Those ending in 2 stay empty unless is40x40. xLabels and
        /// xLabels2 cover X subunit bits but only carry labels: the shown methods never refresh,
        /// snapshot or restore them.
        /// </summary>
        private ObservableCollection<Switches> yAxisSwitches = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> s1BusSwitches = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> s2BusSwitches = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> yLoopThruSwitches = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> xSwitches = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> xLabels = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> s1BusSwitches2 = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> s2BusSwitches2 = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> yLoopThruSwitches2 = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> yAxisSwitches2 = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> xSwitches2 = new ObservableCollection<Switches>();
        private ObservableCollection<Switches> xLabels2 = new ObservableCollection<Switches>();
        private ObservableCollection<Matrixes> matrixSwitches = new ObservableCollection<Matrixes>();
        private ObservableCollection<Matrixes> matrixSwitches2 = new ObservableCollection<Matrixes>();

        private int pocet = 20;
        public Matrix_60_590_View(PiplxCard Card)
        {
            InitializeComponent();
            // The view is its own binding source, so XAML paths resolve against the get properties
            // below.
            this.DataContext = this;
            card = Card;
            if (card.Subunits.Count > 5)
            {
                this.is40x40 = true;
            }

            // Fixed subunit positions: 0 matrix, 1 X, 2 Y, 3 Y loop-through, 4 S bus. An as cast
            // yields null on a type mismatch, and the BitsCount reads below would then throw.
            matrixSub = card.Subunits[0] as MatrixSubunit;
            xSwitchSub = card.Subunits[1] as SwitchSubunit;
            yAxisSwitchSub = card.Subunits[2] as SwitchSubunit;
            yLoopThruSwitchSub = card.Subunits[3] as SwitchSubunit;
            sBusSwitchSub = card.Subunits[4] as SwitchSubunit;
            yAxisSwitches = loadSwitches("Y", 1, yAxisSwitchSub.BitsCount, yAxisSwitchSub, "Y");
            // The S bus subunit is split into two halves numbered consecutively: for a 40-bit
            // subunit, s1 gets labels S1 to S20 on bits 1 to 20 and s2 gets S21 to S40 on bits 21
            // to 40.
            s1BusSwitches = loadSwitches("S", 1, sBusSwitchSub.BitsCount / 2, sBusSwitchSub, "S");
            s2BusSwitches = loadSwitches("S", (sBusSwitchSub.BitsCount / 2) + 1, sBusSwitchSub.BitsCount / 2, sBusSwitchSub, "S");
            yLoopThruSwitches = loadSwitches("YLT", 1, yLoopThruSwitchSub.BitsCount, yLoopThruSwitchSub, "YLT");
            xSwitches = loadSwitches("Iso", 1, xSwitchSub.BitsCount, xSwitchSub, "Iso");
            // Same X subunit bits as xSwitches, named X instead of Iso, for display and the labels
            // file only.
            xLabels = loadSwitches("X", 1, xSwitchSub.BitsCount, xSwitchSub, "X");
            if (is40x40)
            {
                sBusSwitchSub2 = card.Subunits[8] as SwitchSubunit;
                yLoopThruSwitchSub2 = card.Subunits[7] as SwitchSubunit;
                yAxisSwitchSub2 = card.Subunits[6] as SwitchSubunit;
                xSwitchSub2 = card.Subunits[5] as SwitchSubunit;
                // The second S bus continues the numbering. With 40 bits, s1BusSwitches2 starts at
                // 41, so its labels run S41 to S60 while loadSwitches subtracts 40 to reach bits 1
                // to 20. s2BusSwitches2 then covers S61 to S80 as bits 21 to 40.
                s1BusSwitches2 = loadSwitches("S", sBusSwitchSub2.BitsCount + 1, sBusSwitchSub2.BitsCount / 2, sBusSwitchSub2, "S");
                s2BusSwitches2 = loadSwitches("S", (sBusSwitchSub2.BitsCount + sBusSwitchSub2.BitsCount / 2) + 1, sBusSwitchSub2.BitsCount / 2, sBusSwitchSub2, "S");
                // Labels continue after the first subunit's bit count while indx restarts at 1,
                // because loadSwitches numbers every non-S group from i + 1.
                yLoopThruSwitches2 = loadSwitches("YLT", yLoopThruSwitchSub.BitsCount + 1, yLoopThruSwitchSub2.BitsCount, yLoopThruSwitchSub2, "YLT2");
                yAxisSwitches2 = loadSwitches("Y", yAxisSwitchSub.BitsCount + 1, yAxisSwitchSub2.BitsCount, yAxisSwitchSub2, "Y2");
                xSwitches2 = loadSwitches("Iso", 1, xSwitchSub2.BitsCount, xSwitchSub2, "Iso2");
                // In this layout loadMatrix makes half the matrix bits per call, so with N bits
                // the two collections cover 1 to N/2 and N/2 + 1 to N of the same matrix subunit.
                matrixSwitches = loadMatrix(1, matrixSub);
                matrixSwitches2 = loadMatrix((matrixSub.BitsCount / 2) + 1, matrixSub);
                xLabels2 = loadSwitches("XLT", 1, xSwitchSub2.BitsCount, xSwitchSub2, "XLT2");
            }
            else
            {
                // With one set, the single matrix collection holds every matrix bit, and the
                // second grid and the first row of mainGrid are collapsed.
                matrixSwitches = loadMatrix(1, matrixSub);
                this.grid2.Visibility = Visibility.Collapsed;
                this.mainGrid.RowDefinitions[0].Height = new GridLength(0);
            }

            PiplxCardInfo info = (PiplxCardInfo)card.Info;
            // Runs only after every collection exists, since loadLabels writes into them. The name
            // has no directory, so it resolves against the process working directory, the same
            // file UserControl_Unloaded writes.
            if (System.IO.File.Exists(info.TypeCode + info.SerialNumber + ".txt"))
            {
                loadLabels(info.TypeCode + info.SerialNumber + ".txt");
            }
        }
        public int Pocet { get { return pocet; } set { pocet = value; } }
        /// <summary>
        /// Binding targets for the XAML. The setters replace the backing field without raising
        /// change notification, and GetState, RefreshBits and the label methods then use the
        /// replaced collection.
        /// </summary>
        public ObservableCollection<Switches> getYSwitches { get { return yAxisSwitches; } set { yAxisSwitches = value; } }
        public ObservableCollection<Switches> getYLTSwitches { get { return yLoopThruSwitches; } set { yLoopThruSwitches = value; } }
        public ObservableCollection<Switches> getS1Switches { get { return s1BusSwitches; } set { s1BusSwitches = value; } }
        public ObservableCollection<Switches> getS2Switches { get { return s2BusSwitches; } set { s2BusSwitches = value; } }
        public ObservableCollection<Switches> getXSwitches { get { return xSwitches; } set { xSwitches = value; } }
        public ObservableCollection<Switches> getXSwitches2 { get { return xSwitches2; } set { xSwitches2 = value; } }
        public ObservableCollection<Switches> getXLTSwitches { get { return xLabels; } set { xLabels = value; } }
        public ObservableCollection<Switches> getYLTSwitches2 { get { return yLoopThruSwitches2; } set { yLoopThruSwitches2 = value; } }
        public ObservableCollection<Switches> getS1Switches2 { get { return s1BusSwitches2; } set { s1BusSwitches2 = value; } }
        public ObservableCollection<Switches> getS2Switches2 { get { return s2BusSwitches2; } set { s2BusSwitches2 = value; } }
        public ObservableCollection<Switches> getYSwitches2 { get { return yAxisSwitches2; } set { yAxisSwitches2 = value; } }
        public ObservableCollection<Switches> getXLTSwitches2 { get { return xLabels2; } set { xLabels2 = value; } }
        public ObservableCollection<Matrixes> getMatrixSwitches { get { return matrixSwitches; } set { matrixSwitches = value; } }
        public ObservableCollection<Matrixes> getMatrixSwitches2 { get { return matrixSwitches2; } set { matrixSwitches2 = value; } }


        // IControlBase //
        public ISettingsControl SettingsControl
        {
            get { return null; }
        }
        public BaseControlOptions BaseOptions
        {
            get { return null; }
        }
        /// <summary>
        /// Snapshots bit states from the item fields, not from hardware, so it reflects the last
        /// refresh or toggle. Both S bus halves share one list, and in the larger layout the second
        /// matrix half is appended to matrixStates because the two halves' indices do not overlap.
        /// </summary>
        public object GetState()
        {
            State states = new State();
            states.matrixStates = matrixSwitches.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
            states.yAxisStates = yAxisSwitches.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
            states.sBusStates = s1BusSwitches.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
            states.sBusStates.AddRange(s2BusSwitches.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList());
            states.yLoopThruStates = yLoopThruSwitches.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
            states.xStates = xSwitches.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
            if (is40x40)
            {
                states.matrixStates.AddRange(matrixSwitches2.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList());
                states.yAxisStates2 = yAxisSwitches2.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
                states.sBusStates2 = s1BusSwitches2.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
                states.sBusStates2.AddRange(s2BusSwitches2.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList());
                states.yLoopThruStates2 = yLoopThruSwitches2.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
                states.xStates2 = xSwitches2.Select(p => new SwitchState { Index = p.indx, SwitchedOn = p.State }).ToList();
            }
            return states;
        }
        /// <summary>
        /// Restores each collection and drives every bit to the stored value. The combined lists go
        /// to both halves because each item looks up its own index. The snapshot must hold an entry
        /// for every index a collection contains, and in the larger layout it must also hold the
        /// second-set lists.
        /// </summary>
        public void SetState(object state)
        {
            State states = (State)state;
            loadMatrixFromFile(states.matrixStates, matrixSwitches);
            loadSwitchesFromFile(states.yAxisStates, yAxisSwitches);
            loadSwitchesFromFile(states.sBusStates, s1BusSwitches);
            loadSwitchesFromFile(states.sBusStates, s2BusSwitches);
            loadSwitchesFromFile(states.yLoopThruStates, yLoopThruSwitches);
            loadSwitchesFromFile(states.xStates, xSwitches);
            if (is40x40)
            {
                loadMatrixFromFile(states.matrixStates, matrixSwitches2);
                loadSwitchesFromFile(states.yAxisStates2, yAxisSwitches2);
                loadSwitchesFromFile(states.sBusStates2, s1BusSwitches2);
                loadSwitchesFromFile(states.sBusStates2, s2BusSwitches2);
                loadSwitchesFromFile(states.yLoopThruStates2, yLoopThruSwitches2);
                loadSwitchesFromFile(states.xStates2, xSwitches2);
            }
        }
        /// <summary>
        /// Dispatcher.Invoke runs RefreshBits on the UI thread and blocks the caller until it
        /// finishes, so the bound items change only on the thread that owns them.
        /// </summary>
        public void UpdateSFPState(bool monitorThread)
        {
            Dispatcher.Invoke(new Action(() => RefreshBits()));
        }
        /// <summary>
        /// Requires a non-empty collection, because the subunit comes from the first item and is
        /// used for all of them. Each item's state is set first, which raises the change, and the
        /// bit is then written to hardware.
        /// </summary>
        private void loadSwitchesFromFile(List<SwitchState> list, ObservableCollection<Switches> switches)
        {
            SwitchSubunit sub = (SwitchSubunit)card.Subunits[switches[0].subunit];
            foreach (Switches item in switches)
            {
                // Example: an item with indx 3 takes SwitchedOn from the first entry whose Index
                // is 3; entries with other indices are ignored.
                item.state = list[list.IndexOf(list.Where(p => p.Index == item.indx).FirstOrDefault())].SwitchedOn;
                sub.OperateBit(item.indx, item.state);
            }
        }
        /// <summary>
        /// Same per-item lookup and hardware write as loadSwitchesFromFile, applied to the matrix
        /// subunit.
        /// </summary>
        private void loadMatrixFromFile(List<SwitchState> list, ObservableCollection<Matrixes> matrix)
        {
            MatrixSubunit sub = (MatrixSubunit)card.Subunits[matrix[0].subunit];
            foreach (Matrixes item in matrix)
            {
                item.state = list[list.IndexOf(list.Where(p => p.Index == item.indx).FirstOrDefault())].SwitchedOn;
                sub.OperateBit(item.indx, item.state);
                
            }
        }
        #region Funkce
        /// <summary>
        /// Builds count items from display number from. Only the S groups use the display number as
        /// the bit number, minus 40 above 40; every other group numbers its bits 1 to count.
        /// Example: txt Y, from 21, count 3 gives labels Y21 to Y23 on bits 1 to 3, with lblName
        /// built from lblname plus 1 to 3.
        /// </summary>
        private ObservableCollection<Switches> loadSwitches(string txt, int from, int count, SwitchSubunit subunit, String lblname)
        {
            ObservableCollection<Switches> switches = new ObservableCollection<Switches>();
            for (int i = 0; i < count; i++)
            {
                if((txt == "S" && from > 40) || (txt == "S2" && from > 40))
                {
                    // lblName keeps the display number, so S41 in the labels file refers to bit 1
                    // of the second S bus subunit.
                    switches.Add(new Switches { lbl = txt + from, indx = from - 40, subunit = subunit.SubunitNumber - 1, lblName = lblname + from.ToString(), card = this.card });
                }
                else if (txt == "S" || txt == "S2")
                {
                    switches.Add(new Switches { lbl = txt + from, indx = from, subunit = subunit.SubunitNumber - 1, lblName = lblname + from, card = this.card });
                }
                else
                {
                    switches.Add(new Switches { lbl = txt + from, indx = i + 1, subunit = subunit.SubunitNumber - 1, lblName = lblname + (i + 1).ToString(), card = this.card });
                }
                from++;
            }
            return switches;
        }
        /// <summary>
        /// Numbers crosspoint bits consecutively from from. In the larger layout it makes only
        /// BitsCount / 2 items, so with 80 bits, calls starting at 1 and 41 give bits 1 to 40 and
        /// 41 to 80.
        /// </summary>
        private ObservableCollection<Matrixes> loadMatrix(int from, MatrixSubunit subunit)
        {
            ObservableCollection<Matrixes> matrix = new ObservableCollection<Matrixes>();
            int count = subunit.BitsCount;
            if(this.is40x40)
            {
                count = subunit.BitsCount / 2;
            }
            for (int i = 0; i < count; i++)
            {
                matrix.Add(new Matrixes { indx = from, subunit = subunit.SubunitNumber - 1, card = this.card });
                from++;
            }
            return matrix;
        }
        /// <summary>
        /// Requires a non-empty collection and reads the subunit once. Each item is set on exactly
        /// when its indx appears in the returned array, and every item is assigned, so a
        /// notification fires even when state does not change.
        /// </summary>
        private void refreshSwitchList(ObservableCollection<Switches> switches)
        {
            int[] vzorek = ((GeneralSwitchSubunit)card.Subunits[switches[0].subunit]).ViewSubunitByBits();
            foreach (Switches item in switches)
            {
                if (vzorek.Contains(item.indx))
                {
                    item.state = true;
                }
                else
                {
                    item.state = false;
                }
            }
        }
        /// <summary>
        /// Same as refreshSwitchList, for matrix items.
        /// </summary>
        private void refreshMatrixList(ObservableCollection<Matrixes> switches)
        {
            int[] vzorek = ((GeneralSwitchSubunit)card.Subunits[switches[0].subunit]).ViewSubunitByBits();
            foreach (Matrixes item in switches)
            {
                if (vzorek.Contains(item.indx))
                {
                    item.state = true;
                }
                else
                {
                    item.state = false;
                }
            }
        }
        /// <summary>
        /// Zajistí zobrazení bitů jednotlivých přepínačů
        /// </summary>
        private void RefreshBits()
        {
            refreshSwitchList(yLoopThruSwitches);
            refreshSwitchList(s1BusSwitches);
            refreshSwitchList(s2BusSwitches);
            refreshSwitchList(yAxisSwitches);
            refreshSwitchList(xSwitches);
            refreshMatrixList(matrixSwitches);
            // Same subunit-count test that set is40x40; the second-set collections are empty
            // otherwise, and the refresh methods read their first item.
            if (card.Subunits.Count > 5)
            {
                refreshSwitchList(yLoopThruSwitches2);
                refreshSwitchList(s1BusSwitches2);
                refreshSwitchList(s2BusSwitches2);
                refreshSwitchList(yAxisSwitches2);
                refreshSwitchList(xSwitches2);
                refreshMatrixList(matrixSwitches2);
            }
        }
        #endregion

        #region ulož/načti popisky
        /// <summary>
        /// The dialog proposes the same type code plus serial number name used for the automatic
        /// load and save. The local card shadows the field, which is reached through this.card.
        /// </summary>
        private void btnSaveLabels_Click(object sender, RoutedEventArgs e)
        {
            PiplxCardInfo card = (PiplxCardInfo)this.card.Info;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = card.TypeCode + card.SerialNumber + ".txt";
            if (sfd.ShowDialog() == true)
            {
                saveLabels(sfd.FileName);
            }
        }
        /// <summary>
        /// Overwrites the file with one lblName;lbl; line per item; an item with lblName Y3 and
        /// label Pump writes Y3;Pump;. Line order does not matter to loadLabels, which matches by
        /// name.
        /// </summary>
        private void saveLabels(String fileName)
        {
            Action<StreamWriter, ObservableCollection<Switches>> write = (StreamWriter sw, ObservableCollection<Switches> switches) =>
            {
                foreach (Switches item in switches)
                {
                    sw.WriteLine(item.lblName + ";" + item.lbl + ";");
                }
            };
            using (StreamWriter sw = new StreamWriter(fileName, false))
            {
                // xLabels2 is written in both layouts; in the smaller one it is empty and adds
                // nothing.
                write(sw, xLabels);
                write(sw, xLabels2);
                write(sw, xSwitches);
                write(sw, yAxisSwitches);
                write(sw, yLoopThruSwitches);
                write(sw, s1BusSwitches);
                write(sw, s2BusSwitches);
                if (is40x40)
                {
                    write(sw, xSwitches2);
                    write(sw, yAxisSwitches2);
                    write(sw, yLoopThruSwitches2);
                    write(sw, s1BusSwitches2);
                    write(sw, s2BusSwitches2);
                }
            }
        }
        private void btnLoadLabels_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = ".txt";
            if (ofd.ShowDialog() == true)
            {
                loadLabels(ofd.FileName);
            }

        }
        /// <summary>
        /// Each line supplies a key and a text. Every collection is searched, and within each one
        /// the first item whose lblName matches ignoring case takes the text. The return leaves
        /// only the lambda, so the search goes on in the other collections.
        /// </summary>
        private void loadLabels (String fileName)
        {
            Action<ObservableCollection<Switches>, String, String> label = (ObservableCollection<Switches> list, String lblname, String txt) =>
            {
                foreach (Switches item in list)
                {
                    if (item.lblName.ToLower() == lblname.ToLower())
                    {
                        item.lbl = txt;
                        return;
                    }
                }
            };

            using (StreamReader sr = new StreamReader(fileName))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Y3;Pump; splits into Y3, Pump and an empty third field, so input[0] is the
                    // key and input[1] the text; a line with fewer than two fields is skipped.
                    string[] input = line.Split(';');
                    if (input.Length < 2)
                    {
                        continue;
                    }
                    label(yAxisSwitches, input[0], input[1]);
                    label(yLoopThruSwitches, input[0], input[1]);
                    label(s1BusSwitches, input[0], input[1]);
                    label(s2BusSwitches, input[0], input[1]);
                    label(xLabels, input[0], input[1]);
                    label(xSwitches, input[0], input[1]);
                    label(xLabels2, input[0], input[1]);
                    if (is40x40)
                    {
                    label(yAxisSwitches2, input[0], input[1]);
                    label(yLoopThruSwitches2, input[0], input[1]);
                    label(s1BusSwitches2, input[0], input[1]);
                    label(s2BusSwitches2, input[0], input[1]);
                    label(xSwitches2, input[0], input[1]);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Automaticky uloží nastavení popisků při vypínání aplikace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Writes to the same working-directory file the constructor reads, so labels edited
            // here come back when a view for the same card is next created. The local card shadows
            // the field.
            PiplxCardInfo card = (PiplxCardInfo)this.card.Info;
            saveLabels(card.TypeCode + card.SerialNumber + ".txt");
        }
    }
}

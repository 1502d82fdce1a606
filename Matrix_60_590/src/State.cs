/*
 * Holds the card's switch positions in a form that can be saved as XML. The positions are split
 * into nine lists by switch group: matrix, Y-axis, S-bus, Y loop-through and X, plus a second list
 * for each group except matrix. Each entry pairs a switch index with its on/off flag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Matrix_60_590
{
    [XmlType("60-590")]
    public class State
    {
        /// <summary>
        /// Because the list has an XmlElement attribute, each item is written as a repeated
        /// MatrixSwitch element directly under the root, with no wrapping element.
        /// </summary>
        [XmlElement("MatrixSwitch")]
        public List<SwitchState> matrixStates { get; set; }

        [XmlElement("YAxisSwitch")]
        public List<SwitchState> yAxisStates { get; set; }

        [XmlElement("SBusSwitch")]
        public List<SwitchState> sBusStates { get; set; }

        [XmlElement("YLoopThruSwitch")]
        public List<SwitchState> yLoopThruStates { get; set; }

        [XmlElement("xSwitch")]
        public List<SwitchState> xStates { get; set; }

        [XmlElement("SBusSwitch2")]
        public List<SwitchState> sBusStates2 { get; set; }

        [XmlElement("YLoopThruSwitch2")]
        public List<SwitchState> yLoopThruStates2 { get; set; }

        [XmlElement("YAxisSwitch2")]
        public List<SwitchState> yAxisStates2 { get; set; }

        [XmlElement("xSwitch2")]
        public List<SwitchState> xStates2 { get; set; }

        /// <summary>
        /// Every list starts empty, so no property is null and a state with no switches still
        /// serializes.
        /// </summary>
        public State()
        {
            matrixStates = new List<SwitchState>();
            yAxisStates = new List<SwitchState>();
            sBusStates = new List<SwitchState>();
            yLoopThruStates = new List<SwitchState>();
            xStates = new List<SwitchState>();
            sBusStates2 = new List<SwitchState>();
            yLoopThruStates2 = new List<SwitchState>();
            yAxisStates2 = new List<SwitchState>();
            xStates2 = new List<SwitchState>();

        }
    }

    [XmlType]
    public class SwitchState
    {
        /// <summary>
        /// Both values are written as attributes, for example &lt;MatrixSwitch Index="3"
        /// SwitchedOn="true" /&gt;.
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }

        [XmlAttribute]
        public bool SwitchedOn { get; set; }
    }

}

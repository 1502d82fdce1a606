/*
 * Checks a 60-590 matrix card plug-in from the host's side. It tests how a card opened through
 * PiplxManager is described, and how the panel state round-trips through XmlSerializer under fixed
 * element names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using GSFPCommon;
using Matrix_60_590;
using Obnotra.Lxi.Piplx;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// Tests in the pilpxi collection run one at a time with respect to each other.
    /// </summary>
    [Collection("pilpxi")]
    public class Matrix60590StateTests
    {
        // The host describes a card through the plug-in before it asks for the panel, which takes
        // the card's subunits as the matrix followed by its switch rows.
        [Fact]
        public void CardIsDescribedToTheHost()
        {
            PiplxManager manager = new PiplxManager("PXI1::12");
            PiplxCard card = (PiplxCard)manager[0];
            ControlBaseInfo info = new CardInfo().GetControlInfo(card, new SupportedCardBase());
            Assert.Same(card, info.Card);
            Assert.Equal("60-590-002 Modular Matrix", info.Caption);
            Assert.IsType<MatrixSubunit>(card.Subunits[0]);
            Assert.All(card.Subunits.Skip(1), s => Assert.IsType<SwitchSubunit>(s));
            manager.Disconnect();
        }

        // The host saves a panel's GetState() and gives it back to SetState through an
        // XmlSerializer of the plug-in's StateTypes; the names are the saved-file format.
        [Fact]
        public void StateRoundTripsWithTheSavedFileNames()
        {
            // StateTypes must hold exactly one type.
            XmlSerializer serializer = new XmlSerializer(new CardInfo().StateTypes.Single());
            string[] names = { "MatrixSwitch", "YAxisSwitch", "SBusSwitch", "YLoopThruSwitch", "xSwitch", "SBusSwitch2", "YLoopThruSwitch2", "YAxisSwitch2", "xSwitch2" };
            // Entry i of names belongs to entry i of groups, so the serializer must write the
            // groups in this order.
            Func<State, List<SwitchState>>[] groups = { s => s.matrixStates, s => s.yAxisStates, s => s.sBusStates, s => s.yLoopThruStates, s => s.xStates, s => s.sBusStates2, s => s.yLoopThruStates2, s => s.yAxisStates2, s => s.xStates2 };
            State state = new State();
            // Each group gets one entry, with Index 1 to 9 and SwitchedOn true for even i, so true
            // and false alternate starting with MatrixSwitch.
            for (int i = 0; i < groups.Length; i++)
                groups[i](state).Add(new SwitchState { Index = i + 1, SwitchedOn = i % 2 == 0 });

            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, state);
            XElement root = XElement.Parse(writer.ToString());
            // "60-590" starts with a digit, which an XML name cannot, so the root name is its
            // XmlConvert encoding.
            Assert.Equal(XmlConvert.EncodeLocalName("60-590"), root.Name.LocalName);
            Assert.Equal(names, root.Elements().Select(e => e.Name.LocalName));
            // Attributes appear in the order Index then SwitchedOn, with the boolean written in
            // lowercase.
            Assert.Equal(new[] { "Index=\"1\"", "SwitchedOn=\"true\"" }, root.Element("MatrixSwitch").Attributes().Select(a => a.ToString()));

            State back = (State)serializer.Deserialize(new StringReader(writer.ToString()));
            for (int i = 0; i < groups.Length; i++)
            {
                SwitchState entry = groups[i](back).Single();
                Assert.Equal(i + 1, entry.Index);
                Assert.Equal(i % 2 == 0, entry.SwitchedOn);
            }
        }
    }
}

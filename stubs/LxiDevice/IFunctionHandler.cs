// Stand-in for an LXI chassis (see LxiDevice.cs): the contract of one group of functions.
using Obnotra.Lxi.Communication;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// Answers the functions of one id range of the chassis.
    /// </summary>
    public interface IFunctionHandler
    {
        /// <summary>
        /// Answers the request if its function belongs to this handler: reads the arguments with
        /// request.Read..., answers with request.Reply(status, values...) and returns true.
        /// Returns false, without reading, for a function of another handler.
        /// </summary>
        bool Handle(Request request);

        /// <summary>
        /// The number of cards of the specified type this handler serves (0 for other types);
        /// GetCountCardType and the card counts of the chassis add these up.
        /// </summary>
        int CardCount(CardType cardType);

        /// <summary>
        /// Called when a client connection ends, to release what the session held.
        /// </summary>
        void SessionClosed(Session session);
    }
}

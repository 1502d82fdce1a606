/*
 * Base for helpers built around one subunit of type TSubunitType; the constructor rejects null,
 * and Card is always read through that subunit.
 */
namespace Obnotra.Lxi.Piplx
{
    using System;

    public abstract class SubunitExtension<TSubunitType> : ISubunitExtension<TSubunitType>
        where TSubunitType : Subunit
    {
        protected SubunitExtension(TSubunitType subunit)
        {
            if (subunit == null) throw new ArgumentNullException("subunit");

            this.Subunit = subunit;
        }

        public PiplxCard Card
        {
            get { return this.Subunit.Card; }
        }

        public TSubunitType Subunit { get; private set; }
    }
}
